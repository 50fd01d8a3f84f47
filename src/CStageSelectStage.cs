/*
 * Preview stage for the select screen. Start builds the block grid from the current stage name and
 * then builds the lines, and SelectStage swaps the blocks to another stage's CSV.
 */
using UnityEngine;

// ステージセレクトのプレビュー用ステージ
public class CStageSelectStage : MonoBehaviour
{
	[Header("ステージカメラプレファブ")]
	[SerializeField]
	private Camera m_camera = new Camera();
	[Header("ステージブロックスデータ")]
	[SerializeField]
	private CStageSelectBlocks blocks = new CStageSelectBlocks();
	[Header("ステージラインズデータ")]
	[SerializeField]
	private CStageSelectLines lines = new CStageSelectLines();

	/// <summary>
	/// The scene turns this camera on only during child selection, so the preview shows only then.
	/// </summary>
	public void SetCameraActive(bool active) { m_camera.gameObject.SetActive(active); }

	// ステージの切り替え
	public void SelectStage(string stageName)
	{
		blocks.ChangeStage(stageName+".csv");
	}
	// ステージの生成
	void Start()
	{
		CStageManager.Instance();
		// Blocks are built first, and this instance and lines are passed so ChangeStage can later
		// refresh them.
		blocks.CreateStage(CStageManager.GetStageName(), this, lines);
		lines.Create(blocks,this);
	}

	void Update()
	{
	}
}//end CStageSelectStage
