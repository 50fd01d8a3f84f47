// Scripts that no screen's code names but whose own code looks up a scene's objects: NeonCreate and
// CFlowChecker read the game scene's Stage. GameScene runs at the end of GameScene.Build.
using UnityEngine;

public static class Extras
{
    public static void GameScene()
    {
        // Lights the edges of Stage's active cells (CStage.GetMassActive) with the game's neon bar.
        Kit.Obj("NeonCreate").Add<NeonCreate>("NeonPrefab", global::GameScene.NeonModel.gameObject);
        // Follows the first flow tip under Stage/Flows.
        Kit.Obj("FlowChecker").Add<CFlowChecker>();
    }
}
