// The tutorial through TutorialScene as the host sets it up, then the rules it rests on:
// the text's next and prev orders, the manager's last state and demo key edges, the tutorial counter.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Every helper property looks its object up by name on each read, so after a scene change the
/// tests see the newly loaded scene's objects.
/// </summary>
public class TutorialTests
{
    // Group 0 started the way the stage select starts it; a later state as the previous one's end leaves it.
    static Play Tutorial(int state = 0)
    {
        // The Play loads no scene itself; the tutorial is reached through CSceneChange, the way a
        // stage select would reach it.
        var play = new Play();
        CStageManager.Instance();
        // State 0 gets stage 0 of group 0; any later state gets stage 1, so Tutorial(1) and
        // Tutorial(2) both set stage (0, 1).
        CStageManager.SetStage(0, state == 0 ? 0 : 1);
        // Coming from another scene, the counter restarts at zero (the last test shows this). For
        // a later state to survive the change, "now" has to be the tutorial itself.
        Engine.Set(CSceneChange.Instance, "now", state == 0 ? SCENE_LIST.SCENE_STAGESELECT : SCENE_LIST.SCENE_TUTORIAL);
        // Written after "now", so the ChangeScene below is what decides whether this value is
        // kept.
        Engine.Set(CSceneChange.Instance, "tutorialnum", state);
        CSceneChange.Instance.ChangeScene(SCENE_LIST.SCENE_TUTORIAL, 1);
        play.WaitScene("TutorialScene");
        // Waits for the text box to show anything, then lets a further 60 frames pass before a
        // test acts.
        play.Until(() => Shown != "");
        play.Seconds(1);
        return play;
    }

    static string Shown { get { return GameObject.Find("TEXT/Text").GetComponent<Text>().text; } }
    /// <summary>
    /// The player's grid position as (m_x, m_z), so one assertion can compare both.
    /// </summary>
    static (int, int) At { get { return (Player.Position.m_x, Player.Position.m_z); } }
    static CPlayer Player { get { return GameObject.Find("Player").GetComponent<CPlayer>(); } }
    static CTutorialManager Manager { get { return GameObject.Find("TutorialManager").GetComponent<CTutorialManager>(); } }
    static int State { get { return CSceneChange.Instance.GetTutorialState(); } }
    /// <summary>
    /// The 60-second limit allows up to 3600 frames, for lines that appear slowly.
    /// </summary>
    static void Line(Play play, string text) { play.Until(() => Shown == text, 60); }

    [Fact]
    public void TheDemoPlaysItselfThenThePlayerClearsTheNextStageAndThePictureLeadsToTheResult()
    {
        Play play = Tutorial();
        Assert.Equal("/Stage/TStage01", CStageManager.GetStageName());
        Assert.True(GameObject.Find("WhitePopup/UIcamera") != null && Shown.StartsWith("Watch"));
        // The 5-second limit is 300 frames. The delete sound marks the point where the
        // self-playing demo has reached its action.
        play.Until(() => play.Sounds.Contains("SE_DELETE"), 5);      // no key pressed: the demo's loop
        Assert.Equal((28, 16), At);
        Assert.False(GameObject.Find("Stage").GetComponent<CStage>().GetMassActive(new CMass(8, 13)));
        Line(play, "Press J.");                                        // on the clear
        Assert.True(CGameManager.Instance().GetCleard());
        play.Press('j');
        play.WaitScene("TutorialScene");

        // Clearing state 0 advances the counter to 1 and loads the second tutorial stage.
        Assert.Equal((1, "/Stage/TStage02"), (State, CStageManager.GetStageName()));
        play.Until(() => Shown.StartsWith("Your turn"));
        play.Press('s');                                               // standing at the line's position
        Assert.StartsWith("Press J here", Shown);
        // Each key is held six frames and released six, so the five presses take 60 frames in
        // order.
        play.Press("jdsaw");
        // The last sound must be the create sound, so nothing after the final key played another
        // sound.
        Assert.Equal("SE_CREATE", play.Sounds.Last());
        Line(play, "Cleared! Press K.");
        play.Press('k');
        play.WaitScene("TutorialScene");

        Assert.Equal(2, State);
        Assert.True(Manager.transform.Find("TutorialCanvas/Image01").gameObject.activeSelf);
        play.Until(() => Shown.EndsWith("Press up."));
        Assert.True(CGameManager.Instance().GameStopFlag);
        // While GameStopFlag is set, up and J move nothing: the player stays where the line left
        // it.
        play.Press("wj");                                              // the game stays stopped
        Assert.Equal((30, 10), At);
        Assert.StartsWith("Press St", Shown);
        play.Press('\n');
        play.WaitScene("ResultScene");
        // The 8 seconds (480 frames) let the result animation finish before "next" is pressed.
        play.Seconds(8);
        play.Press('j');                                               // "next" after the tutorial's last stage
        play.WaitScene("StageSelect");
        // No scene was loaded at construction, so the recorded list starts with the first tutorial
        // load.
        Assert.Equal(new[] { "TutorialScene", "TutorialScene", "TutorialScene", "ResultScene", "StageSelect" }, play.Scenes);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void LinesWaitForTheirOwnKeyAndStepBackOffTheirPositionOrWhenJIsLetGo()
    {
        Play play = Tutorial(1);
        play.Press('s');
        Assert.StartsWith("Press J here", Shown);
        play.Press('a');                                               // off the position: back a line
        Assert.StartsWith("Your", Shown);
        play.Press('d');
        Assert.StartsWith("Press J here", Shown);

        play = Tutorial(2);
        // Enter, J and K are not the up this line waits for, so the text stays put.
        play.Press("jk\n");                                            // not the up it asks for
        Assert.EndsWith("Press up.", Shown);
        play.Press('w');
        Line(play, "Hold J.");
        var j = new System.ConsoleKeyInfo('j', System.ConsoleKey.J, false, false, false);
        Keys.Apply(j, true);
        // Three frames with J held are enough for the line to advance from 2 to 3.
        play.Frames(3);                                                // held two frames: on to the next line
        Assert.Equal(3, Play.Field<int>(GameObject.Find("TEXT").GetComponent<CTextController>(), "currentLine"));
        Keys.Apply(j, false);
        // Releasing J while the hold line is still current sends the text back one line.
        play.Frames(3);                                                // let go before it moved on: back
        Assert.Equal(2, Play.Field<int>(GameObject.Find("TEXT").GetComponent<CTextController>(), "currentLine"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ALineMovesOnOnlyByItsOwnConditionAndAPressDuringItsRevealOnlyShowsIt()
    {
        Play play = Tutorial(1);
        CTextController text = GameObject.Find("TEXT").GetComponent<CTextController>();
        // With a count of 0, the position line must still not advance by itself over three frames.
        text.textstate[1].scenarios[0].next.cnt = 0;                   // a position line's count left at its default
        play.Frames(3);
        Assert.Equal(1, Play.Field<int>(text, "currentLine"));
        play.Press('s');
        Assert.StartsWith("Press J here", Shown);

        play = Tutorial();
        text = GameObject.Find("TEXT").GetComponent<CTextController>();
        play.Until(() => Play.Field<int>(text, "currentLine") == 3, 60);
        // This press only completes the reveal; it must not set the next flag or change scene.
        play.Press('j');                                               // while "Press J." is still appearing
        Assert.Equal("Press J.", Shown);
        Assert.False(text.GetNextFlag());
        play.Press('j');
        play.WaitScene("TutorialScene");
        Assert.Equal(1, State);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheLastStateEndsTheTutorialAndDemoTriggersAreNewKeysOnly()
    {
        Tutorial(1);
        CTutorialManager manager = Manager;
        // True means a state remains. The next load is the image state, so the screen stays
        // closed.
        Assert.True(manager.NextTutorial());                            // the image state is next: its load stays dark
        Assert.True(Play.Field<bool>(CSceneChange.Instance, "isClosed"));
        manager.tutorialstatenum = 2;
        Assert.False(manager.NextTutorial());                           // none after the last: the result fades in
        Assert.False(Play.Field<bool>(CSceneChange.Instance, "isClosed"));

        // Each trigger is the key bits newly set since the previous call: 1 after 0 gives 1, 1
        // after 1 gives 0, 5 after 1 gives 4, 4 after 5 gives 0, 0 gives 0, and 16 after 0 gives
        // 16.
        int[] trig = new[] { 1, 1, 5, 4, 0, 16 }.Select(keys => { manager.SetDEMO(keys); return manager.GetDEMOTrig(); }).ToArray();
        Assert.Equal(new[] { 1, 0, 4, 0, 0, 16 }, trig);
    }

    [Fact]
    public void TheCounterStartsAtZeroFromOtherScenesAndARetryKeepsTheState()
    {
        Play play = Tutorial(1);
        play.Frames(100);
        // Enter opens the pause menu, S moves to retry, and J picks it. The counter must stay at
        // 1.
        play.Press("\nsj");                                            // pause, retry
        play.WaitScene("TutorialScene");
        Assert.Equal(1, State);
        Assert.Equal("/Stage/TStage02", CStageManager.GetStageName());

        // Going through the title resets the counter, so the next tutorial load starts at state 0.
        CSceneChange.Instance.ChangeScene(SCENE_LIST.SCENE_TITLE, 1);
        play.WaitScene("TitleScene");
        CSceneChange.Instance.ChangeScene(SCENE_LIST.SCENE_TUTORIAL, 1);
        play.WaitScene("TutorialScene");
        Assert.Equal(0, State);
        // NextTutorial raises the counter first, so loading the tutorial from the tutorial keeps
        // state 1.
        CSceneChange.Instance.NextTutorial();
        CSceneChange.Instance.ChangeScene(SCENE_LIST.SCENE_TUTORIAL, 1);
        play.WaitScene("TutorialScene");
        Assert.Equal(1, State);
        Assert.Empty(Engine.Errors);
    }
}
