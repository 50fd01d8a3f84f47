/*
 * Builds and runs the playing field. Start loads a CSV of block IDs into an 18 by 32 grid of block
 * objects, creates the edge line objects, and reads XML stage data for the player, flows and flow
 * objects. A 37 by 65 vertex grid, twice the cell grid plus one, holds corners at even/even
 * entries, edges at mixed entries and cells at odd/odd entries, and UpdateVertex reclassifies it
 * from the blocks every frame. A bool grid of the same size holds a route filled through
 * AddChangeBlocks, which UpdateStageData uses to toggle blocks before clearing it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ステージを制御するクラス
/// エクセル読み込み、陣地制御、ステージ派生
/// </summary>
public class CStage : MonoBehaviour
{
    /// <summary>
    /// ステージ横幅
    /// </summary>
    public const ushort STAGE_WIDTH = 32;
    public const ushort STAGE_HEIGHT = 18;
    /// <summary>
    /// 2 * 32 + 1 and 2 * 18 + 1: one entry for each corner, edge and cell.
    /// </summary>
    public const ushort VERTEX_WIDTH = 65;
    public const ushort VERTEX_HEIGHT = 37;

	/// <summary>
	/// Prefab instantiated once per FlowObject entry in the stage data; only its name and position
	/// are set.
	/// </summary>
	[SerializeField]
	private GameObject m_flowObject;

    private StageData m_stagedata;
    public StageData m_StageData
    {
        get { return m_stagedata; }
        set { m_stagedata = value; }
    }

    /// <summary>
    /// Used as it is rather than instantiated: Start calls Create on it, and Update reads its four
    /// corner cells.
    /// </summary>
    [SerializeField]
    [Header("プレイヤープレファブ")]
	private CPlayer m_player;

    /// <summary>
    /// Line prefab instantiated once per cell edge in CreateLines: 18 × 33 vertical plus 19 × 32
    /// horizontal, 1202 in all.
    /// </summary>
    [SerializeField]
    [Header("ステージラインプレファブ")]
    private CStageLines m_vertex;

    /// <summary>
    /// Prefabs indexed by the block IDs read from the CSV.
    /// </summary>
    [Header("ブロックリスト")]
    [SerializeField]
    private List<GameObject> m_blockList = new List<GameObject>();
    public List<GameObject> BlockList
    {
        get
        {
            return m_blockList;
        }
        set
        {
            m_blockList= value;
        }
    }
    
    //ブロック配列
    private CBaseBlock[,] m_blocks = new CBaseBlock[STAGE_HEIGHT, STAGE_WIDTH];
    
    //すべての線リスト
    private CStageLines[,] m_linesTate = new CStageLines[STAGE_HEIGHT, STAGE_WIDTH+1];
    /// <summary>
    /// Horizontal edges need one row more than the cells (19 × 32), just as the vertical ones above
    /// need one column more (18 × 33).
    /// </summary>
    private CStageLines[,] m_linesYoko = new CStageLines[STAGE_HEIGHT+1, STAGE_WIDTH];

    /// <summary>
    /// csv読み込みクラス
    /// </summary>
    private CTextLoad csv = new CTextLoad();

    /// <summary>
    /// Raw block IDs from the CSV, indexed [row, column]; each value is an index into m_blockList.
    /// </summary>
    private byte[,] m_mass;

    public byte[,] MassData
    {
        get { return m_mass; }
        set { m_mass = value; }
    }

    /// <summary>
    /// Indexed [z, x] in vertex coordinates. UpdateVertex rewrites every entry, so states written
    /// through SetVertexState last only until its next call.
    /// </summary>
    public EStageVertex[,] m_stageVertex;

    /// <summary>
    /// 現在の現在の陣地と変化した陣地のデータを比較して壁と陣地を取得
    /// </summary>
    private bool[,] m_changeVertexs = new bool[VERTEX_HEIGHT, VERTEX_WIDTH];





    #region 頂点チェック

    
    /// <summary>
    /// 陣地情報を取得
    /// </summary>
    /// <returns>The vertex.</returns>
    /// <param name="x">The x coordinate.</param>
    /// <param name="z">The z coordinate.</param>
    public EStageVertex GetStageVertex(ushort z,ushort x)
    {
        return m_stageVertex[z,x];
    }


    /// <summary>
    /// 陣地情報を取得
    /// </summary>
    /// <returns>The vertex.</returns>
    /// <param name="vertex">Vertex.</param>
    public EStageVertex GetStageVertex(CVertex vertex)
    {
        return m_stageVertex[vertex.m_z, vertex.m_x];
    }

    /// <summary>
    /// ワールドポジションから陣地情報を取得
    /// </summary>
    /// <returns>The vertex.</returns>
    /// <param name="v">The v coordinate.</param>
    public EStageVertex GetStageVertex(Vector3 v)
    {
        // The converted position is used as an index without a bounds check.
        CVertex vertex = CVertex.GetVertexPos(v);
        return m_stageVertex[vertex.m_z, vertex.m_x];
    }

    /// <summary>
    ///キャラクターのマスを元にして、奥の陣地情報を取得
    /// </summary>
    /// <returns>The vertex.</returns>
    /// <param name="mass">Mass.</param>
    /// <param name="direct">Direct.</param>
    public EStageVertex GetStageVertex(CMass mass, EDirect direct)
    {
        // Cell (z, x) has its top edge at (2z, 2x+1), bottom at (2z+2, 2x+1), left at (2z+1, 2x)
        // and right at (2z+1, 2x+2). Cell (3, 5) facing Right reads [7, 12]. Any other direction
        // returns InArea.
        EStageVertex state = EStageVertex.InArea;
        switch (direct)
        {
            case EDirect.Top: state = m_stageVertex[mass.m_z * 2, mass.m_x * 2 + 1]; break;
            case EDirect.Bottom: state = m_stageVertex[(mass.m_z + 1) * 2, mass.m_x * 2 + 1]; break;
            case EDirect.Left: state = m_stageVertex[mass.m_z * 2 + 1, mass.m_x * 2]; break;
            case EDirect.Right: state = m_stageVertex[mass.m_z * 2 + 1, (mass.m_x + 1) * 2]; break;
        }
        return state;
    }

    /// <summary>
    /// 四角の範囲で生成されるもの
    /// </summary>
    /// <returns>The vertex.</returns>
    /// <param name="leftTop">Left top.</param>
    /// <param name="rightTop">Right top.</param>
    /// <param name="leftBottom">Left bottom.</param>
    /// <param name="rightBottom">Right bottom.</param>
    public EStageVertex GetStageVertex(CMass leftTop, CMass rightTop, CMass leftBottom, CMass rightBottom)
    {
        // Tests run in priority order. KeepOutArea comes first, when all four cells are
        // InvincibleWall or all four are see-through. Next, if any corner cell is a wall that is
        // not a goal and for which GetMassInvisible holds, the result is IkenaiBorderRoadLine when
        // at least one cell is not a wall, else IkenaiBorderLine. After that, all walls give
        // OutArea, no walls InArea, and a mix RoadArea.
        bool isWaveArch = GetNotWaveInvi(leftTop) || GetNotWaveInvi(leftBottom) || GetNotWaveInvi(rightTop) || GetNotWaveInvi(rightBottom);     //完全透明ブロックに当たったら許可しない
        bool isOnlyWave = GetWaveOnly(leftTop) && GetWaveOnly(leftBottom) && GetWaveOnly(rightTop) && GetWaveOnly(rightBottom);        //4つとも透ける壁だったら
        bool isWallArch = GetMassHitWall(leftTop) || GetMassHitWall(leftBottom) || GetMassHitWall(rightTop) || GetMassHitWall(rightBottom);       //壁の上に陣地の角があったら
        bool isNotWaveInvi = GetNotWaveInvi(leftTop) && GetNotWaveInvi(leftBottom) && GetNotWaveInvi(rightTop) && GetNotWaveInvi(rightBottom);        //4つすべて許可しないブロックだったら（壁の判断できが本番はioWaveArchでできる）);

        //マスが描画しないブロックだったら
        if (isNotWaveInvi || isOnlyWave)
        {
            return EStageVertex.KeepOutArea;
        }
        if (GetMassNotGoalInvisible(leftTop) || GetMassNotGoalInvisible(leftBottom) || GetMassNotGoalInvisible(rightTop) || GetMassNotGoalInvisible(rightBottom))
        {
            if (!GetMassHitWall(leftTop) || !GetMassHitWall(leftBottom) || !GetMassHitWall(rightTop) || !GetMassHitWall(rightBottom))
            {
                return EStageVertex.IkenaiBorderRoadLine;
            }

            return EStageVertex.IkenaiBorderLine;

        }
        if (GetMassHitWall(leftTop) && GetMassHitWall(rightTop) && GetMassHitWall(leftBottom) && GetMassHitWall(rightBottom))
        {
            return EStageVertex.OutArea;
        }
        if (!GetMassHitWall(leftTop) && !GetMassHitWall(rightTop) && !GetMassHitWall(leftBottom) && !GetMassHitWall(rightBottom))
        {
            return EStageVertex.InArea;
        }
        return EStageVertex.RoadArea;
    }

    /// <summary>
    /// Unlike the four-cell GetStageVertex, one see-through cell is enough here for KeepOutArea.
    /// </summary>
    public EStageVertex GetArchWaveOnly(CMass leftTop, CMass rightTop, CMass leftBottom, CMass rightBottom)
    {
        bool isOnlyWave = GetWaveOnly(leftTop) || GetWaveOnly(leftBottom) || GetWaveOnly(rightTop) || GetWaveOnly(rightBottom);        //4つとも透ける壁だったら

        if (isOnlyWave)
        {
            return EStageVertex.KeepOutArea;
        }

        return EStageVertex.InArea;

    }

    /// <summary>
    /// 目に見えてゴールではないものだったら
    /// </summary>
    /// <param name="mass"></param>
    /// <returns></returns>
    private bool GetMassNotGoalInvisible(CMass mass)
    {
        // True for a wall cell that is not a goal and for which GetMassInvisible holds, which
        // covers any block whose GetCanInvisible is false.
        return (GetMassInvisible(mass) && !GetMassGoal(mass) && GetMassHitWall(mass));
    }

    /// <summary>
    /// すり抜けるもの何か
    /// </summary>
    /// <param name="mass"></param>
    /// <returns></returns>
    private bool GetWaveOnly(CMass mass)
    {
        // See-through means any block other than InvincibleWall for which GetMassInvisible is
        // true. m_blocks is indexed directly, so mass must lie on the grid.
        if(m_blocks[mass.m_z, mass.m_x].GetID() != EBlockIdentity.InvincibleWall && GetMassInvisible(mass))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 許可しないものか
    /// </summary>
    /// <param name="mass"></param>
    /// <returns></returns>
    private bool GetNotWaveInvi(CMass mass)
    {
        if (m_blocks[mass.m_z, mass.m_x].GetID() == EBlockIdentity.InvincibleWall)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same order of tests as the four-cell overload, applied to the two cells on either side of an
    /// edge.
    /// </summary>
    public EStageVertex GetStageVertex(CMass a, CMass b)
    {
        bool isWaveArch = GetNotWaveInvi(a) || GetNotWaveInvi( b);     //完全透明ブロックに当たったら許可しない
        bool isOnlyWave = GetWaveOnly(a) && GetWaveOnly( b);        //4つとも透ける壁だったら
        bool isWallArch = GetMassHitWall(a) || GetMassHitWall( b);       //壁の上に陣地の角があったら
        bool isNotWaveInvi = GetNotWaveInvi(a) && GetNotWaveInvi( b);        //4つすべて許可しないブロックだったら（壁の判断できが本番はioWaveArchでできる）);

        //マスが描画しないブロックだったら
        if (isNotWaveInvi || isOnlyWave)
        {
            return EStageVertex.KeepOutArea;
        }

        if (GetMassNotGoalInvisible(a) || GetMassNotGoalInvisible(b))
        {
            if (!GetMassHitWall(a) || !GetMassHitWall(b))
            {
                return EStageVertex.IkenaiBorderRoadLine;
            }

            return EStageVertex.IkenaiBorderLine;

        }

        if (GetMassHitWall(a) && GetMassHitWall(b))
        {
            return EStageVertex.OutArea;
        }
        if (!GetMassHitWall(a) && !GetMassHitWall(b))
        {
            return EStageVertex.InArea;
        }
        return EStageVertex.RoadArea;
    }

    /// <summary>
    /// Cell entries are WallArea when the cell counts as a wall and EmptyArea otherwise.
    /// </summary>
    public EStageVertex GetStageVertex(CMass mass)
    {
        if (GetMassHitWall(mass))
        {
            return EStageVertex.WallArea;
        }

        return EStageVertex.EmptyArea;
    }

    /// <summary>
    /// 陣地生成時のステート設定
    /// </summary>
    /// <param name="z">The z coordinate.</param>
    /// <param name="x">The x coordinate.</param>
    /// <param name="value">Value.</param>
    public void SetVertexState(ushort z, ushort x, EStageVertex state)
    {
        m_stageVertex[z, x] = state;
    }

    /// <summary>
    /// 陣地生成時のステート設定
    /// </summary>
    /// <param name="vertex">頂点ロケーション.</param>
    /// <param name="value">Value.</param>
    public void SetVertexState(CVertex vertex, EStageVertex state)
    {
        m_stageVertex[vertex.m_z, vertex.m_x] = state;
    }

    /// <summary>
    /// 陣地生成時のステート設定
    /// </summary>
    /// <param name="v">The v coordinate.</param>
    /// <param name="value">Value.</param>
    public void SetVertexState(Vector3 v, EStageVertex state)
    {
        CVertex poss = CVertex.GetVertexPos(v);
        m_stageVertex[poss.m_z, poss.m_x] = state;
    }


    /// <summary>
    /// 変更陣地ブロックを取得する
    /// </summary>
    /// <param name="v"></param>
    /// <returns></returns>
    public bool GetTailVertex(CVertex v)
    {
        // Reads the route grid filled by AddChangeBlocks, indexed [z, x] in vertex coordinates.
        return m_changeVertexs[v.m_z, v.m_x];
    }

    /// <summary>
    /// 変更陣地確認リストに結果を入れる
    /// </summary>
    /// <param name="y">The z coordinate.</param>
    /// <param name="x">The x coordinate.</param>
    public void AddChangeBlocks(int y, int x)
    {
        // There is no bounds check, so y must be below 37 and x below 65.
        m_changeVertexs[y, x] = true;
    }

    /// <summary>
    /// 変更陣地確認リストをクリア
    /// </summary>
    public void ClearChangeBlocks()
    {
        for (int z = 0; z < VERTEX_HEIGHT; z++)
        {
            for (int x = 0; x < VERTEX_WIDTH;x++)
            {
                m_changeVertexs[z, x] = false;
            }
        }
    }

    /// <summary>
    /// 立ち
    /// </summary>
    /// <param name="now"></param>
    /// <param name="old"></param>
    /// <returns></returns>
    private bool GetTrigger(bool now,bool old)
    {
        // Rising edge: true only for now true and old false, so (true, false) gives true and
        // (true, true) gives false.
        return (now ^ old) & now;
    }

    /// <summary>
    /// 立下り
    /// </summary>
    /// <param name="now"></param>
    /// <param name="old"></param>
    /// <returns></returns>
    private bool GetRelease(bool now, bool old)
    {
        // Falling edge: true only for now false and old true.
        return (now ^ old) & old;
    }

    /// <summary>
    /// スイッチをの色が全部陣地だったらか
    /// </summary>
    public bool GetIsAllRoad()
    {
        // Every marked route vertex must currently be RoadArea or IkenaiBorderRoadLine. A route
        // with no marks returns true.
        for(int i = 0; i < VERTEX_HEIGHT; i++)
        {
            for(int j = 0; j < VERTEX_WIDTH; j++)
            {
                if(m_changeVertexs[i, j] && (GetStageVertex((ushort)i, (ushort)j) != EStageVertex.RoadArea 
                    && GetStageVertex((ushort)i, (ushort)j) != EStageVertex.IkenaiBorderRoadLine))
                {
                    return false;
                }
            }
        }

        return true;
    }

    #endregion


    #region オンオフ

    /// <summary>
    /// Scans each column downward and flips its switch state each time the route crosses a
    /// horizontal edge in that column. Every block below a crossing toggles against its wall
    /// setting.
    /// </summary>
    public void UpdateStageData()
    {
        bool[] isSwichOns = new bool[STAGE_WIDTH];

        //エクセルを判定するためのフラグを初期化
        for (int j = 0; j < STAGE_WIDTH; j++)
        {
            isSwichOns[j] = false;
        }

        //オンオフの判定
        for (int i = 0; i < STAGE_HEIGHT; i++)
        {
            for (int j = 0; j < STAGE_WIDTH; j++)
            {
                // Vertex (2i, 2j+1) is the top edge of cell (i, j), and the flag toggles before
                // that cell is set. If the route crosses the tops of cells (3, j) and (7, j), rows
                // 3 to 6 flip and the rest of the column keeps its setting.
                if (m_changeVertexs[(i) * 2, j * 2 + 1])
                {
                    isSwichOns[j] = !isSwichOns[j];
                }
                // ChangeActive receives GetIsWall as it is while the flag is off and its negation
                // while the flag is on.
                m_blocks[i, j].ChangeActive(m_blocks[i, j].GetIsWall() ^ isSwichOns[j]);
            }
        }

        // Clearing the route before UpdateVertex means the next route starts empty, and
        // UpdateVertex then reclassifies every vertex from the new block states.
        ClearChangeBlocks();

        UpdateVertex();
    }

    #endregion




    #region  マスチェック

    public EBlockIdentity GetMassID(ushort z, ushort x)
    {
        return m_blocks[z, x].GetID();
    }

    public EBlockIdentity GetMassID(Vector3 v)
    {
        CMass poss = CMass.GetMassPoss(v);

        return m_blocks[poss.m_z, poss.m_x].GetID();
    }

    public EBlockIdentity GetMassID(CMass mass)
    {
        return m_blocks[mass.m_z, mass.m_x].GetID();
    }

    public bool GetMassActive(CMass mass)
    {
        return m_blocks[mass.m_z, mass.m_x].GetIsActive();
    }

    public bool GetMassGoal(CMass mass)
    {
        // A cell off the grid counts as not a goal.
        if (mass.m_x < 0 || mass.m_x >= STAGE_WIDTH || mass.m_z < 0 || mass.m_z >= STAGE_HEIGHT)
        {
            return false;
        }
    
        return m_blocks[mass.m_z, mass.m_x].GetIsGoal();
    }

    public bool GetMassHitWall(CMass mass)
    {
        // A cell off the grid counts as a wall, and an inactive block never counts as one,
        // whatever GetIsHitFlow returns.
        if (mass.m_x < 0 || mass.m_x >= STAGE_WIDTH || mass.m_z < 0 || mass.m_z >= STAGE_HEIGHT)
        {
            return true;
        }
        if (m_blocks[mass.m_z, mass.m_x].GetIsActive())
        {
            return m_blocks[mass.m_z, mass.m_x].GetIsHitFlow();
        }
        return false;
    }

    public bool GetMassInvisible(CMass mass)
    {
        // Gives true off the grid and for any block whose GetCanInvisible is false; only blocks
        // that can turn invisible give false.
        if (mass.m_x < 0 || mass.m_x >= STAGE_WIDTH || mass.m_z < 0 || mass.m_z >= STAGE_HEIGHT)
        {
            return true;
        }

        if (!m_blocks[mass.m_z, mass.m_x].GetCanInvisible())
        {
            return true;
        }

        return false;
    }

    #endregion




    #region 生成処理

    /// <summary>
    /// ステージを生成する
    /// </summary>
    private void LoadStage(string fileName)
    {
        //ステージ情報を読み込む
        m_mass = csv.LoadCSV(fileName);
        //ステージ情報をオブジェクトにする
        CreateStage();

        //陣地線を生成する
        CreateLines();
    }

    /// <summary>
    /// ステージを生成する
    /// </summary>
    private void CreateStage()
    {
        // Cells are built row by row from m_mass, so the CSV needs at least 18 rows of 32 values.
        // The vertex grid is classified only after every block exists, because classification
        // reads m_blocks.
        for (int y = 0; y < STAGE_HEIGHT; y++)
        {
            for (int x = 0; x < STAGE_WIDTH; x++)
            {
                CreateBlock(m_mass[y, x], y, x);
            }
        }

        CreateStageVertex();
    }

    public void ChangeInstance(int id,int y, int x)
    {
        // The old block's whole object goes, not only its CBaseBlock.
        Destroy(m_blocks[y, x].gameObject);
        // The new block takes the same slot. The vertex grid is not reclassified here; the next
        // Update does that.
        CreateBlock(id,y, x);
    }

    public void ResetStage()
    {
        // Allocates a new vertex grid and classifies it from the current blocks.
        CreateStageVertex();
    }


    /// <summary>
    /// ブロックを生成する
    /// </summary>
    private void CreateBlock(int id, int y, int x)
    {
        // id indexes m_blockList, so each CSV value must be below the list's count, and the prefab
        // must carry a CBaseBlock.
        m_blocks[y, x] = ((GameObject)Instantiate(m_blockList[id])).GetComponent<CBaseBlock>();
        m_blocks[y, x].Create(this, new CMass(y,x));
        m_blocks[y, x].name = m_blockList[id].name;

        // Blocks are grouped under Walls, in a child named after the row number, so children "0"
        // to "17" must exist there.
        m_blocks[y, x].transform.parent = transform.FindChild("Walls").FindChild(y.ToString());
    }

    /// <summary>
    /// ブロックを取得する
    /// </summary>
    /// <param name="mass"></param>
    /// <returns></returns>
    public CBaseBlock GetBlock(CMass mass)
    {
        return m_blocks[mass.m_z, mass.m_x];
    }

    /// <summary>
    /// 陣地を生成する
    /// </summary>
    private void CreateStageVertex()
    {
        // The new array starts at the enum's default value, and UpdateVertex then fills every
        // entry.
        m_stageVertex = new EStageVertex[VERTEX_HEIGHT, VERTEX_WIDTH];
        UpdateVertex();

    }

    /// <summary>
    /// 陣地線を生成する
    /// </summary>
    private void CreateLines()
    {
        for (int i = 0; i < STAGE_HEIGHT + 1; i++)
        {
            for (int j = 0; j < STAGE_WIDTH + 1; j++)
            {
                // The loops cover 19 × 33 positions. Vertical edges skip the last row and
                // horizontal edges skip the last column, which gives 18 × 33 and 19 × 32.
                if (i < STAGE_HEIGHT)
                {
                    m_linesTate[i, j] = Instantiate(m_vertex);
                    m_linesTate[i, j].Create(new CVertex((short)(j * 2), (short)(i * 2 + 1)), true, this);

                    //マップチップの空親に格納
                    m_linesTate[i, j].transform.parent = transform.FindChild("Lines");
                }
                if (j < STAGE_WIDTH)
                {
                    m_linesYoko[i, j] = Instantiate(m_vertex);
                    m_linesYoko[i, j].transform.parent = transform.FindChild("Lines");
                    m_linesYoko[i, j].Create(new CVertex((short)((j * 2) + 1), (short)(i * 2)), false, this);
                }
            }
        }
    }

    /// <summary>
    /// 陣地線更新する
    /// </summary>
    private void UpdateVertex()
    {
        // Walks all 37 × 65 entries. An even/even entry is a corner, judged from its four
        // surrounding cells. An odd row with an even column is a vertical edge, judged from the
        // cells to its left and right. An even row with an odd column is a horizontal edge, judged
        // from the cells above and below. An odd/odd entry is the cell itself.
        for (int i = 0; i < STAGE_HEIGHT * 2 + 1; i++)
        {
            for (int j = 0; j < STAGE_WIDTH * 2 + 1; j++)
            {
                //頂点判定
                if (i % 2 == 0 && j % 2 == 0)
                {
                    // Neighbours off the grid are clamped by CMass. At row 0, i/2 - 1 = -1 wraps
                    // to 65535 and becomes 0, and at row 36, i/2 = 18 becomes 17, so border
                    // entries look at the edge cells again.
                    m_stageVertex[i, j] = GetStageVertex(new CMass(i / 2 - 1, j / 2 - 1),
                        new CMass(i / 2 - 1, j / 2),
                        new CMass(i / 2, j / 2 - 1),
                        new CMass(i / 2, j / 2));
                }
                else if (i % 2 == 1 && j % 2 == 0)
                {
                    m_stageVertex[i, j] = GetStageVertex(new CMass(i / 2, j / 2 - 1),
                        new CMass(i / 2, j / 2));
                }
                else if (i % 2 == 0 && j % 2 == 1)
                {
                    m_stageVertex[i, j] = GetStageVertex(new CMass(i / 2 - 1, j / 2),
                        new CMass(i / 2, j / 2));
                }
                else
                {
                    // Odd/odd example: entry (7, 11) is cell (3, 5).
                    m_stageVertex[i, j] = GetStageVertex(new CMass(i / 2, j / 2));
                }
            }
        }
    }
    #endregion


    void Start()
	{
        // LoadStage builds the blocks, the vertex grid and the lines before the XML data is read,
        // and the CSV and XML share the stage name.
        SoundManager.Instance.PlayBGM(AUDIO_LIST.BGM_GAME);

        CGameManager game = CGameManager.Instance();
        CStageManager.Instance();
        string stageName = CStageManager.GetStageName();
        LoadStage(stageName + ".csv");
        m_stagedata = CStageDataIO.Reader(stageName + ".xml");

        // The player's start comes from the XML as a vertex position. Each flow tip is created
        // from its cell, direction and power.
        m_player.Create(m_StageData.Player.ToStageVertex(),this);

		//フロー管理クラスを探して流れを取得する
		CFlowManager flows = GameObject.Find ("Flows").GetComponent<CFlowManager>();

		foreach(var tipData in  m_StageData.Flows)
		{
			flows.CreateFlowTips (tipData.mass.ToMass(), tipData.direct, tipData.power);
		}

		foreach (var objectData in m_StageData.FlowObject) 
		{
			GameObject flowObject =  Instantiate (m_flowObject);
			flowObject.name = m_flowObject.name;
			// Each flow object sits at the world centre of its cell, so cell (2, 4) gives (2.5, 0,
			// -4.5).
			flowObject.transform.position = CMass.GetPos (objectData.mass.ToMass ());
		}

        // Play starts with an empty route grid.
        ClearChangeBlocks();
    }

    /// <summary>
    /// スイッチ
    /// </summary>
    public void OnSwitch()
    {
        // Update resets this flag at its start. A call made between frames is therefore lost,
        // while a call made during the four player hits reaches every block in that frame's grid
        // loop.
        isOnOffSwich = true;
    }

    bool isOnOffSwich = false;

	void Update()
	{

        isOnOffSwich = false;
        // The player's four corner cells are hit before the grid loop, so anything those hits
        // change is already in place when all 576 blocks are hit in the same frame.
        GetBlock(m_player.GetMassPoss(EVertexPoint.TopLeft)).Hit(m_player);
        GetBlock(m_player.GetMassPoss(EVertexPoint.TopRight)).Hit(m_player);
        GetBlock(m_player.GetMassPoss(EVertexPoint.BottomLeft)).Hit(m_player);
        GetBlock(m_player.GetMassPoss(EVertexPoint.BottomRight)).Hit(m_player);

        for (int i = 0; i< STAGE_HEIGHT;i++)
        {
            for(int j = 0; j < STAGE_WIDTH; j++)
            {
                GetBlock(new CMass(i, j)).Hit(isOnOffSwich);
            }
        }

        // Reclassifying every frame keeps m_stageVertex in step with block changes made by the
        // hits above.
        UpdateVertex();
    }
}

/// <summary>
/// Serializable stage-file record for one flow tip. Start passes its mass, direct and power to
/// CFlowManager.
/// </summary>
[System.Serializable]
public struct FlowTipData
{
    public PositionData mass;
    public EDirect direct;
    public float power;
    public float speed;

    public FlowTipData(PositionData _mass, EDirect _direct, float _power, float _speed)
    {
        mass = _mass;
        direct = _direct;
        power = _power;
        speed = _speed;
    }
}


[System.Serializable]
public struct FlowObjectData
{
    public PositionData mass;
    public float weight;

    public FlowObjectData(PositionData _mass, float _weight)
    {
        mass = _mass;
        weight = _weight;
    }
}

[System.Serializable]
public struct PositionData
{
    /// <summary>
    /// Signed shorts. ToMass casts them straight into an object initializer, so -1 becomes 65535
    /// without the clamping the CMass constructors apply.
    /// </summary>
    public short x;
    public short z;

    public PositionData(short _x, short _z)
    {
        x = _x;
        z = _z;
    }

    public CVertex ToStageVertex()
    {
        return new CVertex()
        {
            m_x = x,
            m_z = z
        };
    }

    public CMass ToMass()
    {
        return new CMass()
        {
            m_x = (ushort)x,
            m_z = (ushort)z
        };
    }
}


public class CStageDataIO
{
    public void Writer(string _filePath, StageData _stageData)
    {
        // The path is appended to Application.dataPath with no separator inserted, so "/a.xml"
        // gives dataPath followed by "/a.xml"; Reader does the same.
        string filePath = Application.dataPath + _filePath;

        CXmlUtil.Seialize(filePath, _stageData);
    }

    public static StageData Reader(string _filePath)
    {
        string filePath = Application.dataPath + _filePath;

        return CXmlUtil.Deserialize<StageData>(filePath);
    }

    public static PositionData ToPosition(CVertex _vertex)
    {
        return new PositionData()
        {
            x = _vertex.m_x,
            z = _vertex.m_z
        };
    }

}
