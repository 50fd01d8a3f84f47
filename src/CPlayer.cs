/*
 * Moves the player over a grid of stage vertices from pad input or from tutorial demo key bits,
 * and runs an edit loop that traces a trail and closes it into road. Each frame, Update handles
 * pause and then either plays the start camera zoom or calls UpdateNeutral. UpdateNeutral takes a
 * target from MoveTarget, hands it to the current mode's handler, commits it in UpdateMoveState
 * and finally lets ChangeModeRoadNow switch modes. A coroutine keeps a per-direction key history
 * that GetRepeatKey reads for auto-repeat. Create must bind the vertex and stage before play.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every move changes one coordinate by 2, and the cell one step along the way is the edge that
/// CheckMove and the neighbour checks test.
/// </summary>
public class CPlayer : MonoBehaviour
{
	[SerializeField,Header("プレイヤーカーソル")]
	private CPlayerCursol m_cursor;
	/// <summary>
	/// Frames spent in StartProduction; Update counts it up and clamps it to m_startTime when
	/// leaving that state.
	/// </summary>
	private int	m_startTimer;
    /// <summary>
    /// Set true in Start when a TutorialManager object exists, then refreshed every frame from its
    /// demo flag; while true, input comes from demokey and demotrig instead of the pad.
    /// </summary>
    public bool m_isDEMO;
    private CTutorialManager m_TMana;
    /// <summary>
    /// Bit mask of demo keys held this frame, copied by DemoInit and read by the key history
    /// coroutine.
    /// </summary>
    private int demokey;
    /// <summary>
    /// Bit mask of demo keys newly pressed this frame, read wherever the pad path calls GetTrigger.
    /// </summary>
    private int demotrig;
    private EPlayerState m_state;
	/// <summary>
	/// Chooses both the stepping rule in MoveTarget and the handler in UpdateTarget.
	/// </summary>
	private EPlayerMode m_mode;
	[SerializeField,Header("プレイヤーの軌跡")]
	private CPlayerTale		m_tale;
	[SerializeField,Header("書き換えてるときの初期座標に置く謎の光のプレファブ")]
	private GameObject	m_marker;

	private const int OLDKEY_MAX = 20;//キーの履歴、最大数
	/// <summary>
	/// Column of oldKey checked by GetRepeatKey: a direction repeats once it has been held for 11
	/// consecutive history steps, which fills columns 0 to 10.
	/// </summary>
	private const int REPEATKEY_NUM = 10;
	private const int m_moveTime = 3;//マスから移動してからの推奨、カクカクし過ぎを緩和(せっかく君が頑張っているので)

	/// <summary>
	/// StartProduction plays the opening camera zoom and ignores movement input; NeutralState runs
	/// the normal per-frame handling.
	/// </summary>
	enum EPlayerState
	{
		StartProduction,
		NeutralState,
	}

	/// <summary>
	/// IsNormal walks along road; IsChange is entered with A, and from it MoveChangeArea picks
	/// IsCreate, IsDelete or IsReverse from the cells around the target; those three record a trail
	/// until the edit start is reached again or the edit is cancelled.
	/// </summary>
	enum EPlayerMode
	{
		IsNormal,
		IsChange,
		IsCreate,
		IsReverse,
		IsDelete,
	}

	private KeyCode		nowKey;//追加、移動で使えるキー
	/// <summary>
	/// Direction last pressed as a trigger across a road edge, set by MoveTargetTrg;
	/// MoveNormalTarget keeps following the road only while this same direction is repeating.
	/// </summary>
	private KeyCode		moveTrgKey;
	/// <summary>
	/// Marker instance placed where an edit began; replaced by CreateFistPos and removed by
	/// DeleteFistPos.
	/// </summary>
	private GameObject  m_changeFistPos;
	/// <summary>
	/// UpdateMoveState sets this to m_moveTime on every change of vertex, UpdateTarget decrements
	/// it each frame, and GetRepeatKey reports nothing while it is above zero. Example: a move on
	/// frame 0 sets 3 and the same call drops it to 2; frames 1 and 2 bring it to 0, so a held key
	/// moves again on frame 3.
	/// </summary>
	private	int 		m_moveTimer;//移動キーを長押し、入力及び移動不可にする
		
	[SerializeField,Header("スタートの時間")]
	private int  m_startTime=90;
	[SerializeField,Header("スタートの時間")]
	private int  m_zoomOutTime=60;

	/// <summary>
	/// Vertex the player stands on; UpdateMoveState overwrites it with m_targetPos every neutral
	/// frame.
	/// </summary>
	private CVertex m_pos = new CVertex();
	/// <summary>
	/// Vertex where the current edit began; reaching it again closes the trail, and Cancel returns
	/// the player here.
	/// </summary>
	private CVertex m_ChangeStartPos = new CVertex();
	/// <summary>
	/// Vertex chosen this frame; handlers accept a step by assigning it, and when none does the
	/// player stays put.
	/// </summary>
	private CVertex m_targetPos = new CVertex();
	private CStage m_stage = new CStage();
	[SerializeField,Header("メインカメラ軌跡")]
	private CGameMainCamera m_camera = new CGameMainCamera();
	/// <summary>
	/// Row 0 is W/up, 1 A/left, 2 S/down, 3 D/right; column 0 is the newest step. An entry keeps
	/// its key only while it matches column 0, so releasing a direction empties the whole row on
	/// the next step.
	/// </summary>
	private KeyCode[,] oldKey = new KeyCode[4, OLDKEY_MAX];
	/// <summary>
	/// Vertex the player last left, so corridor following does not turn back along the edge it came
	/// in on.
	/// </summary>
	private CVertex	oldVertex = new CVertex();

	//座標を返す、ライン描くときに使いたいので
	public CVertex Position{ get{ return m_pos;} set{ m_pos = value; } }
	public CMass GetMassPoss( EVertexPoint point)
	{
		// Looks up the mass at the given corner of the current vertex.
		return m_pos.GetMass( point);
	}

	void Start()
	{
		// A zero-second wait makes the key history advance about once per frame.
		StartCoroutine("UpdateRepeatKey",0);
		// Zeroes the key history so no direction starts out repeating.
		for(int i=0;i<OLDKEY_MAX;i++)
		{
			for(int j=0;j<4;j++)
			{
				oldKey[j,i]=0;
			}
		}

		//コピー元のオブジェクトを、生成
		m_tale = Instantiate( m_tale);
		// The serialized reference is replaced by its clone, so every later trail call acts on the
		// scene instance.
		m_tale.name = "PlayerTale";

		// The mere presence of a TutorialManager object switches this player to demo input.
		if(GameObject.Find("TutorialManager")!=null)
		{
			m_TMana = GameObject.Find("TutorialManager").GetComponent<CTutorialManager>();
			m_isDEMO=true;
		}
	}

	private void ChangeModeRoadNow()
	{
		// Acts only in IsNormal or IsChange: A (demo J) enters IsChange and stores m_targetPos as
		// the edit start, B (demo K) returns to IsNormal. If both arrive in one frame B wins,
		// being checked last. Because this runs after UpdateTarget, a new mode first affects
		// movement on the next frame.
		if( m_mode != EPlayerMode.IsCreate &&
			m_mode != EPlayerMode.IsDelete &&
			m_mode != EPlayerMode.IsReverse )
        {
            if (!m_isDEMO)
            {
                if (CPadManeger.GetTrigger(PadButton.A))
                {
                    m_mode = EPlayerMode.IsChange;
                    m_ChangeStartPos = new CVertex(m_targetPos.m_x, m_targetPos.m_z);
                }
                if (CPadManeger.GetTrigger(PadButton.B))
                {
                    m_mode = EPlayerMode.IsNormal;
                }
            }
            else
            {
                if ((demotrig & (int)DEMOKEYCODE.J) != 0)
                {
                    m_mode = EPlayerMode.IsChange;
                    m_ChangeStartPos = new CVertex(m_targetPos.m_x, m_targetPos.m_z);
                }
                if ((demotrig & (int)DEMOKEYCODE.K) != 0)
                {
                    m_mode = EPlayerMode.IsNormal;
                }
            }
        }
	}

	private void UpdateNeutral()
    {
		UpdateTarget();
		ChangeModeRoadNow();
	}

    public void DemoInit()
    {
        // Needs m_TMana, which Start sets only when a tutorial manager is found.
        demokey = m_TMana.GetDEMO();
        demotrig = m_TMana.GetDEMOTrig();
    }

    void Update()
	{
        //スタートの瞬間のコントローラーをチェックしたい
        if (m_isDEMO)
        {
            // Demo mode ends when the manager's flag drops, and pad input is read from that frame
            // on.
            m_isDEMO = m_TMana.IsGetDemoflag();
            // One demo keyframe step a frame, taken before the frame's logic reads it.
            m_TMana.UpdateDEMO();
            DemoInit();
        }

        //ポーズ中以外(ポーズからすぐ復帰できないからTimeScale)
        if (Time.timeScale != 0 || CGameManager.Instance().GameStopFlag)
        {
            //ドヘタ…
            if (!CGameManager.Instance().GameStopFlag)
            {
                // Start (demo START) pauses only after the start production and before the stage
                // is cleared; nothing here runs while time is frozen or the game is stopped.
                if (!m_isDEMO)
                {
                    if (CPadManeger.GetTrigger(PadButton.Start) && m_state == EPlayerState.NeutralState)
                    {
                        if (!CGameManager.Instance().GetCleard())
                        {
                            SoundManager.Instance.PlaySE(AUDIO_LIST.SE_PAUSE, SE_PLAY_MODE.CHANNEL_NONE);
                            CGameManager.Instance().StartPause();
                        }
                    }
                }
                else
                {
                    if ((demotrig & (int)DEMOKEYCODE.START) != 0 && m_state == EPlayerState.NeutralState)
                    {
                        if (!CGameManager.Instance().GetCleard())
                        {
                            SoundManager.Instance.PlaySE(AUDIO_LIST.SE_PAUSE, SE_PLAY_MODE.CHANNEL_NONE);
                            CGameManager.Instance().StartPause();
                        }
                    }
                }
            }
        }

        // The state machine stays frozen while GameStopFlag is set.
        if (!CGameManager.Instance().GameStopFlag)
        {
            switch (m_state)
            {
                case EPlayerState.StartProduction:
                    // Example with m_startTime 90: the counter climbs to 91 over 91 frames, then
                    // on the next frame is clamped back to 90 and NeutralState begins.
                    if (m_startTimer > m_startTime)
                    {
                        m_startTimer = m_startTime;
                        m_state = EPlayerState.NeutralState;
                    }
                    else
                    {
                        m_startTimer++;
                        //m_zoomOutTime以降はズームアウトする処理を行わない
                        if (m_zoomOutTime > m_startTimer)
                        {
                            // Example with m_zoomOutTime 60: on frame 30, t is 0.5 and the camera
                            // receives CMath.Cubic(0.5); the last call uses t = 59/60.
                            float t = (float)m_startTimer / m_zoomOutTime;
                            m_camera.LeapNeutral(CMath.Cubic(t));
                        }
                    }
                    break;
                case EPlayerState.NeutralState:
                    UpdateNeutral();
                    break;
            }
        }
    }
	//移動ができ、安全かどうか
	private bool CheckMove(CVertex from,CVertex to,EStageVertex safeArea)
	{
		// targetPos becomes the edge between the two vertices when to is exactly 2 away on one
		// axis, e.g. from (4,6) to (6,6) it checks (5,6). For any other pair, including to equal
		// to from, it stays at from and the type of from itself is tested. The result is true only
		// when that cell's stage type equals safeArea.
		CVertex targetPos=new CVertex();
		targetPos.m_x=from.m_x;
		targetPos.m_z=from.m_z;
		if(from.m_x==to.m_x && from.m_z+2==to.m_z){
			targetPos.m_z++;
		}
		if(from.m_x==to.m_x && from.m_z-2==to.m_z){
			targetPos.m_z--;
		}
		if(from.m_x+2==to.m_x && from.m_z==to.m_z){
			targetPos.m_x++;
		}
		if(from.m_x-2==to.m_x && from.m_z==to.m_z){
			targetPos.m_x--;
		}

		if(m_stage.GetStageVertex(targetPos) == safeArea)
		{
			return true;
		}
		
		return false;
	}

	//キーのリピート状態か、履歴を次に置く
	IEnumerator UpdateRepeatKey( float sec)
	{
		while(true)
		{
			yield return new WaitForSeconds( sec);

			for(int i=0;i<4;i++)
			{
				// Shifts each row one column older; a moved entry survives only if it equals
				// column 0, so a held run grows by one column per step and any gap wipes the older
				// entries. Example: W held for 11 steps fills columns 0 to 10.
				for(int j=OLDKEY_MAX-1;j>0;j--)
				{
					oldKey[i,j]=oldKey[i,j-1];
					if(oldKey[i,j] != oldKey[i,0])
					{
						oldKey[i,j]=0;
					}
				}
			}

			// Column 0 is rebuilt from scratch from the keys held right now.
			for(int i=0;i<4;i++)
			{
				oldKey[i,0]=0;
			}

            if (!m_isDEMO)
            {
                if (CPadManeger.GetPress(PadButton.UP)) oldKey[0, 0] |= KeyCode.W;
                if (CPadManeger.GetPress(PadButton.LEFT)) oldKey[1, 0] |= KeyCode.A;
                if (CPadManeger.GetPress(PadButton.DOWN)) oldKey[2, 0] |= KeyCode.S;
                if (CPadManeger.GetPress(PadButton.RIGHT)) oldKey[3, 0] |= KeyCode.D;

                // An A trigger (demo J) empties the newest column, which wipes every row on the
                // next step, so no direction repeats right after the mode key.
                if (CPadManeger.GetTrigger(PadButton.A))
                {
                    for (int i = 0; i < 4; i++)
                    {
                        oldKey[i, 0] = 0;
                    }
                }
            }
            else
            {
                // Demo key bits map as 2 up, 8 left, 4 down, 16 right, the same bits as the trigger mask.
                if ((demokey & (int)DEMOKEYCODE.UP) != 0) oldKey[0, 0] |= KeyCode.W;
                if ((demokey & (int)DEMOKEYCODE.LEFT) != 0) oldKey[1, 0] |= KeyCode.A;
                if ((demokey & (int)DEMOKEYCODE.DOWN) != 0) oldKey[2, 0] |= KeyCode.S;
                if ((demokey & (int)DEMOKEYCODE.RIGHT) != 0) oldKey[3, 0] |= KeyCode.D;

                if ((demotrig & (int)DEMOKEYCODE.J) != 0)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        oldKey[i, 0] = 0;
                    }
                }
            }
        }
	}

	//普通の移動、キーリピート状態は、キーを抜く時は、優先順位をあげる(裏技to斜め移動)
	private CVertex MoveNormalTarget()
	{
		// The road is followed only while the last triggered direction still repeats; otherwise
		// nowKey is 0, no neighbour counts and the target stays where it is.
		if (GetRepeatKey(moveTrgKey) && moveTrgKey != 0)
		{
			nowKey = moveTrgKey;
		}
		else
		{
			nowKey = 0;
		}

		
		CVertex targetPos=new CVertex(m_targetPos.m_x,m_targetPos.m_z);

		//長押しバンザイ
		bool up		=false;
		bool left	=false;
		bool right	=false;
		bool down	=false;
		int i_cnt=0;
		int cnt=0;
		// Counts road edges around the target; only a corridor or bend with exactly two moves on,
		// so junctions and dead ends stop the automatic walk.
		if(CheckRoadArea(targetPos.GetAddVertex(1, 0)) && nowKey != 0)
		{
			right = true;
			cnt++;
		}
		if(CheckRoadArea(targetPos.GetAddVertex(-1, 0)) && nowKey != 0)
		{
			left = true;
			cnt++;
		}
		if(CheckRoadArea(targetPos.GetAddVertex(0, 1)) && nowKey != 0)
		{
			up = true;
			cnt++;
		}
		if(CheckRoadArea(targetPos.GetAddVertex(0, -1)) && nowKey != 0)
		{
			down = true;
			cnt++;
		}

		//口寄せ、俺もアドベントより遊戯王派だった
		if(cnt==2)
		{
			// Takes the first open direction, in order right, left, up, down, whose destination
			// differs from oldVertex on that axis. Example: at (4,6) with road toward (6,6) and
			// (4,8) and oldVertex (6,6), right is skipped because 6 equals 6, and the target
			// becomes (4,8).
			if(targetPos.m_x+2 != oldVertex.m_x && right)
			{
				oldVertex.m_x=targetPos.m_x;
				oldVertex.m_z=targetPos.m_z;
				targetPos.m_x+=2;
			}
			else if(targetPos.m_x-2 != oldVertex.m_x && left)
			{
				oldVertex.m_x=targetPos.m_x;
				oldVertex.m_z=targetPos.m_z;
				targetPos.m_x-=2;
			}
			else if(targetPos.m_z+2 != oldVertex.m_z && up)
			{
				oldVertex.m_x=targetPos.m_x;
				oldVertex.m_z=targetPos.m_z;
				targetPos.m_z+=2;
			}
			else if(targetPos.m_z-2 != oldVertex.m_z && down)
			{
				oldVertex.m_x=targetPos.m_x;
				oldVertex.m_z=targetPos.m_z;
				targetPos.m_z-=2;
			}
		}
		else
		{
			i_cnt++;
		}
		
		return targetPos;

	}

	//改変モード、リピート状態
	private CVertex MoveTargetTrgRepeat()	//重複
	{
		// All three start as copies of m_targetPos; checkPos ends on the edge cell crossed by the
		// step.
		CVertex targetPos=new CVertex(m_targetPos.m_x,m_targetPos.m_z);
		CVertex oldTargetPos=new CVertex(m_targetPos.m_x,m_targetPos.m_z);
		CVertex checkPos=new CVertex(m_targetPos.m_x,m_targetPos.m_z);

        // Checked in order down, up, left, right, so at most one step per frame, on a fresh
        // trigger or a repeating key. Down adds 2 to z and up subtracts 2; z stays within 0 to 37
        // and x within 0 to 65. oldVertex is updated only when the crossed edge is road.
        if (!m_isDEMO)
        {
            if ((CPadManeger.GetTrigger(PadButton.DOWN) || GetRepeatKey(KeyCode.S)) && targetPos.m_z + 2 <= 37)
            {
                targetPos.m_z += 2;
                checkPos.m_z++;
                if (CheckRoadArea(checkPos))
                {
                    oldVertex.m_x = oldTargetPos.m_x;
                    oldVertex.m_z = oldTargetPos.m_z;
                }
            }
            else if ((CPadManeger.GetTrigger(PadButton.UP) || GetRepeatKey(KeyCode.W)) && targetPos.m_z - 2 >= 0)
            {
                targetPos.m_z -= 2;
                checkPos.m_z--;
                if (CheckRoadArea(checkPos))
                {
                    oldVertex.m_x = oldTargetPos.m_x;
                    oldVertex.m_z = oldTargetPos.m_z;
                }
            }
            else if ((CPadManeger.GetTrigger(PadButton.LEFT) || GetRepeatKey(KeyCode.A)) && targetPos.m_x - 2 >= 0)
            {
                targetPos.m_x -= 2;
                checkPos.m_x--;
                if (CheckRoadArea(checkPos))
                {
                    oldVertex.m_x = oldTargetPos.m_x;
                    oldVertex.m_z = oldTargetPos.m_z;
                }
            }
            else if ((CPadManeger.GetTrigger(PadButton.RIGHT) || GetRepeatKey(KeyCode.D)) && targetPos.m_x + 2 <= 65)
            {
                targetPos.m_x += 2;
                checkPos.m_x++;
                if (CheckRoadArea(checkPos))
                {
                    oldVertex.m_x = oldTargetPos.m_x;
                    oldVertex.m_z = oldTargetPos.m_z;
                }
            }
        }
        else
        {
            if (((demotrig & (int)DEMOKEYCODE.DOWN) != 0 || GetRepeatKey(KeyCode.S)) && targetPos.m_z + 2 <= 37)
            {
                targetPos.m_z += 2;
                checkPos.m_z++;
                if (CheckRoadArea(checkPos))
                {
                    oldVertex.m_x = oldTargetPos.m_x;
                    oldVertex.m_z = oldTargetPos.m_z;
                }
            }
            else if (((demotrig & (int)DEMOKEYCODE.UP) != 0 || GetRepeatKey(KeyCode.W)) && targetPos.m_z - 2 >= 0)
            {
                targetPos.m_z -= 2;
                checkPos.m_z--;
                if (CheckRoadArea(checkPos))
                {
                    oldVertex.m_x = oldTargetPos.m_x;
                    oldVertex.m_z = oldTargetPos.m_z;
                }
            }
            else if (((demotrig & (int)DEMOKEYCODE.LEFT) != 0 || GetRepeatKey(KeyCode.A)) && targetPos.m_x - 2 >= 0)
            {
                targetPos.m_x -= 2;
                checkPos.m_x--;
                if (CheckRoadArea(checkPos))
                {
                    oldVertex.m_x = oldTargetPos.m_x;
                    oldVertex.m_z = oldTargetPos.m_z;
                }
            }
            else if (((demotrig & (int)DEMOKEYCODE.RIGHT) != 0 || GetRepeatKey(KeyCode.D)) && targetPos.m_x + 2 <= 65)
            {
                targetPos.m_x += 2;
                checkPos.m_x++;
                if (CheckRoadArea(checkPos))
                {
                    oldVertex.m_x = oldTargetPos.m_x;
                    oldVertex.m_z = oldTargetPos.m_z;
                }
            }
        }
		return targetPos;
	}


	//改変モード、トリガー状態
	private CVertex MoveTargetTrg()	//重複
	{
		CVertex targetPos=new CVertex(m_targetPos.m_x,m_targetPos.m_z);
		CVertex oldTargetPos=new CVertex(m_targetPos.m_x,m_targetPos.m_z);
		CVertex checkPos=new CVertex(m_targetPos.m_x,m_targetPos.m_z);

        // Triggers only, with no repeat; a step across a road edge also stores its key in
        // moveTrgKey, which lets MoveNormalTarget keep walking while that key is held.
        if (!m_isDEMO)
        {
            if (CPadManeger.GetTrigger(PadButton.DOWN) && targetPos.m_z + 2 <= 37)
            {
                targetPos.m_z += 2;
                checkPos.m_z++;
                if (CheckRoadArea(checkPos))
                {
                    oldVertex.m_x = oldTargetPos.m_x;
                    oldVertex.m_z = oldTargetPos.m_z;
                    moveTrgKey = KeyCode.S;
                }
            }
            else if (CPadManeger.GetTrigger(PadButton.UP) && targetPos.m_z - 2 >= 0)
            {
                targetPos.m_z -= 2;
                checkPos.m_z--;
                if (CheckRoadArea(checkPos))
                {
                    oldVertex.m_x = oldTargetPos.m_x;
                    oldVertex.m_z = oldTargetPos.m_z;
                    moveTrgKey = KeyCode.W;
                }
            }
            else if (CPadManeger.GetTrigger(PadButton.LEFT) && targetPos.m_x - 2 >= 0)
            {
                targetPos.m_x -= 2;
                checkPos.m_x--;
                if (CheckRoadArea(checkPos))
                {
                    oldVertex.m_x = oldTargetPos.m_x;
                    oldVertex.m_z = oldTargetPos.m_z;
                    moveTrgKey = KeyCode.A;
                }
            }
            else if (CPadManeger.GetTrigger(PadButton.RIGHT) && targetPos.m_x + 2 <= 65)
            {
                targetPos.m_x += 2;
                checkPos.m_x++;
                if (CheckRoadArea(checkPos))
                {
                    oldVertex.m_x = oldTargetPos.m_x;
                    oldVertex.m_z = oldTargetPos.m_z;
                    moveTrgKey = KeyCode.D;
                }
            }
        }
        else
        {
            if ((demotrig & (int)DEMOKEYCODE.DOWN) != 0 && targetPos.m_z + 2 <= 37)
            {
                targetPos.m_z += 2;
                checkPos.m_z++;
                if (CheckRoadArea(checkPos))
                {
                    oldVertex.m_x = oldTargetPos.m_x;
                    oldVertex.m_z = oldTargetPos.m_z;
                    moveTrgKey = KeyCode.S;
                }
            }
            else if ((demotrig & (int)DEMOKEYCODE.UP) != 0 && targetPos.m_z - 2 >= 0)
            {
                targetPos.m_z -= 2;
                checkPos.m_z--;
                if (CheckRoadArea(checkPos))
                {
                    oldVertex.m_x = oldTargetPos.m_x;
                    oldVertex.m_z = oldTargetPos.m_z;
                    moveTrgKey = KeyCode.W;
                }
            }
            else if ((demotrig & (int)DEMOKEYCODE.LEFT) != 0 && targetPos.m_x - 2 >= 0)
            {
                targetPos.m_x -= 2;
                checkPos.m_x--;
                if (CheckRoadArea(checkPos))
                {
                    oldVertex.m_x = oldTargetPos.m_x;
                    oldVertex.m_z = oldTargetPos.m_z;
                    moveTrgKey = KeyCode.A;
                }
            }
            else if ((demotrig & (int)DEMOKEYCODE.RIGHT) != 0 && targetPos.m_x + 2 <= 65)
            {
                targetPos.m_x += 2;
                checkPos.m_x++;
                if (CheckRoadArea(checkPos))
                {
                    oldVertex.m_x = oldTargetPos.m_x;
                    oldVertex.m_z = oldTargetPos.m_z;
                    moveTrgKey = KeyCode.D;
                }
            }
        }
		return targetPos;
	}


	//目的地をつくる
	private CVertex MoveTarget()
	{
		CVertex targetPos=new CVertex(m_pos.m_x,m_pos.m_z);

		switch (m_mode)
		{
			// The three edit modes share one cursor colour and the repeat stepping rule.
			case EPlayerMode.IsCreate:
				m_cursor.SetCursorColor(new Color(5, 0, 5));
				targetPos=MoveTargetTrgRepeat();
				break;
			case EPlayerMode.IsDelete:
				m_cursor.SetCursorColor(new Color(5, 0, 5));
				targetPos=MoveTargetTrgRepeat();
				break;
			case EPlayerMode.IsReverse:
				m_cursor.SetCursorColor(new Color(5, 0, 5));
				targetPos=MoveTargetTrgRepeat();
				break;
			case EPlayerMode.IsNormal:
				m_cursor.SetCursorColor(new Color(5, 0, 0));
				
				// MoveTargetTrg runs first so a new press updates moveTrgKey before
				// MoveNormalTarget reads it; the triggered step is used only when corridor
				// following left the target unchanged.
				CVertex targetPosUp=MoveTargetTrg();	//ほかの入力優先
				targetPos=MoveNormalTarget();
		
				if(targetPos.m_x == m_targetPos.m_x && targetPos.m_z == m_targetPos.m_z)
				{
					targetPos=targetPosUp;
				}
				break;
			case EPlayerMode.IsChange :
				m_cursor.SetCursorColor(new Color(5, 5, 5));
				targetPos=MoveTargetTrgRepeat();
				break;
		}
		return targetPos;
	}

	//リピート情報を送る
	private bool GetRepeatKey(KeyCode key)
	{
		// True only once the move cooldown is over and the key sits in column REPEATKEY_NUM of its
		// row; any key other than W, A, S or D gives false.
		if(m_moveTimer<=0)
		{
			switch(key)
			{
				case KeyCode.W : if( key == oldKey[0, REPEATKEY_NUM]) {return true;} break;
				case KeyCode.A : if( key == oldKey[1, REPEATKEY_NUM]) {return true;} break;
				case KeyCode.S : if( key == oldKey[2, REPEATKEY_NUM]) {return true;} break;
				case KeyCode.D : if( key == oldKey[3, REPEATKEY_NUM]) {return true;} break;
			}
		}

		return false;
	}

	//自分のマス以外にカーソルを置いてる時
	private void MoveChangeArea(CVertex target)
	{
		//消せる場所
		if ( m_stage.GetStageVertex( target) == EStageVertex.InArea)
		{
			// Tried in order: an InArea target gives IsCreate; an OutArea or IkenaiBorderLine
			// target gives IsDelete; then the crossed edge is tested for the same types; last, a
			// road edge. Each accepted step drops the start marker if still in IsChange, appends
			// the old m_pos to the trail and rebuilds it.
			if(m_targetPos.m_x != target.m_x || m_targetPos.m_z != target.m_z)
			{
				SoundManager.Instance.PlaySE(AUDIO_LIST.SE_ISCHANGE, SE_PLAY_MODE.CHANNEL_NONE);
			}

			if(m_mode == EPlayerMode.IsChange)
			{
				CreateFistPos();
			}

			m_tale.AddPoint( m_pos);
			m_tale.Create( m_stage);
			
			m_targetPos = target;

			m_mode = EPlayerMode.IsCreate;
			
		}
		//消せない場所
		else if((m_stage.GetStageVertex( target) == EStageVertex.OutArea 
			   || m_stage.GetStageVertex(target) == EStageVertex.IkenaiBorderLine))
		{
			if(m_targetPos.m_x != target.m_x || m_targetPos.m_z != target.m_z)
			{
				SoundManager.Instance.PlaySE(AUDIO_LIST.SE_ISCHANGE, SE_PLAY_MODE.CHANNEL_NONE);
			}

			if(m_mode == EPlayerMode.IsChange)
			{
				CreateFistPos();
			}
			
			m_tale.AddPoint( m_pos);
			m_tale.Create( m_stage);
				
			m_targetPos = target;

			m_mode = EPlayerMode.IsDelete;
		}

		//自分のマスから安全な場所を通り、消せる場所に行けるならそこに移動
		else if(CheckMove(m_targetPos, target, EStageVertex.InArea))
		{
			if(m_targetPos.m_x != target.m_x || m_targetPos.m_z != target.m_z)
			{
				SoundManager.Instance.PlaySE(AUDIO_LIST.SE_ISCHANGE, SE_PLAY_MODE.CHANNEL_NONE);
			}
			if(m_mode == EPlayerMode.IsChange)
			{
				CreateFistPos();
			}

			m_tale.AddPoint( m_pos);
			m_tale.Create( m_stage);
			
			m_targetPos = target;

			m_mode = EPlayerMode.IsCreate;
		}
		//自分のマスから消せない安全地帯を通り、消せない場所に行けるならそこに移動
		else if(CheckMove(m_targetPos, target, EStageVertex.OutArea) ||
				CheckMove(m_targetPos, target, EStageVertex.IkenaiBorderLine))
		{
			if(m_targetPos.m_x != target.m_x || m_targetPos.m_z != target.m_z)
			{
				SoundManager.Instance.PlaySE(AUDIO_LIST.SE_ISCHANGE, SE_PLAY_MODE.CHANNEL_NONE);
			}
			if(m_mode == EPlayerMode.IsChange)
			{
				CreateFistPos();
			}

			m_tale.AddPoint( m_pos);
			m_tale.Create( m_stage);
			
			m_targetPos = target;

			m_mode = EPlayerMode.IsDelete;
		}
		//消しちゃいけない場所を相手場所が通っていて、自分のマスが道場所、カーソルが道場所なら反転モード
		else if((CheckMove(m_targetPos, target, EStageVertex.RoadArea) ||
				 CheckMove(m_targetPos, target, EStageVertex.IkenaiBorderRoadLine)))
		{
			if((m_targetPos.m_x != target.m_x || m_targetPos.m_z != target.m_z) &&
			   m_mode == EPlayerMode.IsChange)
			{
				SoundManager.Instance.PlaySE(AUDIO_LIST.SE_ISCHANGE, SE_PLAY_MODE.CHANNEL_NONE);
				
				CreateFistPos();

				m_tale.AddPoint( m_pos);
				m_tale.Create( m_stage);
						
				m_targetPos = target;

				m_mode = EPlayerMode.IsReverse;
			}
			//反転モードへ行く前の表示
			else
			{
				if(m_mode == EPlayerMode.IsReverse)
				{
					m_tale.AddPoint( m_pos);
					m_tale.Create( m_stage);
							
					m_targetPos = target;

					m_mode = EPlayerMode.IsReverse;
				}
			}
		}
		//移動不可能な移動の場合、この演出
		else if(m_targetPos.m_x != target.m_x || m_targetPos.m_z != target.m_z)
		{
			// Rejected step; the buzzer plays only when the cursor really tried to move.
			SoundManager.Instance.PlaySE(AUDIO_LIST.SE_BUBU_, SE_PLAY_MODE.CHANNEL_01);
		}
	}

	private void CreateFistPos()
	{
		// The old marker is removed first, so at most one is live; the new one goes one unit below
		// the player's transform, which still shows the position from before this frame's move.
		DeleteFistPos();
		m_changeFistPos = Instantiate( m_marker);
		m_changeFistPos.transform.position=new Vector3(transform.position.x,transform.position.y-1,transform.position.z);
		m_changeFistPos.name = "firstPos";
	}

	private void DeleteFistPos()
	{
		if(m_changeFistPos != null)
		{
			Destroy( m_changeFistPos);
		}
		
	}


	//自分のマスが道場所かつカーソルが道場所の場合、そこに移動、もしくは表示
	private void MoveRoadArea(CVertex target)
	{
		//道は移動できる
		if ( m_stage.GetStageVertex( target) == EStageVertex.RoadArea
			|| m_stage.GetStageVertex( target) == EStageVertex.IkenaiBorderRoadLine)
		{
			// Stepping needs both the target vertex and the crossed edge to be road; a road target
			// reached over a non-road edge is ignored without a buzzer.
			if(CheckMove(m_targetPos, target, EStageVertex.RoadArea) ||
			   CheckMove(m_targetPos, target, EStageVertex.IkenaiBorderRoadLine))
			{
				if(m_targetPos.m_x != target.m_x || m_targetPos.m_z != target.m_z)
				{
					SoundManager.Instance.PlaySE(AUDIO_LIST.SE_ISCHANGE, SE_PLAY_MODE.CHANNEL_NONE);
				}

				m_targetPos = target;
			}
		}
		//斜めは移動してはいけない
		else if(m_targetPos.m_x != target.m_x || m_targetPos.m_z != target.m_z)
		{
			// Any non-road target buzzes when it differs from the current vertex.
			SoundManager.Instance.PlaySE(AUDIO_LIST.SE_BUBU_, SE_PLAY_MODE.CHANNEL_01);
		}
	}

	//自分のマスが道場所かつカーソルが道場所かの判定
	private bool CheckRoadArea(CVertex target)
	{
		//道は移動できる
		if ( m_stage.GetStageVertex( target) == EStageVertex.RoadArea
			|| m_stage.GetStageVertex( target) == EStageVertex.IkenaiBorderRoadLine)
		{
			return true;
		}
		
		return false;
	}

	//塗る移動
	private void MoveInArea(CVertex target)
	{
		//消せる場所は移動できる
		if ( m_stage.GetStageVertex( target) == EStageVertex.InArea)
		{
			// In IsCreate a step lands on an InArea vertex here, or on a road vertex reached over
			// an InArea or road edge through MoveRoadAreaChangeNow below.
			if(m_targetPos.m_x != target.m_x || m_targetPos.m_z != target.m_z)
			{
				SoundManager.Instance.PlaySE(AUDIO_LIST.SE_ISCHANGE, SE_PLAY_MODE.CHANNEL_NONE);
			}

			m_tale.AddPoint( m_pos);
			m_tale.Create( m_stage);
			
			m_targetPos = target;
			m_mode = EPlayerMode.IsCreate;
		}
		//斜めは移動してはいけない
		else if(m_targetPos.m_x != target.m_x || m_targetPos.m_z != target.m_z)
		{
			SoundManager.Instance.PlaySE(AUDIO_LIST.SE_BUBU_, SE_PLAY_MODE.CHANNEL_01);
		}
		MoveRoadAreaChangeNow( target,EStageVertex.InArea);	//false相当
		// When the stage reports that everything is road after this step, the edit continues as
		// IsReverse.
		if ( m_stage.GetIsAllRoad())
		{
			m_mode = EPlayerMode.IsReverse;
		}
	}

	//塗り、下地移動
	private void MoveOutArea(CVertex target)
	{
		//消せるは移動できる
		if ( m_stage.GetStageVertex( target) == EStageVertex.OutArea
		   || m_stage.GetStageVertex( target) == EStageVertex.IkenaiBorderLine)
		{
			// IsDelete counterpart: OutArea and IkenaiBorderLine vertices are taken directly, and
			// road vertices through MoveRoadAreaChangeNow with either of those edge types.
			if(m_targetPos.m_x != target.m_x || m_targetPos.m_z != target.m_z)
			{
				SoundManager.Instance.PlaySE(AUDIO_LIST.SE_ISCHANGE, SE_PLAY_MODE.CHANNEL_NONE);
			}

			m_tale.AddPoint( m_pos);
			m_tale.Create( m_stage);
			
			m_targetPos = target;
			m_mode = EPlayerMode.IsDelete;
		}
		//斜めは移動してはいけない
		else if(m_targetPos.m_x != target.m_x || m_targetPos.m_z != target.m_z)
		{
			SoundManager.Instance.PlaySE(AUDIO_LIST.SE_BUBU_, SE_PLAY_MODE.CHANNEL_01);
		}
		MoveRoadAreaChangeNow( target,EStageVertex.OutArea);
		MoveRoadAreaChangeNow( target,EStageVertex.IkenaiBorderLine);
		if (m_stage.GetIsAllRoad()) 
		{//全域が道だったら
			m_mode=EPlayerMode.IsReverse;
		}
	}

	//自分のマスが道場所かつカーソルが道場所の場合、目的地になる
	private void MoveRoadAreaChangeNow(CVertex target,EStageVertex safeArea)
	{
		// Accepts a road target when the crossed edge is safeArea or road, then sets IsCreate for
		// InArea and IsDelete for any other safeArea.
		if ( m_stage.GetStageVertex( target) == EStageVertex.RoadArea
		   || m_stage.GetStageVertex( target) == EStageVertex.IkenaiBorderRoadLine)
		{
			if(CheckMove(m_targetPos, target, safeArea)  ||
			   CheckMove(m_targetPos, target, EStageVertex.RoadArea) ||
			   CheckMove(m_targetPos, target, EStageVertex.IkenaiBorderRoadLine))
			{
				m_tale.AddPoint( m_pos);
				m_tale.Create( m_stage);
				
				m_targetPos = target;
				if(safeArea == EStageVertex.InArea)
				{
					m_mode = EPlayerMode.IsCreate;
				}
				else
				{
					m_mode = EPlayerMode.IsDelete;
				}
			}
		}
	}

	//始めいた場所に触れていたら一切合切を終了
	private bool ReturnCreateArea(CVertex target)
	{
		// Touching the edit start ends the edit: the step is taken, the mode returns to IsNormal,
		// and the caller closes the trail.
		if(target.m_x == m_ChangeStartPos.m_x && target.m_z == m_ChangeStartPos.m_z)
		{
			m_tale.AddPoint( m_pos);
			m_tale.Create( m_stage);
				
			m_targetPos = target;
			m_mode = EPlayerMode.IsNormal;
			return true;
		}
		return false;
	}

	//反転モードで場所を触れて移動する演出
	private void MoveReverseMode(CVertex target)
	{
		// Steps unless the crossed edge is KeepOutArea; once m_targetPos is target it stays in
		// IsReverse, and if that target is the edit start it closes the trail and either applies
		// or discards the stage change.
		if(!CheckMove(m_targetPos, target, EStageVertex.KeepOutArea))
		{
			m_targetPos = target;
		}
		
		if(m_targetPos == target)
		{
			m_tale.AddPoint( m_pos);
			m_tale.Create( m_stage);

			m_mode = EPlayerMode.IsReverse;
			if(target.m_x == m_ChangeStartPos.m_x && target.m_z == m_ChangeStartPos.m_z)
			{
				m_tale.AddPoint( m_targetPos);
				m_tale.Create( m_stage);
				if(m_tale.CreatRoadArea())
				{
					m_stage.UpdateStageData();
				}
				else
				{
					m_stage.ClearChangeBlocks();
				}
			}
		}
	}

	//反転モードで帰還する演出、*需要多くない
	private void Cancel()
	{
        // B (demo K) abandons the edit: m_pos goes back to the edit start, the trail points and
        // changed blocks are dropped, and the mode becomes IsNormal.
        if (!m_isDEMO)
        {
            if (CPadManeger.GetTrigger(PadButton.B))
            {
                SoundManager.Instance.PlaySE(AUDIO_LIST.SE_CANCEL, SE_PLAY_MODE.CHANNEL_NONE);
                m_pos.m_x = m_ChangeStartPos.m_x;
                m_pos.m_z = m_ChangeStartPos.m_z;
                m_tale.DeletePoint();
                m_stage.ClearChangeBlocks();
                m_mode = EPlayerMode.IsNormal;
            }
        }
        else
        {
            if ((demotrig & (int)DEMOKEYCODE.K) != 0)
            {
                SoundManager.Instance.PlaySE(AUDIO_LIST.SE_CANCEL, SE_PLAY_MODE.CHANNEL_NONE);
                m_pos.m_x = m_ChangeStartPos.m_x;
                m_pos.m_z = m_ChangeStartPos.m_z;
                m_tale.DeletePoint();
                m_stage.ClearChangeBlocks();
                m_mode = EPlayerMode.IsNormal;
            }
        }
	}

	private void UpdateTarget()
	{
		// This first target uses the mode as it stood at the start of the frame.
		CVertex targetPos=MoveTarget();
		switch (m_mode)
		{
			case EPlayerMode.IsNormal :
				// Plain walking removes any leftover start marker.
				DeleteFistPos();
				MoveRoadArea( targetPos);
				break;
				
			case EPlayerMode.IsChange :
				MoveChangeArea( targetPos);
				break;
			
			case EPlayerMode.IsReverse :
				// Cancel runs before the target is taken again, because it can reset m_pos and the
				// mode, and MoveTarget picks its stepping rule from the mode.
				Cancel();
				targetPos = MoveTarget();
				MoveChangeArea( targetPos);
				// On closing, the final vertex is added and CreatRoadArea decides whether the
				// stage data is updated or the changed blocks cleared. If the player ends off
				// road, JumpSearchRoad moves it to a road vertex along its axes, and the edit
				// start is reset to where the player now stands.
				if( ReturnCreateArea( targetPos))
				{
					m_tale.AddPoint( m_targetPos);
					m_tale.Create( m_stage);
					if(m_tale.CreatRoadArea())
					{
						m_stage.UpdateStageData();
					}
					else
					{
						m_stage.ClearChangeBlocks();
					}

					SoundManager.Instance.PlaySE(AUDIO_LIST.SE_DELETE, SE_PLAY_MODE.CHANNEL_NONE);

					if(m_stage.GetStageVertex(m_targetPos)!=EStageVertex.RoadArea &&
					  m_stage.GetStageVertex(m_targetPos)!=EStageVertex.IkenaiBorderRoadLine)
					{
						m_targetPos=JumpSearchRoad(m_targetPos);

					}
					m_ChangeStartPos=new CVertex(m_targetPos.m_x,m_targetPos.m_z);

					DeleteFistPos();
				}
				break;

			case EPlayerMode.IsCreate :
				Cancel();
				targetPos = MoveTarget();
				MoveInArea( targetPos);
				if( ReturnCreateArea( targetPos))
				{
					m_tale.AddPoint( m_targetPos);
					m_tale.Create( m_stage);
					if(m_tale.CreatRoadArea())
					{
						m_stage.UpdateStageData();
					}
					else
					{
						m_stage.ClearChangeBlocks();
					}

                    // Only the sound differs from the other closing branches.
                    SoundManager.Instance.PlaySE(AUDIO_LIST.SE_CREATE, SE_PLAY_MODE.CHANNEL_NONE);

					if(m_stage.GetStageVertex(m_targetPos)!=EStageVertex.RoadArea &&
					  m_stage.GetStageVertex(m_targetPos)!=EStageVertex.IkenaiBorderRoadLine)
					{
						m_targetPos=JumpSearchRoad(m_targetPos);
					}
					m_ChangeStartPos=new CVertex(m_targetPos.m_x,m_targetPos.m_z);

					DeleteFistPos();
				}
				break;
			
			case EPlayerMode.IsDelete :
					Cancel();
				targetPos = MoveTarget();
				MoveOutArea( targetPos);
				if( ReturnCreateArea( targetPos))
				{
					m_tale.AddPoint( m_targetPos);
					m_tale.Create( m_stage);
					if(m_tale.CreatRoadArea())
					{
						m_stage.UpdateStageData();
					}
					else
					{
						m_stage.ClearChangeBlocks();
					}

					SoundManager.Instance.PlaySE(AUDIO_LIST.SE_DELETE, SE_PLAY_MODE.CHANNEL_NONE);

					if(m_stage.GetStageVertex(m_targetPos)!=EStageVertex.RoadArea &&
					  m_stage.GetStageVertex(m_targetPos)!=EStageVertex.IkenaiBorderRoadLine)
					{
						m_targetPos=JumpSearchRoad(m_targetPos);

					}
					m_ChangeStartPos=new CVertex(m_targetPos.m_x,m_targetPos.m_z);

					DeleteFistPos();
				}
				break;
		}

		// Commits even when no handler accepted a step; then m_targetPos still equals the current
		// vertex and nothing moves.
		UpdateMoveState();	//移動演出開始

		// The cooldown ticks after the commit, so a move made this frame leaves it at m_moveTime -
		// 1.
		if(m_moveTimer>0)
		{
			m_moveTimer--;
		}
	}

	//移動演出、*ここに拡張タイル作成を入れてもいいか
	private void UpdateMoveState()
	{
		// Any change of vertex restarts the repeat cooldown.
		if(m_pos.m_x != m_targetPos.m_x || m_pos.m_z != m_targetPos.m_z)
		{
			m_moveTimer=m_moveTime;
		}
		m_pos = m_targetPos;
		transform.position=m_pos.GetPos();

		m_state = EPlayerState.NeutralState;
	}

	//ジャンプサーチ
	private CVertex JumpSearchRoad(CVertex pos)
	{
		// Four probes walk outward in steps of 2 along +z, -z, +x and -x. A probe that reaches
		// KeepOutArea steps back and holds; if all four reach it in the same round, pos is
		// returned. Otherwise the first probe on road, in that order, wins. Example: from (10,10)
		// with road at (10,14) and (6,10), round one finds nothing and round two returns (10,14).
		CVertex v1=new CVertex(pos);
		CVertex v2=new CVertex(pos);
		CVertex v3=new CVertex(pos);
		CVertex v4=new CVertex(pos);

		while(true)
		{
			v1.m_z+=2;
			v2.m_z-=2;
			v3.m_x+=2;
			v4.m_x-=2;
			if(m_stage.GetStageVertex(v1)==EStageVertex.KeepOutArea &&
			  m_stage.GetStageVertex(v2)==EStageVertex.KeepOutArea &&
			  m_stage.GetStageVertex(v3)==EStageVertex.KeepOutArea &&
			  m_stage.GetStageVertex(v4)==EStageVertex.KeepOutArea)
			{return pos;}
			if(m_stage.GetStageVertex(v1)==EStageVertex.KeepOutArea)
			{
				v1.m_z-=2;
			}
			if(m_stage.GetStageVertex(v2)==EStageVertex.KeepOutArea)
			{
				v2.m_z+=2;
			}
			if(m_stage.GetStageVertex(v3)==EStageVertex.KeepOutArea)
			{
				v3.m_x-=2;
			}
			if(m_stage.GetStageVertex(v4)==EStageVertex.KeepOutArea)
			{
				v4.m_x+=2;
			}


			if(m_stage.GetStageVertex(v1)==EStageVertex.RoadArea ||
			   m_stage.GetStageVertex(v1)==EStageVertex.IkenaiBorderRoadLine)
			{return v1;}
			if(m_stage.GetStageVertex(v2)==EStageVertex.RoadArea ||
			   m_stage.GetStageVertex(v2)==EStageVertex.IkenaiBorderRoadLine)
			{return v2;}
			if(m_stage.GetStageVertex(v3)==EStageVertex.RoadArea ||
			   m_stage.GetStageVertex(v3)==EStageVertex.IkenaiBorderRoadLine)
			{return v3;}
			if(m_stage.GetStageVertex(v4)==EStageVertex.RoadArea ||
			   m_stage.GetStageVertex(v4)==EStageVertex.IkenaiBorderRoadLine)
			{return v4;}

		}
	}

	public void Create(CVertex vertex , CStage stage)
	{
		// Makes the vertex the current, previous, target and edit-start position at once, so no
		// edit or corridor state from before carries over.
		m_pos = vertex;
		oldVertex = vertex;
		m_targetPos = vertex;
		m_ChangeStartPos = vertex;
		transform.position = vertex.GetPos();

		m_stage = stage;
		// Restarting the start production makes Update play the camera zoom before any movement
		// input is read.
		m_state = EPlayerState.StartProduction;

		m_mode = EPlayerMode.IsNormal;

		// The camera's start point is 3 units above the player.
		Vector3 pos = new Vector3( transform.position.x , transform.position.y + 3.0f, transform.position.z);
		m_camera.SetStartPos( pos);
	}
}
