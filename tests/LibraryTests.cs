// The fade API, the stage data files and the state machine library with the
// public helpers. Where a library part leaves the class to its caller (CBaseScene, IState), the
// small classes below do the caller's part.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class LibraryTests
{
    // ---- the fade API ----

    class CToTitle : CBaseScene
    {
        public override string GetNextScene() { return "TitleScene"; }
    }

    [Fact]
    public void ChangeSceneSoonFadesOutLoadsTheNamedSceneAndFadesIn()
    {
        var play = new Play();
        CBaseScene scene = null;
        Engine.Build(() => scene = Kit.Obj("Scene").Add<CToTitle>());
        play.Frames(1);

        CSceneChanger.ChangeSceneSoon(scene);
        Assert.True(CSceneChanger.isFade);
        play.Seconds(0.4f);
        Assert.Empty(play.Scenes);
        play.Until(() => play.Scenes.Count > 0, 0.2f);
        Assert.Equal(new[] { "TitleScene" }, play.Scenes);
        // The fade camera outlived the load and now fades in.
        Assert.True(CSceneChanger.isFade);
        play.Until(() => !CSceneChanger.isFade, 0.6f);
        Assert.Empty(Engine.Errors);
    }

    // ---- the stage data files ----

    [Fact]
    public void StageDataWriterWritesWhatReaderReadsBack()
    {
        var data = new StageData
        {
            ClearNum = 2,
            Player = new PositionData(4, 6),
            Flows = new List<FlowTipData> { new FlowTipData(new PositionData(0, 3), EDirect.Right, 5f, 1.5f) },
            FlowObject = new List<FlowObjectData> { new FlowObjectData(new PositionData(2, 3), 0.5f) },
        };
        // Writer writes under Application.dataPath (Unity's Assets folder); Reader loads
        // Resources/<folder>/XML/<name>.
        string file = Application.dataPath + "/Resources/Stage/XML/RoundTrip.xml";
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        try
        {
            new CStageDataIO().Writer("/Resources/Stage/XML/RoundTrip.xml", data);
            StageData back = CStageDataIO.Reader("/Stage/RoundTrip.xml");

            Assert.Equal(2, back.ClearNum);
            Assert.Equal((4, 6), (back.Player.x, back.Player.z));
            FlowTipData flow = Assert.Single(back.Flows);
            Assert.Equal((0, 3, EDirect.Right, 5f, 1.5f), (flow.mass.x, flow.mass.z, flow.direct, flow.power, flow.speed));
            FlowObjectData obj = Assert.Single(back.FlowObject);
            Assert.Equal((2, 3, 0.5f), (obj.mass.x, obj.mass.z, obj.weight));
        }
        finally { File.Delete(file); }
    }

    // Loads CSV text the way CStage loads a stage: from Resources/Stage/CSV/<name>.
    static byte[,] LoadCsv(CTextLoad csv, string text)
    {
        string file = Application.dataPath + "/Resources/Stage/CSV/Test.csv";
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        File.WriteAllText(file, text);
        try { return csv.LoadCSV("/Stage/Test.csv"); }
        finally { File.Delete(file); }
    }

    [Fact]
    public void StageCsvLoadsIntoRowsAndColumnsAndConvertsBackToItsLines()
    {
        // Blank lines are dropped; values are the block ids CStage indexes its prefabs with.
        var csv = new CTextLoad();
        byte[,] mass = LoadCsv(csv, "0,1,2\r\n\r\n3,4,12\r\n");

        Assert.Equal((2, 3), (csv.m_height, csv.m_width));
        Assert.Equal(12, mass[1, 2]);
        Assert.Equal(new[] { "0,1,2", "3,4,12" }, CByteConverter.ToString(CByteConverter.ToJagg(mass), ","));
    }

    [Fact]
    public void CsvWidthComesFromTheFirstRow()
    {
        Assert.Equal(new byte[,] { { 0, 1 }, { 2, 3 } }, LoadCsv(new CTextLoad(), "0,1\n2,3,4\n"));

        // A row shorter than the first has no value for the last column.
        Assert.Throws<IndexOutOfRangeException>(() => LoadCsv(new CTextLoad(), "0,1,2\n3,4\n"));
    }

    // ---- the state machine library ----

    class CLog<T> : IState<T>
    {
        readonly List<string> m_log;
        readonly string m_name;
        public IState<T> m_next;   // handed back by the next OnStay

        public CLog(List<string> log, string name) { m_log = log; m_name = name; }
        public override void OnEnter(T my, IState<T> old)
        {
            base.OnEnter(my, old);
            m_log.Add(m_name + " enter" + (old == null ? "" : " from " + old) + (my == null ? " (no object)" : ""));
        }
        public override IState<T> OnStay(T my)
        {
            m_log.Add(m_name + " stay");
            IState<T> next = m_next;
            m_next = null;
            return next;
        }
        public override void OnExit(T my) { m_log.Add(m_name + " exit"); }
        public override string ToString() { return m_name; }
    }

    class CWalker : CHasStateMachine<CWalker>
    {
        public CStateMachine<CWalker> Machine { get { return m_stateMachines[0]; } }
        public void Run(IState<CWalker> first) { m_stateMachines = new[] { new CStateMachine<CWalker>(first) }; }
    }

    [Fact]
    public void CHasStateMachineRunsItsStatesInTheFrameLoop()
    {
        var play = new Play();
        var log = new List<string>();
        var idle = new CLog<CWalker>(log, "idle");
        var walk = new CLog<CWalker>(log, "walk");
        var run = new CLog<CWalker>(log, "run");
        CWalker walker = null;
        Engine.Build(() => walker = Kit.Obj("Walker").Add<CWalker>());
        walker.Run(idle);

        play.Frames(2);
        Assert.Equal(new[] { "idle enter", "idle stay", "idle stay" }, log);
        play.Seconds(1);
        Assert.Equal(1f, idle.ElapsedTime, 1);

        // A reservation is applied before OnStay: the reserved state stays in the same frame.
        log.Clear();
        walker.Machine.SetNextState(walk);
        play.Frames(1);
        Assert.Equal(new[] { "idle exit", "walk enter from idle", "walk stay" }, log);

        // A state OnStay returns is entered at once and first stays on the next frame.
        log.Clear();
        walk.m_next = run;
        play.Frames(2);
        Assert.Equal(new[] { "walk stay", "walk exit", "run enter from walk", "run stay" }, log);
        Assert.True(walker.Machine.IsNowState(run));
        Assert.Equal("run", walker.Machine.GetNowStateName());
        Assert.Empty(Engine.Errors);
    }

    class CBody { }
    class CLegs : CBody { }

    [Fact]
    public void HoldersRunAStateOfASubclassOnTheBaseClassMachine()
    {
        var log = new List<string>();
        var machine = new CStateMachine<CBody>(new CLog<CBody>(log, "stand"));
        var step = new CLog<CLegs>(log, "step");
        var hop = new CLog<CLegs>(log, "hop");
        var legs = new CLegs();
        machine.Update(legs);

        machine.SetNextState<CLegs>(step);
        step.m_next = hop;
        machine.Update(legs);
        // The wrapped state gets the object as its subclass; the next one it returns is wrapped
        // again and entered with the sub-state before it.
        Assert.Equal(new[] { "stand enter", "stand stay", "stand exit", "step enter", "step stay", "step exit", "hop enter from step" }, log);
        Assert.True(machine.IsNowState<CLegs>(hop));
        Assert.False(machine.IsNowState<CLegs>(step));
        Assert.Equal("{ hop }", machine.GetNowStateName());

        // An object that is not the subclass reaches the wrapped state as null.
        machine.SetNextState<CLegs>(step);
        machine.Update(new CBody());
        Assert.Contains("step enter from hop (no object)", log);
    }

    class CPlaying : IStateHasStateMachine<CBody, CPlaying>
    {
        public CPlaying(IState<CPlaying> sub) { m_stateMachines = new[] { new CStateMachine<CPlaying>(sub) }; }
        public override string ToString() { return "playing"; }
    }

    [Fact]
    public void SubMachinesRunOnlyWhileTheirStateIsCurrent()
    {
        var log = new List<string>();
        var aim = new CLog<CPlaying>(log, "aim");
        var playing = new CPlaying(aim);
        var pause = new CLog<CBody>(log, "pause");
        var machine = new CStateMachine<CBody>(playing);
        var body = new CBody();

        machine.Update(body);
        machine.Update(body);
        Assert.Equal(new[] { "aim enter", "aim stay", "aim stay" }, log);

        // Leaving exits the sub-state; while paused the sub-machine does not run, and coming back
        // resumes it without entering it again.
        log.Clear();
        machine.SetNextState(pause);
        machine.Update(body);
        machine.SetNextState(playing);
        machine.Update(body);
        Assert.Equal(new[] { "aim exit", "pause enter from playing", "pause stay", "pause exit", "aim stay" }, log);
    }

    // ---- the public helpers ----

    class CBoard : ISingletonMonoBehaviour<CBoard> { }

    [Fact]
    public void HelpersCloneNameAndPlaceObjects()
    {
        new Play();
        GameObject module = Engine.Prefab("Block");
        GameObject parent = Kit.Obj("Parent", null, 10, 0, 0);

        GameObject child = CGameObject.AddChaild(parent, module, new Vector3(1, 2, 3));
        Assert.Equal(("Block", parent.transform, new Vector3(1, 2, 3)), (child.name, child.transform.parent, child.transform.position));
        // Without a parent the clone still goes to the position given.
        Assert.Equal(new Vector3(1, 2, 3), CGameObject.AddChaild(null, module, new Vector3(1, 2, 3)).transform.position);
        Assert.Equal(parent.transform, CGameObject.AddEmptyChaild(parent, "Empty").transform.parent);

        Assert.Equal(new Vector2(1, 3), new Vector3(1, 2, 3).XZ());
        Assert.Equal(("007", "-005", "1234"), (CString.ToIntDegit(7, 3), CString.ToIntDegit(-5, 3), CString.ToIntDegit(1234, 2)));
    }

    [Fact]
    public void SingletonKeepsTheFirstInstanceUntilItIsGone()
    {
        var play = new Play();
        CBoard first = null, second = null;
        Engine.Build(() =>
        {
            first = Kit.Obj("First").Add<CBoard>();
            second = Kit.Obj("Second").Add<CBoard>();
        });
        play.Frames(1);
        // The second one's component is removed; its object stays.
        Assert.Same(first, CBoard.Instance);
        Assert.True(second == null);
        Assert.NotNull(GameObject.Find("Second"));

        // A destroyed instance reads as none, and the next one made takes its place.
        UnityEngine.Object.Destroy(first.gameObject);
        play.Frames(1);
        Assert.True(CBoard.Instance == null);
        CBoard third = null;
        Engine.Build(() => third = Kit.Obj("Third").Add<CBoard>());
        Assert.Same(third, CBoard.Instance);
    }
}
