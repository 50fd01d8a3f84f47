// GameScene: the screen's scripts and the objects they look up or reach through serialized fields.
using System.Collections.Generic;
using UnityEngine;

public static class GameScene
{
    static readonly List<GameObject> s_blocks = new List<GameObject>();
    /// <summary>The neon bar prefab that the line scripts and NeonCreate clone.</summary>
    public static CNeon NeonModel;
    static GameObject s_line, s_flowTip, s_flow, s_flowObject, s_tale, s_marker, s_readyStr, s_goStr;

    public static void Prefabs()
    {
        // The 13 blocks in EBlockIdentity order: CStage uses each CSV number as an index into this list.
        s_blocks.Clear();
        Block<CBaseBlock>(EBlockIdentity.PassiveWall, true, true, false, true, true, false);
        Block<CBaseBlock>(EBlockIdentity.ActiveWall, true, true, false, true, true, true);
        GameObject goal = Block<CBaseBlock>(EBlockIdentity.Goal, false, false, true, false, false, true);
        var rings = new List<CBoxNeonCircle>();
        for (int i = 0; i < 3; i++)
        {
            GameObject ring = Kit.Obj("Circle", goal);
            var neons = new CNeon[4];
            for (int j = 0; j < 4; j++) neons[j] = Neon(Kit.Obj("Neon", ring));
            rings.Add(ring.Add<CBoxNeonCircle>("m_color", Color.yellow, "m_ColorPower", 2f, "m_neons", neons));
        }
        Kit.Obj("GoalObject", goal).Add<CGoalObject>("m_circles", rings);
        Block<CBaseBlock>(EBlockIdentity.InvincibleWall, true, false, false, false, false, true);
        Block<CBaseBlock>(EBlockIdentity.WaveOnlyBlock, true, false, false, false, false, true);
        // The warp's in/out particle: CWarpPortal destroys the component, CTimeOnDestroy the object.
        GameObject particle = Engine.Prefab("WarpParticle");
        ParticleSystem par = particle.Add<ParticleSystem>();
        particle.Add<CTimeOnDestroy>("m_endTime", 2f);
        for (int i = 0; i < 5; i++)
        {
            GameObject warp = Block<CWarpPortal>(EBlockIdentity.WarpPortal1 + i, false, false, false, false, false, true);
            Engine.Set(warp.GetComponent<CWarpPortal>(), "m_index", i);
            Engine.Set(warp.GetComponent<CWarpPortal>(), "par", par);
            // Long enough for a tip at CFlowTip's speed (0.5 a second) to leave the exit cell before it could warp back.
            Engine.Set(warp.GetComponent<CWarpPortal>(), "m_reWarpTime", 90);
            Kit.Obj("WarpFloor", warp).Add<CWarpFloor>("m_maxSize", new Vector3(1, 1, 1), "m_minSize", new Vector3(0.8f, 1, 0.8f));
        }
        Block<CSwitch>(EBlockIdentity.Switch, false, false, false, false, false, true);
        Block<CSwichBlock>(EBlockIdentity.PassiveSwitchBlock, true, true, false, true, true, false).Add<MeshRenderer>();
        Block<CSwichBlock>(EBlockIdentity.ActiveSwitchBlock, true, true, false, true, true, true).Add<MeshRenderer>();

        // One border line; CStageLines clones its neon model.
        NeonModel = Neon(Engine.Prefab("Neon"));
        s_line = Engine.Prefab("StageLine");
        s_line.Add<CStageLines>("m_model", NeonModel, "m_roadAreaColor", Color.cyan, "m_tailColor", Color.magenta);

        // The flow tip with its four twist particles, its death effect, the trail cell it lays and the flow object.
        GameObject death = Engine.Prefab("FlowDeathEffect");
        death.Add<ParticleSystem>("loop", false, "startLifetime", 1f);
        death.Add<CFlowDeathEffect>();
        s_flowTip = Engine.Prefab("FlowTip");
        GameObject twst = Kit.Obj("FlowTwst", s_flowTip);
        var effects = new ParticleSystem[4];
        for (int i = 0; i < 4; i++)
        {
            GameObject p = Kit.Obj("Twst" + i, twst);
            p.Add<MeshRenderer>();
            effects[i] = p.Add<ParticleSystem>();
        }
        s_flowTip.Add<CFlowTip>("effect", effects, "m_DeathEffect", death);
        s_flow = Engine.Prefab("Flow");
        s_flow.Add<CFlow>();
        GameObject energy = Engine.Prefab("EnergyObj");
        energy.Add<EnergyObj>("maxtime_min", 0.5f, "maxtime_max", 1f);
        s_flowObject = Engine.Prefab("FlowObject");
        s_flowObject.Add<MeshRenderer>();
        s_flowObject.Add<CFlowObject>("weight", 1f, "EnergyEffect", energy);
        Kit.Obj("FlowNow", s_flowObject);

        s_tale = Engine.Prefab("PlayerTale");
        s_tale.Add<CPlayerTale>();
        s_marker = Engine.Prefab("firstPos");
        s_readyStr = Engine.Prefab("Ready");
        s_readyStr.Add<TextMesh>();
        s_readyStr.Add<CReadyStr>();
        s_goStr = Engine.Prefab("Go");
        s_goStr.Add<TextMesh>();
        s_goStr.Add<CGoStr>();
    }

    static GameObject Block<T>(EBlockIdentity id, bool hitFlow, bool hitPlayer, bool goal, bool wall, bool canHide, bool active) where T : CBaseBlock
    {
        GameObject go = Engine.Prefab(id.ToString());
        go.Add<T>("m_id", id, "m_isHitFlow", hitFlow, "m_isHitPlayer", hitPlayer, "m_isGoal", goal,
            "m_isWall", wall, "m_canInvusuble", canHide, "m_isActive", active);
        s_blocks.Add(go);
        return go;
    }

    static CNeon Neon(GameObject go)
    {
        go.Add<MeshRenderer>();
        return go.Add<CNeon>();
    }

    public static void Build()
    {
        // CGameManager and CFlowManager start before CStage, whose Start reads both.
        GameObject manager = Kit.Obj("GameManager");
        manager.Add<CGameManager>("Fade_sec", 1f);
        Kit.Obj("Fade", manager).Add<MeshRenderer>();
        GameObject menu = Kit.Obj("MenuUI", manager);
        menu.Add<Canvas>();
        Kit.Obj("GameOver", menu);
        Kit.Obj("Pause", menu);
        Kit.Obj("Return", menu);
        Kit.Obj("UICamera", manager, 0, 100, 0).Add<Camera>();

        GameObject camera = Kit.Obj("MainCamera", null, 16, 30, -9);
        camera.tag = "MainCamera";
        camera.Add<Camera>();
        CGameMainCamera mainCamera = camera.Add<CGameMainCamera>("m_neutralPos", new Vector3(16, 30, -9), "m_minY", 28f);

        GameObject stage = Kit.Obj("Stage");
        GameObject walls = Kit.Obj("Walls", stage);
        for (int i = 0; i < CStage.STAGE_HEIGHT; i++) Kit.Obj(i.ToString(), walls);
        Kit.Obj("Lines", stage);
        Kit.Obj("Flows", stage).Add<CFlowManager>("m_flowobj", s_flow, "m_flowtipobj", s_flowTip);
        GameObject player = Kit.Obj("Player", stage);
        GameObject cursor = Kit.Obj("PlayerCursol", player);
        cursor.Add<MeshRenderer>();
        CPlayer cplayer = player.Add<CPlayer>("m_cursor", cursor.Add<CPlayerCursol>(), "m_tale", s_tale.GetComponent<CPlayerTale>(),
            "m_marker", s_marker, "m_camera", mainCamera);
        stage.Add<CStage>("m_flowObject", s_flowObject, "m_player", cplayer, "m_vertex", s_line.GetComponent<CStageLines>(),
            "m_blockList", new List<GameObject>(s_blocks));
        // After the player, so that the press that ends the pause does not reach it in the same frame.
        Kit.Obj("MenuCursol", manager).Add<CMenuCursol>();

        // The energies fly to Energy; the gauge fills beside the Tank.
        Kit.Obj("Energy", null, 20, 100, 5);
        Kit.Obj("Tank", null, 22, 100, 5);
        var gauge = new GameObject("Gauge", typeof(RectTransform));
        gauge.transform.position = new Vector3(22, 100, 5);
        gauge.Add<CGauge>("enddelay", 0.5f, "winlong", 1f, "windelay", 0.5f, "winwait", 0.5f);
        GameObject mark = Kit.Obj("EnergyMark", null, 20, 100, 4);
        mark.Add<CEnergyMark>();
        Kit.Obj("Mask", mark).Add<MeshRenderer>();
        Kit.Obj("DelGauge", mark);

        // Ready/Go: the background's two neon bars, the Ready texts and the Go text.
        GameObject readyGo = Kit.Obj("ReadyGoBack", null, 0, 100, 0);
        readyGo.Add<CReadyGoBack>("m_ready", new[] { s_readyStr.GetComponent<CReadyStr>(), s_readyStr.GetComponent<CReadyStr>() },
            "m_go", s_goStr.GetComponent<CGoStr>(), "m_ue", Neon(Kit.Obj("Ue", readyGo, 0, 1, 0)),
            "m_shita", Neon(Kit.Obj("Shita", readyGo, 0, -1, 0)), "m_instancelist", new List<GameObject>());

        // A background block sliding between two points.
        Kit.Obj("LerpBlock").Add<CLerpBlock>("m_points", new List<Vector3> { new Vector3(-2, -1, -4), new Vector3(-2, -1, -14) },
            "m_times", new List<int> { 120, 120 });
    }
}
