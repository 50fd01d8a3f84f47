/*
 * Holds a static table of stage resource paths in six parent groups, where group 0 is the
 * tutorial, plus a current cursor of parent and index. Instance fills the table once and must run
 * before any lookup. SetStage places the cursor. NextGame advances it and returns the next path,
 * or TutorialEnd or End once its sequence runs out.
 */
using UnityEngine;
using System.Collections.Generic;

public class CStageManager {

	const int STAGE_PARENTMAX = 6;
	private static bool isInstance = false;
	private static bool m_isTutorial = false;

	[SerializeField]
	[Header("ステージ名")]
	static List<string>[] m_stage = new List<string>[STAGE_PARENTMAX];
	static int m_nowIndex = 0;
	static int m_parent = 0;


	public CStageManager () {
		
	}

	public static void Instance(){
		// Repeat calls return early, so the lists are never filled twice.
		if (isInstance) {
			return;
		}
		for (int i = 0; i < STAGE_PARENTMAX; i++) {
			m_stage[i] = new List<string> ();
		}
		//ParentNo.0
		m_stage[0].Add ("/Stage/TStage01");
		m_stage[0].Add ("/Stage/TStage02");
		//ParentNo.1
		m_stage[1].Add ("/Stage/Stage1_1");
		m_stage[1].Add ("/Stage/Stage1_2");
		m_stage[1].Add ("/Stage/Stage1_3");
		m_stage[1].Add ("/Stage/Stage1_4");
		m_stage[1].Add ("/Stage/Stage1_5");
		m_stage[1].Add ("/Stage/Stage1_6");
		//ParentNo.2
		m_stage[2].Add ("/Stage/Stage2_1");
		m_stage[2].Add ("/Stage/Stage2_2");
		m_stage[2].Add ("/Stage/Stage2_3");
		m_stage[2].Add ("/Stage/Stage2_4");
		m_stage[2].Add ("/Stage/Stage2_5");
		m_stage[2].Add ("/Stage/Stage2_6");
		m_stage[2].Add ("/Stage/Stage2_7");
		//ParentNo.3
		m_stage[3].Add ("/Stage/Stage3_1");
		m_stage[3].Add ("/Stage/Stage3_2");
		m_stage[3].Add ("/Stage/Stage3_3");
		m_stage[3].Add ("/Stage/Stage3_4");
		m_stage[3].Add ("/Stage/Stage3_5");
		m_stage[3].Add ("/Stage/Stage3_6");
		//ParentNo.4
		m_stage[4].Add ("/Stage/Stage4_1");
		m_stage[4].Add ("/Stage/Stage4_2");
		m_stage[4].Add ("/Stage/Stage4_3");
		m_stage[4].Add ("/Stage/Stage4_4");
		m_stage[4].Add ("/Stage/Stage4_5");
		m_stage[4].Add ("/Stage/Stage4_6");
		//ParentNo.5
		m_stage[5].Add ("/Stage/Stage5_1");
		m_stage[5].Add ("/Stage/Stage5_2");
		m_stage[5].Add ("/Stage/Stage5_3");
		m_stage[5].Add ("/Stage/Stage5_4");
		m_stage[5].Add ("/Stage/Stage5_5");
		m_stage[5].Add ("/Stage/Stage5_6");

		isInstance = true;
	}

	public static string GetStageName(){
		return m_stage [m_parent] [m_nowIndex];
	}
	public static string GetStageName(int par,int index){
		return m_stage [par] [index];
	}

	public static int GetMaxIndex(int par){
		return m_stage [par].Count;
	}

	public static int GetStageNo(){
		return m_nowIndex;
	}
	public static int GetStageParent(){
		return m_parent;
	}
	public static string NextGame() {


		if (m_isTutorial) {
			
			// Tutorial mode stays within group 0 and ends after its last entry instead of moving
			// on to group 1.
			if (NextTutorial ()) {
				return "TutorialEnd";
			} else {
				return GetStageName ();
			}

		} else {
			if (NextStage ()) {
				return "End";
			} else {
				return GetStageName ();
			}
		}
	}
	//次のステージにすすめる
	static bool NextStage(){
		// Advances within the group, then to index 0 of the next group; for example, Stage1_6
		// moves to Stage2_1. Only at Stage5_6 does it report the end, without moving.
		if (m_nowIndex < m_stage[m_parent].Count-1) {
			m_nowIndex++;
			return false;
		} else if ( m_parent < STAGE_PARENTMAX -1) {
			m_parent++;
			m_nowIndex = 0;
			return false;
		} else {
			return true;
		} 
	}
	//ステージを設定する
	public static void SetStage(int par, int index) {
		// Only parent 0 turns on tutorial mode. Indices are checked only when a name is read,
		// where List indexing throws if they are out of range.
		if (par == 0) {
			m_isTutorial = true;
			m_parent = par;
		} else {
			m_isTutorial = false;
			m_parent = par;
		}
		m_nowIndex = index;
	}

	//次のチュートリアル
	static bool NextTutorial(){
		// Returns true at the last tutorial entry and leaves the index unchanged.
		if (m_nowIndex < m_stage[m_parent].Count-1) {
			m_nowIndex++;
			return false;
		} else {
			return true;
		} 
	}
}
