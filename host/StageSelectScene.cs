// StageSelectScene: the screen's scripts and the objects they look up or reach through serialized fields.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Prefabs builds the stage-select templates into static fields, and each Build wires a fresh scene
/// from them, so Prefabs must run before any Build.
/// </summary>
public static class StageSelectScene
{
    /// <summary>
    /// These templates are created once and shared by every load of the screen.
    /// </summary>
    static GameObject s_buttonCamera, s_parentButton, s_chilledButton;
    static CStageSelectCursor s_cursor;
    static readonly List<CStageSelectBlock> s_blocks = new List<CStageSelectBlock>();
    static CStageSelectLine s_line;
    static readonly List<CParentStage> s_groups = new List<CParentStage>();

    public static void Prefabs()
    {
        s_buttonCamera = Engine.Prefab("ButtonCamera");
        s_buttonCamera.Add<Camera>();
        s_parentButton = Engine.Prefab("ParentButton");
        s_chilledButton = Engine.Prefab("ChilledButton");
        s_cursor = Engine.Prefab("Cursor").Add<CStageSelectCursor>();

        // The preview's 13 blocks, indexed by EBlockIdentity: flow hit, player hit, goal, can hide, active.
        bool[,] flags =
        {
            { true, true, false, true, false }, { true, true, false, true, true }, { false, false, true, false, true },
            { true, false, false, false, true }, { true, false, false, false, true },
            { false, false, false, false, true }, { false, false, false, false, true }, { false, false, false, false, true },
            { false, false, false, false, true }, { false, false, false, false, true }, { false, false, false, false, true },
            { true, true, false, true, false }, { true, true, false, true, true },
        };
        // Clearing first stops a repeated Prefabs call from adding a second set of blocks; the
        // list index must equal the EBlockIdentity value.
        s_blocks.Clear();
        // The row count of flags sets the block count (13), and row i names its prefab after
        // (EBlockIdentity)i.
        for (int i = 0; i < flags.GetLength(0); i++)
            s_blocks.Add(Engine.Prefab(((EBlockIdentity)i).ToString()).Add<CStageSelectBlock>("m_id", (EBlockIdentity)i,
                "m_isHitFlow", flags[i, 0], "m_isHitPlayer", flags[i, 1], "m_isGoal", flags[i, 2], "m_canInvusuble", flags[i, 3], "m_isActive", flags[i, 4]));

        // Reuses GameScene.NeonModel, so GameScene.Prefabs must already have run, as it does in
        // Scenes.Register; before that the model is null.
        s_line = Engine.Prefab("Line").Add<CStageSelectLine>("m_model", GameScene.NeonModel, "m_outAreaColor", Color.white,
            "m_roadAreaColor", Color.cyan, "m_ikenaiBorderLineColor", Color.red, "m_ikenaiBorderRoadLineColor", Color.magenta);

        // The six groups, each with its "Str" label and the stage button it unfolds.
        GameObject chilled = Engine.Prefab("ChilledStage");
        // All six groups share this one ChilledStage button through m_chilledStage.
        Kit.Obj("Str", chilled).Add<TextMesh>();
        CChilledStage button = chilled.Add<CChilledStage>();
        s_groups.Clear();
        for (int i = 0; i < 6; i++)
        {
            GameObject group = Engine.Prefab("ParentStage");
            // Group 0 is labelled "Tutorial", and the others by their index, so i = 3 gives "Stage
            // 3".
            Kit.Obj("Str", group).Add<TextMesh>().text = i == 0 ? "Tutorial" : "Stage " + i;
            s_groups.Add(group.Add<CParentStage>("m_index", i, "m_chilledStage", button));
        }
    }

    public static void Build()
    {
        // The background camera follows the target that wanders between its points.
        GameObject target = Kit.Obj("CameraTarget");
        GameObject camera = Kit.Obj("Camera");
        camera.Add<Camera>();
        // The background camera follows the target object, whose script moves it over the four
        // corners of a 20 by 20 square at speed 0.2.
        CGameCamera back = camera.Add<CGameCamera>("m_target", target.transform);
        var points = new List<Vector3> { new Vector3(0, 0, 0), new Vector3(20, 0, 0), new Vector3(20, 0, 20), new Vector3(0, 0, 20) };
        var cameraTarget = target.Add<CStageSelectCameraTarget>("m_poss", points, "m_camera", back, "m_speed", 0.2f);

        // The preview of the chosen stage, and the camera that circles it.
        GameObject stage = Kit.Obj("StageSelectStage");
        // Each load gets its own copy of the block list, so the scene never changes the shared
        // static list.
        var blocks = Kit.Obj("Blocks", stage).Add<CStageSelectBlocks>("m_blockList", new List<CStageSelectBlock>(s_blocks));
        var lines = Kit.Obj("Lines", stage).Add<CStageSelectLines>("m_line", s_line);
        GameObject stageCamera = Kit.Obj("StageCamera");
        // The circling camera aims at Center, which sits at (16, 0, -9) inside the preview stage.
        CGameCamera circling = stageCamera.Add<CGameCamera>("m_target", Kit.Obj("Center", stage, 16, 0, -9).transform);
        stageCamera.Add<CStageSelectStageCamera>("yPos", new List<float> { 20f, 25f, 30f }, "m_camera", circling);
        // The Camera component goes on the same object as the circling script, so the preview and
        // its camera move together.
        var preview = stage.Add<CStageSelectStage>("m_camera", stageCamera.Add<Camera>(), "blocks", blocks, "lines", lines);

        // The root script is added last, once every part it references exists, and receives its
        // own copy of the group list.
        Kit.Obj("StageSelect").Add<CStageSelectScene>("cameratarget", cameraTarget, "m_camera", s_buttonCamera,
            "m_parentButton", s_parentButton, "m_chilledButton", s_chilledButton, "m_cursor", s_cursor,
            "m_stage", preview, "m_stages", new List<CParentStage>(s_groups));
    }
}
