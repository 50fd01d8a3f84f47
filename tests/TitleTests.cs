// The title through TitleScene as the host sets it up: the title, the scene change, sound and pad input.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test loads the title through Play, steps or presses input, and checks the recorded sounds
/// and scenes, the live scene objects and private fields.
/// </summary>
public class TitleTests
{
    [Fact]
    public void StartReleasesTheEnergiesIntoTheGaugeAndOpensTheStageSelect()
    {
        var play = new Play("TitleScene");
        play.Frames(30);
        // After thirty frames the title music has been requested twice.
        Assert.Equal(new[] { "BGM_TITLE", "BGM_TITLE" }, play.Sounds);
        CTitleGauge gauge = GameObject.Find("TitleEnergy").GetComponent<CTitleGauge>();

        // Enter plays the return sound and the scene-change sound, and the gauge's private cnt
        // reaches 3 within a second while the title is still loaded.
        play.Press('\n');
        Assert.Equal(new[] { "SE_RETURN", "SE_CHANGESEEN" }, play.Sounds.Skip(2).Take(2));
        play.Until(() => Play.Field<int>(gauge, "cnt") == 3, 1f);
        Assert.Equal("TitleScene", Application.loadedLevelName);

        // The left character's eyes light before the stage select loads.
        Renderer[] eyes = GameObject.Find("LChara").GetComponentsInChildren<Renderer>();
        Assert.All(eyes, eye => Assert.Equal(Color.white, eye.material.GetColor("_Color")));
        // The wait also ends if the scene changes, so the assert that follows shows the eyes
        // turned black before the stage select loaded.
        play.Until(() => eyes.All(eye => eye.material.GetColor("_Color") == Color.black) || Application.loadedLevelName != "TitleScene", 1f);
        Assert.Equal("TitleScene", Application.loadedLevelName);
        play.WaitScene("StageSelect");
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SceneChangeFadesThenLoadsAndIgnoresASecondChangeDuringTheFade()
    {
        var play = new Play("TitleScene");
        play.Frames(2);
        CSceneChange change = CSceneChange.Instance;
        // The first call starts a half-second fade; the second comes while isFadeFlag is set, and
        // only one scene-change sound plays.
        change.ChangeScene(SCENE_LIST.SCENE_TITLE, 0.5f);
        change.ChangeScene(SCENE_LIST.SCENE_STAGESELECT, 0.5f);
        Assert.True(change.isFadeFlag);
        Assert.Single(play.Sounds, "SE_CHANGESEEN");

        // At 0.4 s nothing has loaded yet; the load then happens with the time scale at 0, and the
        // scale returns to 1 once the fade flag clears.
        play.Seconds(0.4f);
        Assert.Single(play.Scenes);
        play.Until(() => play.Scenes.Count == 2);
        Assert.Equal(0f, Time.timeScale);
        play.Until(() => !change.isFadeFlag);
        // Both loads are the title, so the stage select request was dropped.
        Assert.Equal(new[] { "TitleScene", "TitleScene" }, play.Scenes);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void SoundChannelsBgmAndOneShots()
    {
        var play = new Play("TitleScene");
        play.Frames(2);
        SoundManager sound = SoundManager.Instance;
        AudioSource bgm = GameObject.Find("BGMChannel").GetComponent<AudioSource>();
        // PlayBGM puts the clip on the looping BGM channel, which names it after the list entry.
        sound.PlayBGM(AUDIO_LIST.BGM_GAME);
        Assert.Equal("BGM_GAME", bgm.clip.name);
        Assert.True(bgm.isPlaying && bgm.loop);

        // A busy channel drops a new clip until its own has ended.
        play.Sounds.Clear();
        // Channel 1 keeps SE_READY and drops SE_GOOO, while the free channel 2 plays SE_GOOO.
        sound.PlaySE(AUDIO_LIST.SE_READY, SE_PLAY_MODE.CHANNEL_01);
        sound.PlaySE(AUDIO_LIST.SE_GOOO, SE_PLAY_MODE.CHANNEL_01);
        sound.PlaySE(AUDIO_LIST.SE_GOOO, SE_PLAY_MODE.CHANNEL_02);
        Assert.Equal(new[] { "SE_READY", "SE_GOOO" }, play.Sounds);
        // After 0.6 s channel 1's clip has ended, so SE_GOOO now plays there and the count reaches
        // three.
        play.Seconds(0.6f);
        sound.PlaySE(AUDIO_LIST.SE_GOOO, SE_PLAY_MODE.CHANNEL_01);
        Assert.Equal(3, play.Sounds.Count);

        // One-shots overlap and remove themselves after their clip's length.
        sound.PlaySE(AUDIO_LIST.SE_SELECT);
        sound.PlaySE(AUDIO_LIST.SE_SELECT);
        Assert.Equal(5, play.Sounds.Count);
        Assert.Equal(2, OneShots());
        play.Seconds(0.4f);
        Assert.Equal(2, OneShots());
        play.Seconds(0.2f);
        Assert.Equal(0, OneShots());

        // A missing clip plays nothing.
        var go = new GameObject("nothing");
        go.AddComponent<AudioSource>();
        // A null clip adds no sound and logs no error.
        go.AddComponent<AudioCoroutine>().PlayAudio(null);
        Assert.Equal(5, play.Sounds.Count);
        Assert.Empty(Engine.Errors);
    }

    /// <summary>
    /// Counts the live scene objects named SE Coroutine, which are the one-shot players.
    /// </summary>
    static int OneShots()
    {
        return Engine.SceneObjects().Count(o => o.name == "SE Coroutine");
    }

    [Fact]
    public void PadTriggerRepeatStickAndFade()
    {
        var play = new Play("TitleScene");
        play.Frames(2);
        var triggers = new List<int>();
        var repeats = new List<int>();
        // Holding Button0 for sixty frames reads as PadButton.A, and the trigger fires only on the
        // first frame.
        Input.SetButton("Button0", true);
        for (int i = 0; i < 60; i++)
        {
            play.Frames(1);
            if (CPadManeger.GetTrigger(PadButton.A)) triggers.Add(i);
            if (CPadManeger.GetRepeat(PadButton.A)) repeats.Add(i);
        }
        Input.SetButton("Button0", false);
        Assert.Equal(new[] { 0 }, triggers);
        // Repeat on the first frame, after 0.5 s, then every 0.1 s.
        Assert.Equal(0, repeats[0]);
        // At 60 frames per second, 0.5 s is about frame 30 and 0.1 s is 6 frames; the ranges allow
        // one frame of slack.
        Assert.InRange(repeats[1], 30, 32);
        for (int i = 2; i < repeats.Count; i++) Assert.InRange(repeats[i] - repeats[i - 1], 6, 7);

        // The stick's dead zone is on the radius; the d-pad's Y is negated to share the stick's sign.
        Input.SetAxis("LSX", 0.1f);
        Assert.Equal(Vector2.zero, CPadManeger.GetAxisRaw(CPadManeger.Axis.LeftStick));
        Input.SetAxis("LSX", 0.2f);
        Assert.NotEqual(Vector2.zero, CPadManeger.GetAxisRaw(CPadManeger.Axis.LeftStick));
        Input.SetAxis("LSX", 0f);
        Input.SetAxis("DPadY", 1f);
        // One frame after DPadY is set to 1, it reads as UP.
        play.Frames(1);
        Assert.True(CPadManeger.GetPress(PadButton.UP));
        Input.SetAxis("DPadY", 0f);

        // No input while the screen fades.
        CSceneChange.Instance.ChangeScene(SCENE_LIST.SCENE_TITLE, 0.5f);
        Input.SetButton("Button0", true);
        play.Frames(2);
        Assert.False(CPadManeger.GetPress(PadButton.A));
    }
}
