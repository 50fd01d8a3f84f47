/*
 * Builds and refreshes the stage-select grid of edge lines: 18 rows by 33 columns of vertical
 * lines and 19 by 32 of horizontal ones. Create must run first; it stores the blocks and stage,
 * instantiates each line and sets its state. ChangeLine later repeats only the state pass. Each
 * line's state comes from m_blocks.GetLine for the two cells on either side of it.
 */
using UnityEngine;

public class CStageSelectLines : MonoBehaviour {
	[SerializeField]
	[Header("ラインプレファブ")]
	private CStageSelectLine m_line;
	//ブロックのスクリプト
	private CStageSelectBlocks m_blocks;
	//ステージのスクリプト
	private CStageSelectStage m_stage;
	//縦のライン一覧
	private CStageSelectLine[,] m_linesTate = new CStageSelectLine[18, 33];
	//横のライン一覧
	private CStageSelectLine[,]  m_linesYoko = new CStageSelectLine[19, 32];
	//Lineを更新する
	public void ChangeLine() {
		// One loop covers both arrays: y < 18 keeps the vertical lines to their 18 rows, and x <
		// 32 keeps the horizontal ones to their 32 columns.
		for (int y = 0; y < 19; y++) {
			for (int x = 0; x < 33; x++) {
				if (y < 18) {
					// A vertical line in the first column and a horizontal one in the first row pass the
					// same cell twice, because there is no earlier neighbour.
					if (x - 1 < 0) {
						m_linesTate[y, x].SetState(m_blocks.GetLine(new CMass(y, x), new CMass(y, x)));
					} else {
						m_linesTate[y, x].SetState(m_blocks.GetLine(new CMass(y, x - 1), new CMass(y, x)));
					}
				}
				if (x < 32) {
					if (y - 1 < 0) {
						m_linesYoko[y, x].SetState(m_blocks.GetLine(new CMass(y, x), new CMass(y, x)));
					} else {
						m_linesYoko[y, x].SetState(m_blocks.GetLine(new CMass(y - 1, x), new CMass(y, x)));
					}
				}
			}
		}
	}
	//作成する
	public void Create(CStageSelectBlocks blocks,CStageSelectStage stage) {
		m_stage = stage;
		m_blocks = blocks;
		for (int y = 0; y < 19; y++) {
			for (int x = 0; x < 33; x++) {
				if (y < 18) {
					// Lines sit on a doubled grid, vertical ones at an odd y and an even x and
					// horizontal ones the other way round. For y 2, x 5 this makes CVertex(10, 5)
					// and takes the state from cells (2, 4) and (2, 5).
					CreateLine(true, y * 2 + 1, x * 2);
					if (x - 1 < 0) {
						m_linesTate[y, x].SetState(m_blocks.GetLine(new CMass(y, x), new CMass(y, x)));
					} else {
						m_linesTate[y, x].SetState(m_blocks.GetLine(new CMass(y, x - 1), new CMass(y, x)));
					}
				}
				if (x < 32) {
					CreateLine(false, y * 2 , x * 2 +1);
					if (y - 1 < 0) {
						m_linesYoko[y, x].SetState(m_blocks.GetLine(new CMass(y, x), new CMass(y, x)));
					} else {
						m_linesYoko[y, x].SetState(m_blocks.GetLine(new CMass(y - 1, x), new CMass(y, x)));
					}
				}
			}
		}
	}
	//ラインを作る
	private void CreateLine(bool isTate,int y,int x) {
		if (isTate) {
			// Halving the doubled coordinates gives back the array index, as 5 / 2 and 10 / 2 give
			// [2, 5]; integer division drops the extra odd unit.
			m_linesTate[y / 2, x / 2] = Instantiate<CStageSelectLine>(m_line);
			m_linesTate[y / 2, x / 2].Create(new CVertex((short)x, (short)y), isTate, this);
			// m_stage must already be set, which Create does before calling this; every line goes
			// under the stage's child named Lines.
			m_linesTate[y / 2, x / 2].transform.parent = m_stage.transform.FindChild("Lines");
			m_linesTate[y / 2, x / 2].name = "TateLine" + y + "-" + x;
		} else {
			m_linesYoko[y / 2, x / 2] = Instantiate<CStageSelectLine>(m_line);
			m_linesYoko[y / 2, x / 2].Create(new CVertex((short)x, (short)y), isTate, this);
			m_linesYoko[y / 2, x / 2].transform.parent = m_stage.transform.FindChild("Lines");
			m_linesYoko[y / 2, x / 2].name = "YokoLine" + y + "-" + x;
		}
	}
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

	}
}
