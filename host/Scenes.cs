// Registers the prefabs the scripts load and the five scenes of SCENE_LISTExt.
using UnityEngine;

public static class Scenes
{
    public static void Register()
    {
        Engine.Build(() =>
        {
            // CSceneChange fades through this quad.
            GameObject fade = Engine.RegisterPrefab("Prefabs/FadeObj", Engine.Prefab("FadeObj"));
            Kit.Obj("Trans", fade).Add<MeshRenderer>();
            // CBaseScene's Awake creates this once; it stays across scene loads.
            Engine.RegisterPrefab("FadeCamera", Engine.Prefab("FadeCamera")).Add<CFadeCamera>("m_isDontDestory", true);
            TitleScene.Prefabs();
            GameScene.Prefabs();
            StageSelectScene.Prefabs();
        });
        Engine.RegisterScene(SCENE_LIST.SCENE_TITLE.GetSceneName(), TitleScene.Build);
        Engine.RegisterScene(SCENE_LIST.SCENE_GAME.GetSceneName(), () => { GameScene.Build(); Extras.GameScene(); });
        Engine.RegisterScene(SCENE_LIST.SCENE_RESULT.GetSceneName(), ResultScene.Build);
        Engine.RegisterScene(SCENE_LIST.SCENE_STAGESELECT.GetSceneName(), StageSelectScene.Build);
        Engine.RegisterScene(SCENE_LIST.SCENE_TUTORIAL.GetSceneName(), TutorialScene.Build);
    }
}
