// The author's test scripts and the scripts no screen's code names, in the
// game scene where their code looks up its objects (host/Extras.cs), else on objects of their own.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ScriptTests
{
    // A key as the host presses it: held six frames, then released six.
    static void Press(Play play, ConsoleKey key)
    {
        Hold(key, true);
        play.Frames(6);
        Hold(key, false);
        play.Frames(6);
    }
    static void Hold(ConsoleKey key, bool down) { Keys.Apply(new ConsoleKeyInfo('\0', key, false, false, false), down); }

    static string Shown(Transform pad)
    {
        return string.Join(" ", pad.Cast<Transform>().Select(t => t.name).OrderBy(n => n, StringComparer.Ordinal));
    }

    [Fact]
    public void NeonCreateAndFlowCheckerFollowTheGameStage()
    {
        var play = new Play();
        CStageManager.Instance();
        CStageManager.SetStage(1, 0);
        Engine.LoadScene("GameScene");
        play.Frames(2);

        // NeonCreate lights an edge when a cell beside it is active (row j counts from the far side).
        CStage stage = GameObject.Find("Stage").GetComponent<CStage>();
        stage.ChangeInstance((int)EBlockIdentity.ActiveWall, 1, 5);   // beside row 0, which stays open
        play.Frames(1);
        NeonCreate neon = GameObject.Find("NeonCreate").GetComponent<NeonCreate>();
        GameObject[,] yoko = Play.Field<GameObject[,]>(neon, "NeonYoko"), tate = Play.Field<GameObject[,]>(neon, "NeonTate");
        Func<int, int, bool> active = (j, i) => j >= 0 && j < 18 && i >= 0 && i < 32 && stage.GetMassActive(new CMass(17 - j, i));
        Func<GameObject, bool> lit = g => g.GetComponent<Renderer>().material.GetColor("_EmissionColor") == new Color(2, 0, 4);
        for (int j = 0; j < 19; j++)
            for (int i = 0; i < 33; i++)
            {
                if (i < 32) Assert.Equal(active(j - 1, i) || active(j, i), lit(yoko[j, i]));
                if (j < 18) Assert.Equal(active(j, i - 1) || active(j, i), lit(tate[j, i]));
            }

        // CFlowChecker rides 1 above and 0.5 ahead of the first flow tip.
        Vector3 tip = GameObject.Find("Stage/Flows/FlowTip").transform.position;
        Assert.True((GameObject.Find("FlowChecker").transform.position - tip - new Vector3(0, 1, 0.5f)).magnitude < 0.2f);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AudioCorutinePlaysOnTheFrameItIsAddedThenRemovesItsObject()
    {
        var play = new Play();
        var go = new GameObject("SE");
        go.AddComponent<AudioSource>();
        go.AddComponent<AudioCorutine>().PlayAudio((AudioClip)Resources.Load(AUDIO_LISTExt.GetFilePass(AUDIO_LIST.SE_READY)));
        Assert.Equal(new[] { "SE_READY" }, play.Sounds);
        play.Seconds(1);
        Assert.True(go == null);
    }

    [Fact]
    public void FlowCheckerWaitsWhileNoFlowTipIsLeft()
    {
        var play = new Play();
        GameObject flows = null, checker = null;
        Engine.Build(() =>
        {
            flows = Kit.Obj("Flows", Kit.Obj("Stage"));
            checker = Kit.Obj("FlowChecker");
            checker.Add<CFlowChecker>();
        });
        play.Frames(3);
        Assert.Empty(Engine.Errors);
        Kit.Obj("FlowTip", flows, 4, 0, -2);
        play.Frames(2);
        Assert.True(checker.transform.position == new Vector3(4, 1, -1.5f));
    }

    [Fact]
    public void ControllerTestKeysDriveTheOnScreenController()
    {
        var play = new Play();
        GameObject image = Engine.Prefab("Image");
        GameObject[] states = { image, image, image, image };
        GameObject pad = Engine.Prefab("Controller");
        pad.Add<CControoller>("m_crossCursor", new[] { image, image, image, image, image }, "m_A", states, "m_B", states, "m_X", states, "m_Y", states);
        Engine.Build(() => Kit.Obj("ControllerTest").Add<CControllerTest>("m_controller", pad.GetComponent<CControoller>()));
        play.Frames(1);
        Transform shown = GameObject.Find("ControllerTest/Controller(Clone)").transform;
        const string neutral = "A-Neutral B-Neutral Cross-N X-Neutral Y-Neutral";
        Assert.Equal(neutral, Shown(shown));

        // F1-F8 tap for 20 frames.
        Press(play, ConsoleKey.F1);
        Assert.Equal("A-1Push B-Neutral Cross-N X-Neutral Y-Neutral", Shown(shown));
        Press(play, ConsoleKey.F5);
        Assert.Equal("A-Neutral B-Neutral Cross-T X-Neutral Y-Neutral", Shown(shown));
        play.Frames(10);
        Assert.Equal(neutral, Shown(shown));

        // F9 and F10 hold A and left until F11.
        Press(play, ConsoleKey.F9);
        Press(play, ConsoleKey.F10);
        play.Seconds(1);
        Assert.Equal("A-PushNow B-Neutral Cross-L X-Neutral Y-Neutral", Shown(shown));
        Press(play, ConsoleKey.F11);
        Assert.Equal(neutral, Shown(shown));

        // F12 shows rapid presses on A for 60 frames.
        Press(play, ConsoleKey.F12);
        play.Frames(40);
        Assert.StartsWith("A-Renda ", Shown(shown));
        play.Frames(10);
        Assert.Equal(neutral, Shown(shown));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AuthorsTestScriptsAnswerTheirKeys()
    {
        var play = new Play();
        GameObject lamp = null, spin = null, bomb = null;
        Engine.Build(() =>
        {
            lamp = Kit.Obj("Lamp");
            lamp.Add<MeshRenderer>().material.SetColor("_EmissionColor", new Color(2, 0, 4));
            lamp.Add<test>();
            spin = Kit.Obj("Spin");
            spin.Add<movetest>("spinAngle", 90f);
            bomb = Kit.Obj("Bomb", null, 3, 0, 0);
            bomb.Add<CFlowObjectBombtest>();
            for (int i = 0; i < 5; i++) Kit.Obj("Particle", bomb);
        });
        Material emission = lamp.GetComponent<Renderer>().material;

        // test: the emission goes black while A is held; the left arrow picks the colour it comes
        // back with.
        Hold(ConsoleKey.J, true);
        play.Frames(3);
        Assert.Equal(Color.black, emission.GetColor("_EmissionColor"));
        Hold(ConsoleKey.J, false);
        play.Frames(3);
        Assert.Equal(new Color(2, 0, 4), emission.GetColor("_EmissionColor"));
        Press(play, ConsoleKey.LeftArrow);
        Assert.Equal(new Color(5, 3, 3), emission.GetColor("_EmissionColor"));

        // movetest turns 90 degrees a second about z.
        Assert.Equal(Time.time * 90f, spin.transform.eulerAngles.z, 0);

        // CFlowObjectBombtest: while Start is held the five particles fly out evenly, then gather.
        Hold(ConsoleKey.Enter, true);
        play.Frames(4);
        Vector3[] spread = bomb.transform.Cast<Transform>().Select(t => t.position - bomb.transform.position).ToArray();
        Assert.All(spread, v => Assert.Equal(spread[0].magnitude, v.magnitude, 3));
        Assert.True(spread[0].magnitude >= 2f);
        Assert.True(spread.Aggregate((a, b) => a + b).magnitude < 0.001f);
        Hold(ConsoleKey.Enter, false);
        play.Frames(3);
        Assert.All(bomb.transform.Cast<Transform>(), t => Assert.True(t.position == bomb.transform.position));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TutorialMenuCursorWrapsAndLoadsItsEntry()
    {
        // No screen uses it: CGameManager drives the pause menu through CMenuCursol.
        var play = new Play();
        GameObject cursor = null;
        Engine.Build(() => cursor = Kit.Obj("Cursor").Add<CTutorialMenuCursol>().gameObject);
        play.Frames(1);
        Vector3 first = cursor.transform.position;

        // Up from the first entry wraps to the last one, the title.
        play.Press('w');
        Assert.True(cursor.transform.position == first + new Vector3(1.9f, 0, 1.6f));
        play.Press('j');
        play.WaitScene("TitleScene");
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void UnplacedDisplayScriptsRunOnTheirOwnObjects()
    {
        var play = new Play();
        Texture2D t0 = new Texture2D { name = "t0" }, t1 = new Texture2D { name = "t1" };
        var movie = new MovieTexture();
        GameObject text = null, anim = null, once = null, blink = null, screen = null;
        Engine.Build(() =>
        {
            // CNeonText: one segment per child, in child order.
            text = Kit.Obj("NeonText");
            text.Add<CNeonText>("m01_On", true, "mcol", new Color(1, 0, 0), "memi", 2f);
            for (int i = 0; i < 13; i++) Kit.Obj("Segment", text).Add<MeshRenderer>().gameObject.Add<CNeon>();

            anim = Kit.Obj("Anim").Add<GUITexture>().gameObject;
            anim.Add<CTextureAnimetion>("m_texture", new List<Texture2D> { t0, t1 }, "time", new List<int> { 1, 1 });
            once = Kit.Obj("Once").Add<GUITexture>().gameObject;
            once.Add<CTextureAnimetion>("m_texture", new List<Texture2D> { t0, t1 }, "time", new List<int> { 1, 1 }, "isLoop", false);
            blink = Kit.Obj("Blink").Add<GUITexture>().gameObject;
            blink.Add<CInputCursor>("m_time", 4, "m_color", Color.white);

            screen = Kit.Obj("Screen");
            screen.Add<MeshRenderer>().material.mainTexture = movie;
            screen.Add<CAwakeMovieTexture>("m_isLoop", false);
            // The empty scripts.
            screen.Add<CDenryokuMask>();
            screen.Add<CGaugeBack>();
            screen.Add<CResultGauge>();
            screen.Add<ResultGauge>();
        });

        var seen = new List<string>();
        var onceSeen = new List<string>();
        var alpha = new List<float>();
        for (int i = 0; i < 13; i++)
        {
            play.Frames(1);
            Texture t = anim.GetComponent<GUITexture>().texture;
            if (t != null && (seen.Count == 0 || seen[seen.Count - 1] != t.name)) seen.Add(t.name);
            t = once.GetComponent<GUITexture>().texture;
            if (t != null && (onceSeen.Count == 0 || onceSeen[onceSeen.Count - 1] != t.name)) onceSeen.Add(t.name);
            alpha.Add(blink.GetComponent<GUITexture>().color.a);
        }

        Transform[] segments = text.transform.Cast<Transform>().ToArray();
        Assert.Equal(new Color(1, 0, 0) * 2f, segments[0].GetComponent<Renderer>().material.GetColor("_EmissionColor"));
        Assert.Equal(Color.black, segments[1].GetComponent<Renderer>().material.GetColor("_EmissionColor"));
        text.GetComponent<CNeonText>().Setchar('1');
        play.Frames(1);
        Assert.Equal(Color.black, segments[0].GetComponent<Renderer>().material.GetColor("_EmissionColor"));

        // CTextureAnimetion plays its list in order, looping or stopping on the last one.
        Assert.Equal(new[] { "t0", "t1", "t0", "t1", "t0", "t1" }, seen.Take(6));
        Assert.Equal(new[] { "t0", "t1" }, onceSeen);
        // CInputCursor blinks: alpha eases 0 to 1 over m_time frames and back.
        Assert.Equal(new[] { 0f, 0.5f, 1f, 0.5f, 0f }, new[] { alpha[0], alpha[2], alpha[4], alpha[6], alpha[8] });
        // CAwakeMovieTexture starts its movie by itself.
        Assert.True(movie.isPlaying);
        Assert.False(movie.loop);
        screen.GetComponent<CAwakeMovieTexture>().Stop();
        Assert.False(movie.isPlaying);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void UnplacedMotionScriptsRunOnTheirOwnObjects()
    {
        var play = new Play();
        GameObject board = null, cursor = null, cam = null;
        Engine.Build(() =>
        {
            cam = Kit.Obj("Camera", null, 0, 5, -10);
            cam.Add<Camera>();
            board = Kit.Obj("Board");
            board.Add<CBillBoard>();
            cursor = Kit.Obj("Cursor");
            cursor.Add<CCursoAnimetion>("a", Vector3.zero, "b", new Vector3(2, 0, 0), "m_maxtime", 4);
        });

        // CCursoAnimetion runs from b to a over m_maxtime frames, then back.
        var x = new List<float>();
        for (int i = 0; i < 10; i++) { play.Frames(1); x.Add(cursor.transform.localPosition.x); }
        Assert.Equal(new[] { 2f, 1f, 0f, 0f, 2f }, new[] { x[0], x[2], x[4], x[5], x[9] });

        // CBillBoard turns to the rendering camera (nothing renders here: the test plays one
        // render), level unless told to follow its height, or its back when reversed.
        Camera.current = cam.GetComponent<Camera>();
        Action render = () => typeof(CBillBoard).GetMethod("OnWillRenderObject", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(board.GetComponent<CBillBoard>(), null);
        render();
        Assert.True(board.transform.forward == new Vector3(0, 0, -1));
        board.GetComponent<CBillBoard>().m_isRevers = true;
        render();
        Assert.True(board.transform.forward == new Vector3(0, 0, 1));
        board.GetComponent<CBillBoard>().m_isYLock = false;
        render();
        Assert.True(board.transform.forward.y < 0);
        Assert.Empty(Engine.Errors);
    }
}
