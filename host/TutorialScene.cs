// TutorialScene: the screen's scripts and the objects they look up or reach through serialized fields.
// It holds what GameScene holds, plus the tutorial manager, its text and the two character popups.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Next = CTextController.NEXTORDERCOMMAND;
using Prev = CTextController.PREVORDERCOMMAND;
using State = CTutorialManager.EDEMO_KEYFRAMEID;

public static class TutorialScene
{
    public static void Build()
    {
        GameScene.Build();

        // The popups start before the manager and the text, whose Start and SetAcitive show them.
        var popups = new[] { Popup("WhitePopup"), Popup("BlackPopup") };

        // One load of this scene per state: the demo plays on TStage01 and moves on to TStage02,
        // where the player draws the loop, then the picture is read with the game stopped.
        GameObject textObj = Kit.Obj("TEXT");
        Kit.Obj("UIcam", textObj).Add<Camera>();
        CTextController text = textObj.Add<CTextController>("uiText", Kit.Obj("Text", textObj).Add<Text>(),
            "nextArrow", Kit.Obj("Arrow", textObj).Add<Image>(), "arrowTenmetuTime", 1f, "message", popups,
            "textstate", new[] {
                Lines(Line("Watch: a step, J, then a loop around the wall.", Next.TIME_WAIT, 1),
                      Line("The loop deletes the wall and the flow carries the energy home.", Next.GAME_CLEAR),
                      Line("Press J.", Next.TRIG_BUTTON_J)),
                Lines(Line("Your turn: step down.", Next.EQUALS_POS, 1, 15, 6, ok: "s"),
                      Line("Press J here to start a change.", Next.TRIG_BUTTON_J, 1, 15, 6, Prev.NOT_EQUALS_POS, "j"),
                      Line("Walk right, down, left and up to close the loop.", Next.GAME_CLEAR),
                      Line("Cleared! Press K.", Next.TRIG_BUTTON_K, ok: "k")),
                Lines(Line("This picture sums it up. Press up.", Next.TRIG_BUTTON_UP, ok: "w"),
                      Line("Hold J.", Next.PRESS_BUTTON_J, 2, ok: "j"),
                      Line("Good", Next.TIME_WAIT, 0, prev: Prev.RELEASE_BUTTON_J, ok: "j"),
                      Line("Press Start to finish.", Next.TRIG_BUTTON_START, ok: "\n")),
            });

        // The demo's keyframes, counted in frames from the stage's start (input opens after about 91,
        // Go shows at about 135): on TStage01 a step down, J, then the loop around the wall.
        var demo = new CPlayerKeyFrames { keyframe = new List<CPlayerKeyFrame>() };
        foreach (char key in "sjsawd")
            demo.keyframe.Add(new CPlayerKeyFrame { frame = 160 + 15 * demo.keyframe.Count, onJ = key == 'j',
                onUP = key == 'w', onDOWN = key == 's', onLEFT = key == 'a', onRIGHT = key == 'd' });

        GameObject manager = Kit.Obj("TutorialManager");
        GameObject canvas = Kit.Obj("TutorialCanvas", manager);
        for (int i = 1; i <= 3; i++) Kit.Obj("Image0" + i, canvas).Add<Image>();
        Kit.Obj("TutorialImageCam", manager).Add<Camera>();
        text.tmana = manager.Add<CTutorialManager>("player", GameObject.Find("Stage/Player").GetComponent<CPlayer>(),
            "text", text, "textobj", textObj, "demo", new[] { demo }, "wait", 0.5f, "message", popups,
            "state", new List<CTutorialManager.CTutorial_State> {
                new CTutorialManager.CTutorial_State { key = State.DEMO_01, image = CTutorialManager.ETUTORIAL_IMAGEID.NOT_IMAGE, nextstage = true },
                new CTutorialManager.CTutorial_State { key = State.PLAYER_MODE, image = CTutorialManager.ETUTORIAL_IMAGEID.NOT_IMAGE },
                new CTutorialManager.CTutorial_State { key = State.IMAGE_MODE, image = CTutorialManager.ETUTORIAL_IMAGEID.TUTORIALIMAGE_01 },
            });
    }

    // A character popup: three portrait cameras, two characters with their eyes, two backgrounds, the back camera.
    static CCharaMessage Popup(string name)
    {
        GameObject popup = Kit.Obj(name);
        for (int i = 0; i < 3; i++) Kit.Obj("Camera", popup).Add<Camera>();
        var eyes = new List<CEye>();
        for (int i = 0; i < 2; i++)
        {
            GameObject chara = Kit.Obj("Chara", popup);
            chara.Add<Animator>();
            for (int j = 0; j < 2; j++)
            {
                GameObject eye = Kit.Obj("eye", chara, j - 0.5f, 1, 0);
                eye.Add<MeshRenderer>();
                eyes.Add(eye.Add<CEye>());
            }
        }
        GameObject ui = Kit.Obj("UI", popup);
        Kit.Obj("Image01", ui).Add<Image>();
        Kit.Obj("Image02", ui).Add<Image>();
        Kit.Obj("UIcamera", popup).Add<Camera>();
        return popup.Add<CCharaMessage>("closetime", 0.1f, "opentime", 0.1f, "mabataki_rand", 180, "mabataki_num", 2, "m_eye", eyes.ToArray());
    }

    static CTextController.Scenarios Lines(params CTextController.Scenario[] lines)
    {
        return new CTextController.Scenarios { scenarios = lines };
    }

    // One line: what moves it on (a count for key orders, seconds for TIME_WAIT, a position in grid
    // units for EQUALS_POS and NOT_EQUALS_POS), what steps it back, and the keys (j k w a s d Enter)
    // it passes on while shown.
    static CTextController.Scenario Line(string text, Next next, float count = 1, short x = 0, short z = 0, Prev prev = Prev.PREV_NONE, string ok = "")
    {
        var pos = new CTextController.TutorialPlayerPos { x = x, z = z };
        return new CTextController.Scenario
        {
            scenarios = text,
            speed = 0.01f,
            ok = new CTextController.InputOKKey { onJ = ok.Contains('j'), onK = ok.Contains('k'), onUP = ok.Contains('w'),
                onDOWN = ok.Contains('s'), onLEFT = ok.Contains('a'), onRIGHT = ok.Contains('d'), onStart = ok.Contains('\n') },
            next = new CTextController.NextOrder { order = next, sec = count, cnt = next < Next.TIME_WAIT ? (int)count : 1, pos = pos },
            prev = new CTextController.PrevOrder { order = prev, pos = pos },
            textaddon = new CTextController.TextAddon { addon = new List<GameObject>() },
            keys = new CTextController.TextDemoKeys { demo = new List<CTextController.TextDemoKey>() },
        };
    }
}
