// The stage select through StageSelect as the host sets it up, then the rules it rests on.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test loads the stage select through the Play host, presses keys and steps frames, then
/// checks the sounds and scenes Play records and private fields read by name through Play.Field.
/// </summary>
public class StageSelectTests
{
    /// <summary>
    /// Points the stage manager at a group and stage before the scene loads, then runs two frames
    /// so the tests start from a scene that has already been updated.
    /// </summary>
    static Play Select(int group = 0, int stage = 0)
    {
        CStageManager.Instance();
        CStageManager.SetStage(group, stage);
        var play = new Play("StageSelect");
        play.Frames(2);
        return play;
    }

    static CStageSelectScene Scene() { return Object.FindObjectOfType<CStageSelectScene>(); }
    /// <summary>
    /// The scene is looked up again on every call, so each call reads the current m_stages list,
    /// indexed by group number.
    /// </summary>
    static CParentStage Group(int i) { return Play.Field<List<CParentStage>>(Scene(), "m_stages")[i]; }

    [Fact]
    public void AGroupOpensAndItsChosenStageStartsWithItsPreview()
    {
        var play = Select();
        // Right after loading, the title music is the only sound played.
        Assert.Equal(new[] { "BGM_TITLE" }, play.Sounds);
        // s moves the cursor from group 0 to group 1 and j opens it; Skip(1) passes over the title
        // music already checked.
        play.Press("sj");
        Assert.Equal(new[] { "SE_SELECT", "SE_RETURN" }, play.Sounds.Skip(1));
        play.Seconds(1);
        Assert.Contains("SE_OPENMENU", play.Sounds);

        // Inside group 1, s moves to its second stage, index 1, so the preview loads the Stage1_2
        // CSV.
        play.Press('s');
        Assert.Equal("/Stage/Stage1_2", CStageManager.GetStageName());
        byte[,] csv = new CTextLoad().LoadCSV("/Stage/Stage1_2.csv");
        var blocks = Play.Field<CStageSelectBlock[,]>(GameObject.Find("Blocks").GetComponent<CStageSelectBlocks>(), "m_blocks");
        // Every one of the preview's 18 rows by 32 columns must hold the block identity read from
        // the same cell of the CSV.
        for (int y = 0; y < 18; y++)
            for (int x = 0; x < 32; x++) Assert.Equal((EBlockIdentity)csv[y, x], blocks[y, x].GetID());
        Assert.Empty(Engine.Errors);

        // j starts the chosen stage, and the manager still holds group 1 and stage 1 once the game
        // scene has loaded.
        play.Press('j');
        play.WaitScene("GameScene");
        Assert.Equal(new[] { "StageSelect", "GameScene" }, play.Scenes);
        Assert.Equal(1, CStageManager.GetStageParent());
        Assert.Equal(1, CStageManager.GetStageNo());
    }

    [Fact]
    public void JOnGroupZeroStartsTheTutorialAndKOnTheGroupsGoesToTheTitle()
    {
        // Starting from group 3, stage 2, two k presses lead back to the title scene.
        var play = Select(3, 2);
        play.Seconds(1);
        play.Press("kk");
        play.WaitScene("TitleScene");

        play = Select();
        // On group 0, j opens its single entry, whose label reads Start!, and a second j starts
        // the tutorial.
        play.Press('j');
        play.Seconds(1);
        Assert.Equal("Start!", Group(0).GetComponentInChildren<CChilledStage>().transform.Find("Str").GetComponent<TextMesh>().text);
        play.Press('j');
        play.WaitScene("TutorialScene");
        // The game scene asked for in the same frame is dropped by the running fade.
        Assert.Equal(new[] { "StageSelect", "TutorialScene" }, play.Scenes);
        // Only one scene-change sound plays, so the second request made in that frame never
        // started a fade of its own.
        Assert.Single(play.Sounds, "SE_CHANGESEEN");
        Assert.Equal("/Stage/TStage01", CStageManager.GetStageName());
    }

    [Fact]
    public void GroupsAndStagesWrapAround()
    {
        var play = Select();
        // From group 0, w wraps up to the last group, index 5, and s then wraps back to 0 before j
        // opens it.
        play.Press('w');
        Assert.Equal(5, Play.Field<int>(Scene(), "m_parentIndex"));
        play.Press("sj");
        Assert.Equal(0, Play.Field<int>(Scene(), "m_parentIndex"));

        // Group 0 holds one entry; a group's stages wrap both ways.
        play.Seconds(1);
        play.Press('w');
        // Group 0 has one entry, so w leaves the stage number at 0.
        Assert.Equal(0, CStageManager.GetStageNo());
        // k closes group 0; s and j then open group 1, whose six stages let w wrap from 0 to 5 and
        // s wrap from 5 back to 0.
        play.Press('k');
        play.Seconds(1);
        play.Press("sj");
        play.Seconds(1);
        play.Press('w');
        Assert.Equal(5, CStageManager.GetStageNo());
        play.Press('s');
        Assert.Equal(0, CStageManager.GetStageNo());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AGroupSlidesOpensItsStagesAndSlidesBack()
    {
        var play = Select();
        play.Press("sj");
        CParentStage group = Group(1);
        // While the group slides after j, it has no stage children yet.
        Assert.True(group.GetIsMove());
        Assert.Empty(group.GetComponentsInChildren<CChilledStage>());

        // Waits up to one second for the opening sound; by then the group is in OpenList and holds
        // its six stage children.
        play.Until(() => play.Sounds.Contains("SE_OPENMENU"), 1);
        Assert.Equal("OpenList", Play.Field<object>(group, "m_state").ToString());
        Assert.Equal(6, group.GetComponentsInChildren<CChilledStage>().Length);
        // GetChilTri turns true for a moment after the list opens, and one frame later it is false
        // again with the state moved to Chilled.
        play.Until(group.GetChilTri, 0.2f);
        play.Frames(1);
        Assert.False(group.GetChilTri());
        Assert.Equal("Chilled", Play.Field<object>(group, "m_state").ToString());

        play.Seconds(1);
        // k removes the stage children at once and starts the slide back; a second later the group
        // is in Parent, with its cursor at x 605 and z 1 on its own y.
        play.Press('k');
        Assert.Empty(group.GetComponentsInChildren<CChilledStage>());
        Assert.True(group.GetIsMove());
        play.Seconds(1);
        Assert.Equal("Parent", Play.Field<object>(group, "m_state").ToString());
        Assert.Equal(new Vector3(605, group.transform.position.y, 1), group.GetCursorPos());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PreviewLineClassesFollowTheBlocksOnEitherSide()
    {
        Select();
        var blocks = GameObject.Find("Blocks").GetComponent<CStageSelectBlocks>();
        var grid = Play.Field<CStageSelectBlock[,]>(blocks, "m_blocks");
        // Replaces one cell of the preview grid with a new instance of that block's prefab,
        // created at that row and column, so GetLine reads the new identity.
        void Put(int z, int x, EBlockIdentity id)
        {
            grid[z, x] = Object.Instantiate(blocks.GetBlockList(id));
            grid[z, x].Create(blocks, new CMass(z, x), id);
        }
        // Each case puts two blocks side by side in row 1 and expects the line between them; for
        // example, an active wall next to a passive wall gives RoadArea.
        var cases = new[]
        {
            (EBlockIdentity.ActiveWall, EBlockIdentity.PassiveWall, EStageVertex.RoadArea),
            (EBlockIdentity.InvincibleWall, EBlockIdentity.ActiveWall, EStageVertex.IkenaiBorderRoadLine),
            (EBlockIdentity.ActiveWall, EBlockIdentity.ActiveSwitchBlock, EStageVertex.KeepOutArea),
            (EBlockIdentity.Goal, EBlockIdentity.PassiveWall, EStageVertex.InArea),
        };
        foreach (var (a, b, line) in cases)
        {
            Put(1, 1, a);
            Put(1, 2, b);
            Assert.Equal(line, blocks.GetLine(new CMass(1, 1), new CMass(1, 2)));
        }

        // The first row's vertical lines and the first column's horizontal ones read both their cells.
        Put(0, 1, EBlockIdentity.ActiveWall);
        Put(0, 2, EBlockIdentity.PassiveWall);
        Put(1, 0, EBlockIdentity.PassiveWall);
        Put(2, 0, EBlockIdentity.ActiveWall);
        var lines = GameObject.Find("Lines").GetComponent<CStageSelectLines>();
        // ChangeLine recomputes every line, so the vertical line at row 0, x 2 and the horizontal
        // one at y 2, column 0 take their class from the cell pairs placed above.
        lines.ChangeLine();
        Assert.Equal(EStageVertex.RoadArea, Play.Field<EStageVertex>(Play.Field<CStageSelectLine[,]>(lines, "m_linesTate")[0, 2], "m_state"));
        Assert.Equal(EStageVertex.RoadArea, Play.Field<EStageVertex>(Play.Field<CStageSelectLine[,]>(lines, "m_linesYoko")[2, 0], "m_state"));
    }

    [Fact]
    public void TheBackgroundCameraTargetWalksEachLegToItsPointAndFacesIt()
    {
        Select();
        var target = Object.FindObjectOfType<CStageSelectCameraTarget>();
        var camera = Play.Field<CGameCamera>(target, "m_camera");
        int arrivals = 0;
        // 1800 steps of 1/60 s cover thirty seconds of walking.
        for (int i = 0; i < 1800; i++)
        {
            // m_target is read before each step, so the checks use the point the target was
            // heading for on that frame.
            Vector3 from = target.transform.position, to = Play.Field<Vector3>(target, "m_target");
            Engine.Step(1f / 60f);
            Vector3 now = target.transform.position;
            // A step of m_speed nearer the leg's point, or on to it when the next step would pass it.
            Assert.True((now - from).magnitude <= 0.4001f, "jumped from " + from + " to " + now);
            if (now == to) arrivals++;
            else Assert.True((to - now).magnitude < (to - from).magnitude, "walked away from " + to + " at " + now);
            // The target's yaw must equal the camera's m_angle wrapped into 0 to 360, to two
            // decimal places.
            Assert.Equal(target.transform.eulerAngles.y, Mathf.Repeat(camera.m_angle, 360), 2);
        }
        // At least ten frames must end exactly on their leg's point, so the walk reaches its
        // points again and again.
        Assert.True(arrivals >= 10, arrivals + " arrivals");
    }
}
