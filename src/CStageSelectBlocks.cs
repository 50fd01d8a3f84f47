/*
 * Builds and classifies the stage preview grid of 18 rows by 32 columns. CreateStage loads block
 * ids from a CSV through CTextLoad and instantiates one prefab per cell, chosen by id from
 * m_blockList. ChangeStage reloads the file, rebuilds only the cells whose id changed, and then
 * refreshes the lines. GetLine labels the edge between two cells by combining their
 * player-collision, flow and removable flags.
 */
using UnityEngine;
using System.Collections.Generic;

public class CStageSelectBlocks : MonoBehaviour
{
	//定数
	public const ushort STAGE_WIDTH = 32;
	public const ushort STAGE_HEIGHT = 18;

	CStageSelectLines m_lines;
	CStageSelectStage m_stage;

	/// <summary>
	/// Indexed as [row, column], that is [m_z, m_x] of a CMass.
	/// </summary>
	private CStageSelectBlock[,] m_blocks = new CStageSelectBlock[STAGE_HEIGHT, STAGE_WIDTH];
	//CSVから読み込んだものを2次元配列に変換する
	CTextLoad csv = new CTextLoad();
	[Header("ブロックプレファブ群")]
	[SerializeField]
	private List<CStageSelectBlock> m_blockList = new List<CStageSelectBlock>(); //ブロックプレハブのリスト化

	//ブロックリストの番号を返してもらう
	public CStageSelectBlock GetBlockList(EBlockIdentity id)
	{
		// The numeric value of the id must be a valid index into m_blockList.
		return m_blockList[(int)id];
	}
	//ステージの作成
	public void CreateStage(string fileName, CStageSelectStage stage,CStageSelectLines lines)
	{
		m_lines = lines;
		m_stage = stage;
		byte[,] blockIds;
		blockIds = csv.LoadCSV(fileName);
		for(int y = 0; y < STAGE_HEIGHT; ++y)
		{
			for(int x = 0; x < STAGE_WIDTH; ++x)
			{
				// Assumes the loaded array is at least 18 by 32; each byte is cast straight to
				// EBlockIdentity.
				CreateBlock((EBlockIdentity)(blockIds[y, x]), y, x); //ブロックの作成
			}
		}
	}
	//ステージの切り替え
	public void ChangeStage(string fileName)
	{
		byte[,] blockIds;
		blockIds = csv.LoadCSV(fileName);
		for(int y = 0; y < STAGE_HEIGHT; ++y)
		{
			for(int x = 0; x < STAGE_WIDTH; ++x)
			{
				// Unchanged cells keep their existing instance.
				if (blockIds[y, x] != (int)m_blocks[y, x].GetID()) {
					CreateBlock((EBlockIdentity)(blockIds[y, x]), y, x); //ブロックの作成
				}
			}
		}
		m_lines.ChangeLine();
	}
	//ブロックの作成
	private void CreateBlock(EBlockIdentity no, int y, int x)
	{
		//削除…♡
		if (m_blocks[y, x] != null) {
			// Any existing block in the cell is destroyed before its replacement is created.
			Destroy(m_blocks[y, x].gameObject);
		}
		m_blocks[y, x] = (CStageSelectBlock)Instantiate(GetBlockList(no));
		m_blocks[y, x].Create(this, new CMass(y,x), no);
		// Overrides the parent set in Create, so blocks sit under the Blocks child of the preview
		// stage.
		m_blocks[y, x].transform.parent = m_stage.transform.FindChild("Blocks");
		m_blocks[y, x].name = "block" + y + "-" + x;
	}

	private void Start()
	{
	}
	//道判定取得関数
	private bool CheckRoad(CMass v1, CMass v2)
	{
		// プレイヤーとの当たり判定があるもの。
		return m_blocks[v1.m_z, v1.m_x].GetIsHitPlayer() ^ m_blocks[v2.m_z, v2.m_x].GetIsHitPlayer();
	}


	//超えない線　取得関数
	private bool CheckIkenaiLine(CMass v1, CMass v2)
	{
		//最大最小超えOR消えない辺
		if (CheckArrayMaxMin(v1, v2))
		{
			return true;	
		}

		//消せるフラグが異なるもの
		return m_blocks[v1.m_z, v1.m_x].GetCanInvisible() ^ m_blocks[v2.m_z, v2.m_x].GetCanInvisible();
	}
	//場外取得関数
	private bool CheckOut(CMass v1, CMass v2)
	{
		// プレイヤーとの当たり判定があるもの。 AND
		return m_blocks[v1.m_z, v1.m_x].GetIsHitPlayer() && m_blocks[v2.m_z, v2.m_x].GetIsHitPlayer();		
	}
	//禁止区取得関数
	private bool CheckInArea(CMass v1, CMass v2)
	{
		// プレイヤーとの当たり判定がないもの。
		return !m_blocks[v1.m_z, v1.m_x].GetIsHitPlayer() && !m_blocks[v2.m_z, v2.m_x].GetIsHitPlayer();		
	}


	//道と追従の線　取得関数
	private bool CheckRoadLine(CMass v1, CMass v2)
	{
		//超えないライン とは　一 ではない && 道ライン
		return !CheckIkenaiLine(v1, v2) && CheckRoad(v1, v2);
	}
	//超えない　と　外縁 の線　取得関数
	private bool CheckIkenaiBorderLine(CMass v1, CMass v2)
	{
		//超えないライン　&& 外周ライン
		return CheckIkenaiLine(v1, v2) && CheckOutArea(v1, v2);
	}

	//波だけ　取得関数
	private bool CheckWaveOnly(CMass v1, CMass v2)
	{
		//セルが消えないフラグで 波がブロックか否か指定
		return m_blocks[v1.m_z, v1.m_x].GetCanInvisible() && m_blocks[v2.m_z, v2.m_x].GetCanInvisible() && !m_blocks[v1.m_z, v1.m_x].GetIsHitFlow() && !m_blocks[v2.m_z, v2.m_x].GetIsHitFlow(); 
	}

	//超えない　と　道 の線　取得関数
	private bool CheckIkenaiBorderRoadLine(CMass v1, CMass v2)
	{
		//超えないライン　&& 道ライン
		return CheckIkenaiLine(v1, v2) && CheckRoad(v1, v2);
	}

	//破滅の線　取得関数
	private bool CheckKeepOut(CMass v1, CMass v2)
	{
		// セルが消えないフラグでで　セルフラグと波がたってるかで当たり
		return m_blocks[v1.m_z, v1.m_x].GetCanInvisible() && m_blocks[v2.m_z, v2.m_x].GetCanInvisible()
			&& m_blocks[v1.m_z, v1.m_x].GetIsHitFlow() && m_blocks[v2.m_z, v2.m_x].GetIsHitFlow(); 
	}
	//外縁の線　取得関数
	private bool CheckOutArea(CMass v1, CMass v2)
	{
		// 場外 ２つを持ってるものが禁止区でないこと
		return CheckOut(v1, v2) && !CheckKeepOut(v1, v2);
	}
	//配列の最大最小条件が　真だったら
	private bool CheckArrayMaxMin(CMass v1, CMass v2)
	{
		// Only upper bounds are checked. GetLine tests this first, so the || short-circuit keeps
		// out-of-range cells from indexing the array.
		if (v1.m_x >= STAGE_WIDTH || v2.m_x >= STAGE_WIDTH || v1.m_z >= STAGE_HEIGHT || v2.m_z >= STAGE_HEIGHT)  return true;
		return false;
	}

	//ラインタイプの取得
	public EStageVertex GetLine(CMass v1, CMass v2)
	{
		//	禁止区　または　　配列の最大を超えた時
		if (CheckArrayMaxMin(v1, v2) || CheckKeepOut(v1, v2))
		{
			return EStageVertex.KeepOutArea;
		}
		//道　＋　境界線
		if (CheckIkenaiBorderRoadLine(v1, v2))
		{
			// Example: a removable cell that collides and a non-removable cell that does not
			// differ in both flags, so this returns before the plain road check.
			return EStageVertex.IkenaiBorderRoadLine;
		}
		//境界線
		if (CheckIkenaiBorderLine(v1, v2))
		{
			return EStageVertex.IkenaiBorderLine;
		}
		//通路
		if (CheckRoadLine(v1, v2))
		{
			// Same removable flag, with exactly one colliding cell.
			return EStageVertex.RoadArea;
		}
		//外縁
		if (CheckOutArea(v1, v2))
		{
			// Both cells collide, and they are not both removable flow cells.
			return EStageVertex.OutArea;
		}
		//nnユーザー操作不可範囲内nn
		if (CheckInArea(v1, v2))
		{
			// Neither cell collides with the player.
			return EStageVertex.InArea;
		}
		//nnいずれでもないnn
		return EStageVertex.EmptyArea;
	}



	private void Update()
	{
	}
}
