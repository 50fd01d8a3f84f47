// Scripts that no screen's code names but whose own code looks up a scene's objects: NeonCreate and
// CFlowChecker read the game scene's Stage. Prefabs runs with the others in Scenes.Register;
// GameScene runs at the end of GameScene.Build.
using UnityEngine;

public static class Extras
{
    static GameObject s_neon;

    public static void Prefabs()
    {
        // The edge bar NeonCreate lays around every cell.
        s_neon = Engine.Prefab("Neon");
        s_neon.Add<MeshRenderer>();
        s_neon.Add<CNeon>();
    }

    public static void GameScene()
    {
        // Lights the edges of Stage's active cells (CStage.GetMassActive).
        Kit.Obj("NeonCreate").Add<NeonCreate>("NeonPrefab", s_neon);
        // Follows the first flow tip under Stage/Flows.
        Kit.Obj("FlowChecker").Add<CFlowChecker>();
    }
}
