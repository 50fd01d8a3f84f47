// Issue 4's result screen through ResultScene as the host sets it up, then CCursol's next-stage cases.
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
        Assert.NotEqual(new Vector3(0, 3, 0), mark.position);
        play.Frames(1);
        Assert.Equal(new Vector3(0, 3, 0), mark.position);
        Assert.Null(GameObject.Find("EnergyL"));

        play.Press("da");
        Assert.Equal(new[] { "SE_SELECT", "SE_SELECT" }, play.Sounds.Skip(1));
        Assert.True(GameObject.Find("Cursol/Next").activeSelf);
        Assert.Empty(Engine.Errors);
        play.Press('j');
        play.WaitScene("GameScene");
        Assert.Equal("/Stage/Stage1_2", CStageManager.GetStageName());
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
