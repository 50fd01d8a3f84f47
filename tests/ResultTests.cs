// The result screen through ResultScene as the host sets it up, then CCursol's next-stage cases.
using System.Linq;
using UnityEngine;
using Xunit;

public class ResultTests
{
    // What a clear leaves: the stage played, and the scene change on ResultScene. The result's scripts
    // read no score from CSceneChange, CGameManager or GameScore.
    static Play Result(int group, int stage)
    {
        CStageManager.Instance();
        CStageManager.SetStage(group, stage);
        var play = new Play("ResultScene");
        Engine.Set(CSceneChange.Instance, "now", SCENE_LIST.SCENE_RESULT);
        return play;
    }

    [Fact]
    public void TheClearAnimationRunsAndNextStartsTheGroupsNextStage()
    {
        var play = Result(1, 0);
        play.Frames(1);
        Assert.Equal("BGM_RESULT", play.Sounds[0]);
        Transform mark = GameObject.Find("UI/Clear").transform;
        play.Until(() => GameObject.Find("BackEnergyR") == null && GameObject.Find("Baiyouki") == null);
        // The mark moves in from the capsules' end, turning the short 30 degrees back to 0.
        play.Frames(30);
        Assert.InRange(mark.position.y, 1.9f, 2.1f);
        Assert.InRange(mark.rotation.eulerAngles.z, 340f, 350f);
        play.Until(() => mark.position == new Vector3(0, 3, 0));
        Assert.Null(GameObject.Find("EnergyL"));

        play.Press("da");
        Assert.Equal(new[] { "SE_SELECT", "SE_SELECT" }, play.Sounds.Skip(1));
        Assert.True(GameObject.Find("Cursol/Next").activeSelf);
        Assert.Empty(Engine.Errors);
        play.Press('j');
        play.WaitScene("GameScene");
        Assert.Equal("/Stage/Stage1_2", CStageManager.GetStageName());
    }

    [Fact]
    public void TheBarsShrinkOverTheirDownFrFrames()
    {
        var play = Result(1, 0);
        Transform left = GameObject.Find("EnergyL").transform, right = GameObject.Find("EnergyR").transform;
        Engine.Set(left.GetComponent<CEnergyL>(), "DownFr", 30);
        Engine.Set(right.GetComponent<CEnergyR>(), "DownFr", 30);
        play.Frames(15);
        Assert.Equal(0.5f, left.localScale.y, 3);
        Assert.Equal(0.5f, right.localScale.y, 3);
        play.Frames(15);
        Assert.Null(GameObject.Find("EnergyL"));
        Assert.Null(GameObject.Find("EnergyR"));

        // The capsules drain over DownFr 90 frames: 1.5 seconds.
        var capsule = GameObject.Find("BackEnergyL").GetComponent<CBackEnergy>();
        play.Frames(45);
        Assert.False(capsule.isChargeFlag);
        play.Frames(46);
        Assert.True(capsule.isChargeFlag);
    }

    [Theory]
    [InlineData(1, 0, '\n', "TitleScene", 1, 0)]    // Start is CResultButton's: the title, the stage kept
    [InlineData(1, 5, 'j', "StageSelect", 2, 0)]    // stage 0 of the next group: the stage select opens it
    [InlineData(5, 5, 'j', "StageSelect", 5, 5)]    // End
    [InlineData(0, 1, 'j', "StageSelect", 0, 1)]    // TutorialEnd
    public void NextAfterTheLastStagesGoesToTheStageSelect(int group, int stage, char key, string scene, int nextGroup, int nextStage)
    {
        var play = Result(group, stage);
        play.Frames(2);
        play.Press(key);
        play.WaitScene(scene);
        Assert.Equal(nextGroup, CStageManager.GetStageParent());
        Assert.Equal(nextStage, CStageManager.GetStageNo());
        if (scene == "StageSelect")
        {
            var select = Object.FindObjectOfType<CStageSelectScene>();
            Assert.Equal(nextGroup, Play.Field<int>(select, "m_parentIndex"));
            Assert.Equal(nextGroup != 0 ? "ChilledStageSelect" : "ParentStageSelect", Play.Field<object>(select, "m_state").ToString());
        }
        Assert.Empty(Engine.Errors);
    }
}
