// GameScene as the host sets it up: playing a stage to its clear, pause, game over, the gimmicks, then the rules.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameSceneTests
{
    // A stage started as the stage select starts it, run until the fade-in and the Ready/Go intro are over.
    static Play Stage(int group, int index)
    {
        var play = new Play();
        CStageManager.Instance();
        CStageManager.SetStage(group, index);
        CSceneChange.Instance.ChangeScene(SCENE_LIST.SCENE_GAME, 1);
        play.WaitScene("GameScene");
        play.Until(() => GameObject.Find("ReadyGoBack") == null, 3);
        return play;
    }

    static CStage Board { get { return GameObject.Find("Stage").GetComponent<CStage>(); } }
    static CPlayer Player { get { return GameObject.Find("Player").GetComponent<CPlayer>(); } }
    static List<CFlowTip> Tips { get { return Engine.SceneObjects().Where(g => g.name == "FlowTip").Select(g => g.GetComponent<CFlowTip>()).ToList(); } }
    /// <summary>
    /// At and Vertex take vertex coordinates as (x, z), while Active, CMass and the board's calls
    /// take (row z, column x); the tests' data put cell (z, x) between vertices 2x and 2x+2 and
    /// between 2z and 2z+2, and each key press moves the player 2 vertex units, w lowering z and d
    /// raising x.
    /// </summary>
    static (int, int) At { get { return (Player.Position.m_x, Player.Position.m_z); } }
    /// <summary>
    /// GetStageVertex takes z before x, so the arguments are swapped here and callers can write (x,
    /// z).
    /// </summary>
    static EStageVertex Vertex(int x, int z) { return Board.GetStageVertex((ushort)z, (ushort)x); }
    static bool Active(int z, int x) { return Board.GetMassActive(new CMass(z, x)); }
    /// <summary>
    /// Counts every occurrence, so repeats of one sound, such as the SE_CHANGESEEN of the stage's
    /// start and the one of its result, can be told apart.
    /// </summary>
    static int Count(Play play, string sound) { return play.Sounds.Count(s => s == sound); }

    /// <summary>
    /// The player starts at (24,22), and w reaches (24,20), a corner of cell (9,12), whose vertices
    /// run x 24–26 and z 18–20. jwds passes (24,18), (26,18) and (26,20), so the final a closes the
    /// loop on its start and removes the ActiveWall; vertex (24,19) is the middle of the first w
    /// segment.
    /// </summary>
    [Fact]
    public void DrawingALoopAroundTheWallLetsTheFlowCarryTheEnergyToTheGoalAndTheResultLoads()
    {
        Play play = Stage(1, 0);   // Stage1_1: flow Right on row 9, energy (9,9), ActiveWall (9,12), Goal (9,16)
        Assert.Equal(new[] { "GameScene" }, play.Scenes);
        play.Press('w');           // along the road to the wall's corner
        Assert.Equal((24, 20), At);
        play.Press("jwds");        // J, then the loop around (9,12): its lines light in the trail colour
        CStageLines line = Engine.SceneObjects().Select(g => g.GetComponent<CStageLines>())
            .First(l => l != null && Play.Field<CVertex>(l, "m_vertex").m_x == 24 && Play.Field<CVertex>(l, "m_vertex").m_z == 19);
        Assert.Equal(Color.magenta, line.transform.Find("Neon").GetComponent<Renderer>().material.GetColor("_EmissionColor"));
        play.Press('a');           // back to its start
        Assert.False(Active(9, 12));
        Assert.Equal(EStageVertex.InArea, Vertex(25, 18));

        // The first SE_CHANGESEEN came with the change into the game scene, so waiting for the
        // second waits for the next scene change.
        play.Until(() => Count(play, "SE_CHANGESEEN") == 2, 60);
        Assert.Empty(Engine.Errors);
        play.Until(() => play.Scenes.Contains("ResultScene"), 5);
        string[] heard = { "BGM_GAME", "SE_READY", "SE_GOOO", "SE_DELETE", "SE_GOAL_ENERGY", "SE_MOVE_ENERGY", "SE_RESULT", "SE_CHANGESEEN" };
        // Only the names in heard are kept, in the order they played, so other sounds between them
        // do not break the match; three SE_MOVE_ENERGY are expected after SE_GOAL_ENERGY.
        Assert.Equal(new[] { "SE_CHANGESEEN", "BGM_GAME", "SE_READY", "SE_GOOO", "SE_DELETE", "SE_GOAL_ENERGY", "SE_MOVE_ENERGY", "SE_MOVE_ENERGY", "SE_MOVE_ENERGY", "SE_RESULT", "SE_CHANGESEEN" },
            play.Sounds.Where(heard.Contains));
    }

    /// <summary>
    /// From (24,22) a d press would reach (26,22), so the player stays where it is and buzzes. w
    /// then j makes (24,20) the loop's start, and the second w goes on to (24,18). k then returns
    /// the player to (24,20) and leaves wall (9,12) active.
    /// </summary>
    [Fact]
    public void AMoveOffTheRoadsBuzzesAndKCancelsALoopBackToItsStart()
    {
        Play play = Stage(1, 0);
        play.Press('d');           // (26,22) lies in the open: no road
        Assert.Equal("SE_BUBU_", play.Sounds.Last());
        Assert.Equal((24, 22), At);
        play.Press("wjw");
        Assert.Equal((24, 18), At);
        play.Press('k');
        Assert.Contains("SE_CANCEL", play.Sounds);
        Assert.Equal((24, 20), At);
        Assert.True(Active(9, 12));
        Assert.Empty(Engine.Errors);
    }

    /// <summary>
    /// j pressed right after pausing resumes, so the cursor starts on the resume entry. One, two or
    /// three s presses before j pick retry, stage select and title, which is why scenes is indexed
    /// by entry - 1. Each round's new Play records GameScene first, so the destination is
    /// Scenes[1].
    /// </summary>
    [Fact]
    public void PauseResumesOnJOrKAndItsOtherEntriesRetrySelectOrGoToTheTitle()
    {
        Play play = Stage(1, 0);
        // Reached by a path under GameManager, because Transform.Find also finds inactive objects,
        // and the pause text is inactive until the pause.
        GameObject pauseText = GameObject.Find("GameManager").transform.Find("MenuUI/Pause").gameObject;
        foreach (string resume in new[] { "j", "k" })
        {
            play.Press('\n');
            Assert.Equal("SE_PAUSE", play.Sounds.Last());
            Assert.True(pauseText.activeSelf);
            Assert.Equal(0f, Time.timeScale);
            play.Press(resume);
            Assert.Equal("SE_CANCEL", play.Sounds.Last());
            Assert.False(pauseText.activeSelf);
            Assert.Equal(1f, Time.timeScale);
            Assert.Equal("IsNormal", Play.Field<object>(Player, "m_mode").ToString());   // the press only resumes
        }
        string[] scenes = { "GameScene", "StageSelect", "TitleScene" };
        for (int entry = 1; entry <= 3; entry++)
        {
            play = Stage(1, 0);
            play.Press('\n');
            play.Press(new string('s', entry) + "j");
            Assert.Contains("SE_RETURN", play.Sounds);
            play.Until(() => play.Scenes.Count == 2, 5);
            Assert.Equal(scenes[entry - 1], play.Scenes[1]);
        }
    }

    /// <summary>
    /// ww goes from (24,22) to (24,18). jwasd then passes (24,16), (22,16) and (22,18) and closes
    /// at (24,18), around cell (8,11), whose vertices run x 22–24 and z 16–18, so SE_CREATE is the
    /// last sound and the cell becomes active.
    /// </summary>
    [Fact]
    public void WallingTheFlowInEndsItAndTheGameOverMenuOffersItsThreeEntries()
    {
        Play play = Stage(1, 0);
        play.Press("ww");          // to (24,18), the corner of the wall's open neighbour (8,11)
        play.Press("jwasd");       // a loop around (8,11) fills it: the flow's last way out at (9,11)
        Assert.Equal("SE_CREATE", play.Sounds.Last());
        Assert.True(Active(8, 11));
        play.Until(() => play.Sounds.Contains("SE_GAME_OVER"), 40);
        Assert.Contains("SE_SHOUMETSU", play.Sounds);
        Assert.Empty(Tips);
        Assert.True(GameObject.Find("GameManager").transform.Find("MenuUI/GameOver").gameObject.activeSelf);
        // The game-over cursor is expected to range over three entries.
        Assert.Equal(3, Play.Field<int>(GameObject.Find("MenuCursol").GetComponent<CMenuCursol>(), "MAXSELECT"));
        play.Press('j');           // the first entry of the three is retry
        play.Until(() => play.Scenes.Count == 2, 5);
        Assert.Equal("GameScene", play.Scenes[1]);
        Assert.Empty(Engine.Errors);
    }

    // ---- the effects ----

    [Fact]
    public void ADeadTipsDeathEffectIsRemovedOnceItsParticlesEnd()
    {
        Play play = Stage(1, 0);
        Board.ChangeInstance((int)EBlockIdentity.ActiveWall, 9, 4);
        Tips.Single().SetPower(3f);
        play.Until(() => play.Sounds.Contains("SE_SHOUMETSU"), 10);
        GameObject effect = GameObject.Find("FlowDeathEffect(Clone)");
        Assert.NotNull(effect);
        // The effect must still exist 0.9 s after the death sound and be gone by 1.1 s.
        // Assert.NotNull checks only the reference, so the later checks use Unity's ==, which
        // treats a destroyed object as null.
        play.Seconds(0.9f);
        Assert.True(effect != null);
        play.Seconds(0.2f);
        Assert.True(effect == null);
    }

    /// <summary>
    /// Set up as Stage does, but without waiting out the intro, so the Ready phase can be watched.
    /// SE_GOOO must not have sounded yet when SE_READY has. Half a second later the Ready text
    /// should be mid-fade, its alpha between 0.1 and 0.9.
    /// </summary>
    [Fact]
    public void ReadyShowsAfterTheFadeAndGoFollowsWhenItEnds()
    {
        var play = new Play();
        CStageManager.Instance();
        CStageManager.SetStage(1, 0);
        CSceneChange.Instance.ChangeScene(SCENE_LIST.SCENE_GAME, 1);
        play.WaitScene("GameScene");
        play.Until(() => play.Sounds.Contains("SE_READY"), 3);
        Assert.DoesNotContain("SE_GOOO", play.Sounds);
        play.Seconds(0.5f);
        Assert.InRange(GameObject.Find("Ready").GetComponent<TextMesh>().color.a, 0.1f, 0.9f);
        play.Until(() => play.Sounds.Contains("SE_GOOO"), 3);
        Assert.Empty(Engine.Errors);
    }

    // ---- the gimmicks ----

    [Fact]
    public void AWarpPortalSendsTheFlowAndTheEnergyToItsPartner()
    {
        Play play = Stage(3, 0);   // Stage3_1: flow Right on row 4, energy (4,11), WarpPortal1 (4,14) => (12,10), Goal (12,11)
        play.Until(() => Tips.Any(t => CMass.GetMassPoss(t.transform.position).IsEqual(new CMass(12, 10))), 40);
        Assert.Contains("SE_WARP", play.Sounds);
        play.Until(() => play.Sounds.Contains("SE_GOAL_ENERGY"), 20);
        // Two more seconds leave room for any further warp to sound before the count is taken.
        play.Seconds(2);
        Assert.Equal(2, Count(play, "SE_WARP"));   // the tip once and the energy once, neither warps back
        Assert.Empty(Engine.Errors);
    }

    /// <summary>
    /// Six d presses move x by 12, from 8 to 20, to (20,24). That is a corner of the Switch cell
    /// (12,10), whose vertices run x 20–22 and z 24–26. Standing there deactivates
    /// ActiveSwitchBlock (5,13), which blocks the flow's row.
    /// </summary>
    [Fact]
    public void StandingOnTheSwitchHidesTheSwitchBlockAndTheFlowPasses()
    {
        Play play = Stage(4, 0);   // Stage4_1: ActiveSwitchBlock (5,13) across the flow's row, Switch (12,10)
        Assert.True(Active(5, 13));
        play.Press("dddddd");
        Assert.Equal((20, 24), At);
        Assert.False(Active(5, 13));
        Assert.Contains("SE_SWITCH", play.Sounds);
        play.Until(() => play.Sounds.Contains("SE_GOAL_ENERGY"), 40);
        Assert.Empty(Engine.Errors);
    }

    /// <summary>
    /// From (46,14), w runs along x 46 to (46,12), the left edge of WaveOnlyBlock (6,23). jawds
    /// passes (44,12), (44,10) and (46,10) and closes at (46,12), enclosing cell (5,22), which lies
    /// ahead of the tip on column 22. With (5,22) shut ahead and (6,23) shut beside it on column
    /// 23, only one side is open, so the tip turns Left.
    /// </summary>
    [Fact]
    public void AWaveOnlyBlockTurnsTheFlowButThePlayersLineRunsAlongIt()
    {
        Play play = Stage(2, 5);   // Stage2_6: flow Top on column 22, WaveOnlyBlock (6,23)
        play.Press('w');           // along the wave-only block's left edge
        Assert.Equal((46, 12), At);
        play.Press("jawds");       // a loop from its corner fills (5,22) ahead of the flow
        Assert.Equal("SE_CREATE", play.Sounds.Last());
        int id = Tips.Single().m_ID;
        play.Until(() => Tips.Count == 1 && Tips[0].GetDirect() == EDirect.Left, 30);
        Assert.Equal(id, Tips[0].m_ID);      // a curve, not a split: the wave-only side is closed
        Assert.DoesNotContain("SE_BUNRETSU", play.Sounds);
        Assert.True(Active(6, 23));
        play.Until(() => play.Sounds.Contains("SE_GOAL_ENERGY"), 30);
        Assert.Empty(Engine.Errors);
    }

    /// <summary>
    /// The loop passes (28,26), (30,26) and (30,28), around cell (13,14), whose vertices run x
    /// 28–30 and z 26–28. It sounds SE_DELETE, yet the InvincibleWall stays active and still counts
    /// as a wall hit. (29,26), the middle of the cell's top edge, becomes IkenaiBorderRoadLine.
    /// </summary>
    [Fact]
    public void ALoopAroundAnInvincibleWallLeavesItStanding()
    {
        Play play = Stage(2, 1);   // Stage2_2: the player starts on a corner of InvincibleWall (13,14)
        Assert.Equal((28, 28), At);
        play.Press("jwdsa");
        Assert.Equal("SE_DELETE", play.Sounds.Last());
        Assert.True(Active(13, 14));
        Assert.True(Board.GetMassHitWall(new CMass(13, 14)));
        Assert.Equal(EStageVertex.IkenaiBorderRoadLine, Vertex(29, 26));
        Assert.Empty(Engine.Errors);
    }

    // ---- the rules ----

    [Fact]
    public void WarpPortalsPairByIndexAndAThirdOfAnIndexStartsANewPair()
    {
        Stage(3, 0);               // Stage3_1: WarpPortal1 at (4,14) and (12,10)
        var a = (CWarpPortal)Board.GetBlock(new CMass(4, 14));
        var b = (CWarpPortal)Board.GetBlock(new CMass(12, 10));
        Assert.True(a.GetWarpRearPos().IsEqual(new CMass(12, 10)));
        Assert.True(b.GetWarpRearPos().IsEqual(new CMass(4, 14)));
        Stage(3, 5);               // Stage3_6: WarpPortal1 (3,10) <=> (7,14), WarpPortal2 (14,15) <=> (10,20)
        Assert.True(((CWarpPortal)Board.GetBlock(new CMass(3, 10))).GetWarpRearPos().IsEqual(new CMass(7, 14)));
        Assert.True(((CWarpPortal)Board.GetBlock(new CMass(7, 14))).GetWarpRearPos().IsEqual(new CMass(3, 10)));
        Assert.True(((CWarpPortal)Board.GetBlock(new CMass(10, 20))).GetWarpRearPos().IsEqual(new CMass(14, 15)));
    }

    /// <summary>
    /// Four w presses leave the player off the switch and the fifth puts it on: one SE_SWITCH
    /// deactivates ActiveSwitchBlock (9,20) and activates PassiveSwitchBlock (13,20), and standing
    /// there two seconds must not sound it again. One s steps off, sounds it a second time and
    /// swaps both blocks back.
    /// </summary>
    [Fact]
    public void TheSwitchFlipsItsBlocksOnceOnPressAndBackOnceOnRelease()
    {
        Play play = Stage(4, 2);   // Stage4_3: ActiveSwitchBlock (9,20), PassiveSwitchBlock (13,20), Switch (5,8)
        play.Press("wwww");
        Assert.Equal(0, Count(play, "SE_SWITCH"));
        play.Press('w');
        play.Seconds(2);
        Assert.Equal(1, Count(play, "SE_SWITCH"));
        Assert.False(Active(9, 20));
        Assert.True(Active(13, 20));
        play.Press('s');
        play.Seconds(2);
        Assert.Equal(2, Count(play, "SE_SWITCH"));
        Assert.True(Active(9, 20));
        Assert.False(Active(13, 20));
    }

    /// <summary>
    /// Vertices with even x and z are corners, those with odd x and z are cell centres, and one odd
    /// coordinate marks the middle of an edge. The 2×2 blocks on rows 14–15 span z 28–32 and x 4–8,
    /// 16–20, 28–32 and 40–44, so (6,30), (18,30), (30,30) and (42,30) are their centre corners.
    /// (16,28) is the outer corner of the InvincibleWall block, and (25,19) and (27,19) are the
    /// centres of (9,12) and (9,13).
    /// </summary>
    [Fact]
    public void VertexClassesFollowTheFourCellsAroundThem()
    {
        Stage(1, 0);
        CStage board = Board;
        foreach (var (z, x) in new[] { (14, 2), (14, 3), (15, 2), (15, 3) }) board.ChangeInstance((int)EBlockIdentity.ActiveWall, z, x);
        foreach (var (z, x) in new[] { (14, 8), (14, 9), (15, 8), (15, 9) }) board.ChangeInstance((int)EBlockIdentity.InvincibleWall, z, x);
        foreach (var (z, x) in new[] { (14, 14), (14, 15), (15, 14), (15, 15) }) board.ChangeInstance((int)EBlockIdentity.WaveOnlyBlock, z, x);
        board.ChangeInstance((int)EBlockIdentity.InvincibleWall, 14, 20);
        board.ChangeInstance((int)EBlockIdentity.ActiveWall, 14, 21);
        board.ChangeInstance((int)EBlockIdentity.ActiveWall, 15, 20);
        board.ChangeInstance((int)EBlockIdentity.ActiveWall, 15, 21);
        Engine.Step(1f / 60f);
        Assert.Equal(EStageVertex.InArea, Vertex(10, 10));
        Assert.Equal(EStageVertex.RoadArea, Vertex(24, 18));              // one ActiveWall of four
        Assert.Equal(EStageVertex.OutArea, Vertex(6, 30));                // four ActiveWalls
        Assert.Equal(EStageVertex.RoadArea, Vertex(5, 28));               // edge between a wall and an open cell
        Assert.Equal(EStageVertex.KeepOutArea, Vertex(18, 30));           // four InvincibleWalls
        Assert.Equal(EStageVertex.KeepOutArea, Vertex(30, 30));           // four WaveOnlyBlocks
        Assert.Equal(EStageVertex.IkenaiBorderRoadLine, Vertex(16, 28));  // an InvincibleWall and open cells
        Assert.Equal(EStageVertex.IkenaiBorderLine, Vertex(42, 30));      // an InvincibleWall and three walls
        Assert.Equal(EStageVertex.WallArea, Vertex(25, 19));
        Assert.Equal(EStageVertex.EmptyArea, Vertex(27, 19));
    }

    /// <summary>
    /// AddChangeBlocks takes (z, x) in vertex units, so an even z and an odd x name a horizontal
    /// edge. Every cell of a column between two such edges flips: rows 3–4 of column 1 and row 0 of
    /// column 2 become active, and row 9 of column 12 becomes inactive. CVertex puts x first, so
    /// CVertex(3, 6) is the first edge added.
    /// </summary>
    [Fact]
    public void UpdateStageDataTogglesEachColumnBetweenTheLoopsHorizontalEdges()
    {
        Stage(1, 0);
        CStage board = Board;
        board.AddChangeBlocks(6, 3);      // top edge of row 3, column 1
        board.AddChangeBlocks(10, 3);     // top edge of row 5
        board.AddChangeBlocks(18, 25);    // top edge of row 9, column 12: the ActiveWall
        board.AddChangeBlocks(20, 25);
        board.AddChangeBlocks(0, 5);      // the top edge of row 0, column 2
        board.AddChangeBlocks(2, 5);
        board.UpdateStageData();
        Assert.True(Active(3, 1) && Active(4, 1));
        Assert.False(Active(2, 1) || Active(5, 1));
        Assert.False(Active(9, 12));
        Assert.True(Active(10, 11));
        Assert.True(Active(0, 2));
        Assert.False(Active(1, 2));
        Assert.False(board.GetTailVertex(new CVertex(3, 6)));   // the change set is cleared
    }

    /// <summary>
    /// Stage/Walls/9 is expected to keep 32 children after the swap at (9,4), so the old block in
    /// that cell must be gone rather than kept beside the new one.
    /// </summary>
    [Fact]
    public void ChangeInstanceLeavesOneBlockInTheCell()
    {
        Play play = Stage(1, 0);
        Board.ChangeInstance((int)EBlockIdentity.ActiveWall, 9, 4);
        play.Frames(1);
        Assert.Equal(32, GameObject.Find("Stage/Walls/9").transform.childCount);
    }

    /// <summary>
    /// After 6 of the 10 seconds, 4 remain. SetHalfLife makes them 4 / 1.2 ≈ 3.33 s, so the flow is
    /// still there 3.2 s later and gone by 3.4 s. Dividing the whole 10 s would leave 8.33 − 6 ≈
    /// 2.33 s, and the flow would already be gone at the first check.
    /// </summary>
    [Fact]
    public void HalvingATrailCellsLifeShortensOnlyWhatIsLeft()
    {
        Play play = Stage(1, 0);
        CFlow flow = CFlowManager.Instance().AddFlow(new CMass(16, 20), 10f, (int)EDirect.Right, 0.5f, null, 0).GetComponent<CFlow>();
        play.Seconds(6);
        flow.SetHalfLife();       // the 4 seconds left become 4 / 1.2
        play.Seconds(3.2f);
        Assert.True(flow != null);
        play.Seconds(0.2f);
        Assert.True(flow == null);
    }

    /// <summary>
    /// AddPoint fills in every unit step between two corners, so going from (2,2) to (4,2) adds
    /// (3,2) and (4,2). Returning to (2,2) closes the loop without repeating it, and CreatRoadArea
    /// accepts the loop and empties the list. Revisiting (4,2) after (6,2) cuts the line back to
    /// (4,2). The last shape keeps four points and is refused, but its list is emptied all the
    /// same.
    /// </summary>
    [Fact]
    public void PlayerTaleClosesOnItsStartCutsRevisitsAndRefusesFourPoints()
    {
        new Play();
        var tale = new GameObject("t").AddComponent<CPlayerTale>();
        List<CVertex> points = Play.Field<List<CVertex>>(tale, "m_points");
        foreach (var (x, z) in new[] { (2, 2), (4, 2), (4, 4), (2, 4), (2, 2) }) tale.AddPoint(new CVertex((short)x, (short)z));
        Assert.Equal(new[] { (2, 2), (3, 2), (4, 2), (4, 3), (4, 4), (3, 4), (2, 4), (2, 3) }, points.Select(p => ((int)p.m_x, (int)p.m_z)));
        Assert.True(tale.CreatRoadArea());
        Assert.Empty(points);

        foreach (var (x, z) in new[] { (2, 2), (4, 2), (6, 2), (4, 2) }) tale.AddPoint(new CVertex((short)x, (short)z));
        Assert.Equal(new[] { (2, 2), (3, 2), (4, 2) }, points.Select(p => ((int)p.m_x, (int)p.m_z)));

        tale.DeletePoint();
        foreach (var (x, z) in new[] { (2, 2), (0, 2), (0, 4) }) tale.AddPoint(new CVertex((short)x, (short)z));
        Assert.Equal(new[] { (2, 2), (1, 2), (0, 2), (0, 4) }, points.Select(p => ((int)p.m_x, (int)p.m_z)));   // no (0,3) on column 0
        Assert.False(tale.CreatRoadArea());
        Assert.Empty(points);
    }

    [Fact]
    public void AFlowTipSplitsOnAWallCurvesBesideAnotherDiesWhenWeakAndMergesIntoAnotherTrail()
    {
        // Split: open on both sides, two new tips at 0.8 of the power.
        Play play = Stage(1, 0);  // the tip starts at (9,1) heading Right with power 15
        Board.ChangeInstance((int)EBlockIdentity.ActiveWall, 9, 4);
        int id = Tips.Single().m_ID;
        play.Until(() => play.Sounds.Contains("SE_BUNRETSU"), 10);
        play.Frames(1);
        Assert.Equal(new[] { EDirect.Top, EDirect.Bottom }, Tips.Select(t => t.GetDirect()).OrderBy(d => d));
        // 0.8 of 15 is 12, compared to three decimal places.
        Assert.All(Tips, t => Assert.Equal(12f, Play.Field<float>(t, "m_power"), 3));
        Assert.All(Tips, t => Assert.NotEqual(id, t.m_ID));

        // Curve: a wall on one side keeps the power and the tip's id.
        play = Stage(1, 0);
        Board.ChangeInstance((int)EBlockIdentity.ActiveWall, 9, 4);
        // (8,3) closes the side of the tip on row 8, so beside the new wall at (9,4) only Bottom
        // is open, and the tip turns instead of splitting.
        Board.ChangeInstance((int)EBlockIdentity.ActiveWall, 8, 3);
        id = Tips.Single().m_ID;
        play.Until(() => Tips.Count == 1 && Tips[0].GetDirect() == EDirect.Bottom, 10);
        Assert.Equal(id, Tips[0].m_ID);
        Assert.Equal(15f, Play.Field<float>(Tips[0], "m_power"));

        // Death: a split under the manager's delpow leaves no tip.
        play = Stage(1, 0);
        Board.ChangeInstance((int)EBlockIdentity.ActiveWall, 9, 4);
        Tips.Single().SetPower(3f);
        play.Until(() => play.Sounds.Contains("SE_SHOUMETSU"), 10);
        play.Frames(1);
        Assert.Empty(Tips);

        // Merge: a tip entering another tip's trail from the side joins it, adding a quarter of its power.
        play = Stage(1, 0);
        CFlowTip main = Tips.Single();
        // The second tip at (5,4), heading Bottom, runs down column 4 into the main tip's trail on
        // row 9 from the side.
        CFlowManager.Instance().CreateFlowTips(new CMass(5, 4), EDirect.Bottom, 10f);
        play.Until(() => play.Sounds.Contains("SE_DRAIN_FLOWS"), 10);
        play.Frames(1);
        Assert.Equal(main, Tips.Single());
        // 15 plus a quarter of the second tip's 10 is 17.5.
        Assert.Equal(17.5f, Play.Field<float>(main, "m_power"));
        Assert.Empty(Engine.Errors);
    }

    /// <summary>
    /// The second tip starts at (1,20) heading Top. Once it is removed, cell (0,20) is expected to
    /// hold Top and its starting cell (1,20) no direction.
    /// </summary>
    [Fact]
    public void AFlowTipSentUpOffTheTopEdgeIsRemovedAndLaysNoTrailOnAMirroredRow()
    {
        Play play = Stage(1, 0);
        CFlowManager manager = CFlowManager.Instance();
        CFlowTip main = Tips.Single();
        manager.CreateFlowTips(new CMass(1, 20), EDirect.Top, 10f);
        play.Frames(1);
        CFlowTip up = Tips.Single(t => t != main);
        // up is compared with Unity's ==, which turns true once the tip is destroyed, even though
        // the reference itself stays set.
        play.Until(() => up == null, 6);
        Assert.Equal((int)EDirect.Top, manager.GetFlowVec(new CMass(0, 20)).direct);
        Assert.Equal((int)EDirect.None, manager.GetFlowVec(new CMass(1, 20)).direct);
    }

    /// <summary>
    /// Directions are bit flags, and fb carries Right | Top. Deleting fa leaves the cell with fb's
    /// full value, and deleting fb too leaves 0. The second tip b gives fb its own owner, and
    /// SetChild links each flow to its tip.
    /// </summary>
    [Fact]
    public void DeleteFlowKeepsADirectionThatAnotherFlowOnTheCellStillCarries()
    {
        Play play = Stage(1, 0);
        CFlowManager manager = CFlowManager.Instance();
        CFlowTip a = Tips.Single();
        manager.CreateFlowTips(new CMass(15, 28), EDirect.Top, 10f);
        play.Frames(1);
        CFlowTip b = Tips.Single(t => t != a);
        var cell = new CMass(16, 20);
        GameObject fa = manager.AddFlow(cell, 100f, (int)EDirect.Right, 0.5f, a.gameObject, a.m_ID);
        GameObject fb = manager.AddFlow(cell, 100f, (int)(EDirect.Right | EDirect.Top), 0.5f, b.gameObject, b.m_ID);
        a.SetChild(new List<GameObject> { fa });
        b.SetChild(new List<GameObject> { fb });
        play.Frames(1);
        fa.GetComponent<CFlow>().DeleteObj();
        Assert.Equal((int)(EDirect.Right | EDirect.Top), manager.GetFlowVec(cell).direct);
        fb.GetComponent<CFlow>().DeleteObj();
        Assert.Equal(0, manager.GetFlowVec(cell).direct);
    }

    /// <summary>
    /// Between AddisOnGoal and SubisOnGoal, GameOver leaves GameStopFlag false; after SubisOnGoal
    /// it sets the flag. In the second part one ObjectCountUp reaches ClearNum 1, and after one
    /// frame the clear holds: Enter no longer pauses, and GameOver no longer stops the game.
    /// </summary>
    [Fact]
    public void TheClearLatchesAndNoGameOverComesWhileSomethingIsOnAGoal()
    {
        Play play = Stage(1, 0);
        CGameManager game = CGameManager.Instance();
        game.AddisOnGoal();
        game.GameOver();
        Assert.False(game.GameStopFlag);
        game.SubisOnGoal();
        game.GameOver();
        Assert.True(game.GameStopFlag);

        play = Stage(1, 0);
        game = CGameManager.Instance();
        game.ObjectCountUp();     // ClearNum 1
        play.Frames(1);
        Assert.True(game.GetCleard());
        play.Press('\n');
        Assert.DoesNotContain("SE_PAUSE", play.Sounds);
        game.GameOver();
        Assert.False(game.GameStopFlag);
    }

    /// <summary>
    /// (1,0) is followed by Stage1_2, so file names count from 1, and index 5 of group 1 is
    /// followed by Stage2_1. After (5,5) comes End. For group 0 two calls in a row give TStage02
    /// and then TutorialEnd, so each call also moves the current stage on.
    /// </summary>
    [Fact]
    public void NextGameWalksTheGroupsInOrderAndEndsAfterTheLast()
    {
        CStageManager.Instance();
        CStageManager.SetStage(1, 0);
        Assert.Equal("/Stage/Stage1_2", CStageManager.NextGame());
        CStageManager.SetStage(1, 5);
        Assert.Equal("/Stage/Stage2_1", CStageManager.NextGame());
        CStageManager.SetStage(5, 5);
        Assert.Equal("End", CStageManager.NextGame());
        CStageManager.SetStage(0, 0);
        Assert.Equal("/Stage/TStage02", CStageManager.NextGame());
        Assert.Equal("TutorialEnd", CStageManager.NextGame());
    }
}
