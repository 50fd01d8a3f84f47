/*
 * Moves the head of a flow across a grid of cells. Each frame it advances in its one direction,
 * and when it enters a new cell it lays a flow segment there through CFlowManager and keeps that
 * segment as its child. When its leading edge meets a wall cell, it spawns copies of itself on the
 * cross axis, lays a branch segment and removes itself. When it enters a cell holding a segment
 * from a tip with another ID, it gives its power to that tip and removes itself, unless the two
 * tips move head-on. Power divided by speed sets the lifetime of segments and particles, and power
 * picks the particle material and size.
 */
using UnityEngine;
using System.Collections.Generic;

public class CFlowTip : MonoBehaviour {

	// 向き(4方向のみ).
	[SerializeField,Header("向き(4方向のみ)")]
	private EDirect m_direct;

	// ステ5ジプレファブ.
	[SerializeField,Header("ステ5ジプレファブ")]
	private CStage m_stage;

	// 現在位置.
	private CMass nowpos;

	// 一つ前の位置.
	private CMass prepos;

	// 壁に当たったかどうか.
	private bool m_hitwall;

	// 流れに当たったかどうか.
	private bool m_hitflow;

	/// <summary>
	/// Update lowers this by one each frame until it reaches 0.
	/// </summary>
	public int m_reWarpCount;

	/// <summary>
	/// 0 means unassigned, and Start then draws the next value of the static counter. HitFlow
	/// ignores segments whose parent ID equals this one, so tips that share an ID never merge into
	/// each other's segments.
	/// </summary>
	public int m_ID;

	// カウントインスタンス.
	private static int m_count = 1;


	// 死亡流れテクスチャファイル.
	[SerializeField]
	private Material m_deathmat;

	// 山階流れテクスチャファイル.
	[SerializeField]
	private Material m_Bigflow;

	// 中流れテクスチャファイル.
	[SerializeField]
	private Material m_Midlleflow;

	// 細流れテクスチャファイル.
	[SerializeField]
	private Material m_Smallflow;

	/// <summary>
	/// The materials with the T suffix are used only for effect[3]. Effects 0 to 2 use the three
	/// materials above.
	/// </summary>
	[SerializeField]
	private Material m_BigflowT;
	[SerializeField]
	private Material m_MidlleflowT;
	[SerializeField]
	private Material m_SmallflowT;


	/// <summary>
	/// Spawned at the tip when a wall hit leaves no direction open for a new tip.
	/// </summary>
	[SerializeField]
	private GameObject m_DeathEffect;

	/// <summary>
	/// Holds the m_DeathEffect instance that CreateFlowTip spawns.
	/// </summary>
	private GameObject Death;

	// 進行速度の逆数.
	[SerializeField,Header("進行速度の指数")]
	private float m_speed = 0.5f;

	// 流れの大きさ.
	[SerializeField,Header("流れの大きさ")]
	private float m_power = 5.0f;

	// デフォルトパーティクル数.
	[SerializeField,Header("デフォルトパーティクル数")]
	private float m_particle = 50.0f;

	/// <summary>
	/// Start fills this from the grandchildren under children named "FlowTwst", in hierarchy order.
	/// Every loop over it assumes four entries.
	/// </summary>
	[SerializeField]
	private ParticleSystem[] effect = new  ParticleSystem[4];

	// 子供の流れ.
	private List<GameObject> m_child = new List<GameObject>();

	// 自分が作った子供の流れ.
	private List<GameObject> m_mychild = new List<GameObject>();

	/// <summary>
	/// Power strictly above this picks the big materials. Power above middleflowpow but not above
	/// this picks the middle ones, and anything lower picks the small ones.
	/// </summary>
	[SerializeField]
	private float bigflowpow = 9.5f;

	[SerializeField]
	private float middleflowpow = 6.5f;
	/// <summary>
	/// 方向を取得する.
	/// </summary>
	/// <returns></returns>
	public EDirect GetDirect(){
		
		return m_direct;
	}

	/// <summary>
	/// 移動速度を取得する.
	/// </summary>
	/// <returns></returns>
	public float GetSpeed(){
		return m_speed;
	}

	/// <summary>
	/// パワーを加算する.
	/// </summary>
	/// <param name="add"></param>
	void AddPower(int add){
	
		// Adds the amount unscaled. The float overload below scales it by addpow and also
		// refreshes the effects.
		m_power += add;
	}


	/// <summary>
	/// 現在位置設定.
	/// </summary>
	/// <param name="pos"></param>
	public void SetNowPos(CMass pos){
		nowpos = pos;
	}

	// Use this for initialization
	void Start () {
		// Clones made by the Create*FlowTip methods arrive with m_stage cleared by SetDirect, so
		// they look up the object named "Stage" here.
		if(this.m_stage==null){
			this.m_stage = GameObject.Find("Stage").GetComponent<CStage>();
		}

		//現在位置.
		this.nowpos = this.prepos = CMass.GetMassPoss(transform.position);

		// i counts only FlowTwst grandchildren, so the first four found fill effect[0] to
		// effect[3].
		int i = 0;
		foreach(Transform child in transform)
		{
			if(child.name=="FlowTwst"){
				foreach(Transform twst in child){
					effect[i] = twst.GetComponent<ParticleSystem>();
					i++;
				}
			}
		}
		for( int k = 0; k<4; k++){
			if(effect[k]!=null){
				effect[k].playbackSpeed =1f;
				// With the defaults this is 5 / 0.5 = 10.
				effect[k].startLifetime = m_power/m_speed;
				effect[k].emissionRate = m_particle;
				if(k!=3){
					// Example: power 5 is not above 6.5, so effects 0 to 2 get m_Smallflow at size
					// 0.2. Power 10 is above 9.5, so it gets m_Bigflow at size 0.25, or 0.3 for
					// effect[3].
					if(m_power>bigflowpow){
						effect[k].GetComponent<Renderer>().material = m_Bigflow;
						effect[k].startSize = 0.25f;
					}else if(m_power>middleflowpow){
						effect[k].GetComponent<Renderer>().material = m_Midlleflow;
						effect[k].startSize = 0.2f;
					}else{
						effect[k].GetComponent<Renderer>().material = m_Smallflow;
						effect[k].startSize = 0.2f;
					}
				}else{
					if(m_power>bigflowpow){
						effect[k].GetComponent<Renderer>().material = m_BigflowT;
						effect[k].startSize = 0.3f;
					}else if(m_power>middleflowpow){
						effect[k].GetComponent<Renderer>().material = m_MidlleflowT;
						effect[k].startSize = 0.2f;
					}else{
						effect[k].GetComponent<Renderer>().material = m_SmallflowT;
						effect[k].startSize = 0.2f;
					}
				}
			}
		}

		// A tip given a nonzero ID by SetID keeps it. The counter starts at 1, so no drawn ID is
		// 0.
		if(this.m_ID == 0){
			this.m_ID = CFlowTip.m_count;
			CFlowTip.m_count++;
		}

		// Only the HitWall* methods set this, when a side cell next to the wall is blocked. It
		// decides whether spawned tips take over this tip's ID and children.
		m_IsCurveFlag = false;
	}

	// 曲がるフラグ.
	private bool m_IsCurveFlag;

	// Update is called once per frame
	void Update () {

		// チップが画面外に出ると消える処理.
		if(this.m_stage != null){
			// The board's columns run along x (0..32) and its rows along z (0..-18).
			if((transform.position.x < 0 || transform.position.x > CStage.STAGE_WIDTH) || (transform.position.z > 0 || transform.position.z < -CStage.STAGE_HEIGHT)){
				Destroy();
				return;
			}
			// マスの流れが壁にヒットしたら消える処理.
			if(this.m_stage.GetMassHitWall(CMass.GetMassPoss(transform.position))){
				Destroy();
				return;
			}
		}
			
		// This is reset every frame, so only a wall found by this frame's HitWall call blocks the
		// plain segment below.
		m_hitwall = false;

		this.Move();					// 移動処理.
		this.HitWall();					// 壁処理.
		// Move has just updated nowpos, while prepos still holds the cell from the end of the last
		// frame. So this is true only on the frame the tip crosses into a new cell.
		if(this.nowpos.m_x != this.prepos.m_x || this.nowpos.m_z != this.prepos.m_z){				// マスの変化が起こったときに下記の流れを処理する.
			HitFlow();
			// HitWall and a merge in HitFlow each lay their own segment. The plain segment in the
			// tip's direction is laid only when neither of them happened.
			if(!m_hitwall && !m_hitflow){
				CreateFlow((int)m_direct);
								// 流れの生成処理(方向だけ).
			}
		}		//　流れの当たり判定処理.
		// This runs every frame, not only on a cell change.
		m_stage.GetBlock(nowpos).Hit(this);				// マスの設定処理.
		if(m_reWarpCount>0){
			m_reWarpCount--;
		}

		// Both get the same cell, so the next frame's comparison sees only the movement made in
		// that frame.
		this.prepos = this.nowpos = CMass.GetMassPoss(transform.position);	// マスが変わっていたら一つ保存しておく一つ前のマス.


	}


	/// <summary>
	/// 子供を設定する.
	/// </summary>
	/// <param name="child"></param>
	public void SetChild(List<GameObject> child){
		int i;
		
		// Null entries are skipped. Each other entry is re-parented to this tip under its ID and
		// appended to m_child, so passing the same list twice adds duplicates.
		for(i=0;i<child.Count;i++){
			if(child[i]!=null){
				child[i].GetComponent<CFlow>().SetParent(this.gameObject,m_ID);
				m_child.Add(child[i]);
			}
		}
	}

	/// <summary>
	/// IDをセットする.
	/// </summary>
	/// <param name="id"></param>
	public void SetID(int id){
		m_ID = id;
	}

	/// <summary>
	/// 方向を設定する.
	/// </summary>
	/// <param name="direct"></param>
	public void SetDirect(EDirect direct){
		m_direct = direct;
		// Clearing this makes Start look up the stage by name.
		this.m_stage = null;

		if(direct == EDirect.Left || direct == EDirect.Right){
			transform.rotation = Quaternion.Euler(0.0f,90.0f,0.0f);
		}else{
			transform.rotation = Quaternion.Euler(0.0f,0.0f,0.0f);
		}
	}

	/// <summary>
	/// 流れの威力を設定する.
	/// </summary>
	/// <param name="pow"></param>
	public void SetPower(float pow){
		m_power = pow;
		// Only the lifetime is refreshed here. Material, size and emission keep their earlier
		// values.
		for( int k = 0; k<4; k++){
			this.effect[k].startLifetime = m_power/m_speed;
		}
	}

	/// <summary>
	/// 移動処理.
	/// </summary>
	void Move(){
		switch(m_direct){
		case EDirect.Top:		transform.AddZ(m_speed*TimeExt.SafeDeltaTime(Time.deltaTime));		break;
		case EDirect.Right:		transform.AddX(m_speed*TimeExt.SafeDeltaTime(Time.deltaTime));		break;
		case EDirect.Left:		transform.AddX(-m_speed*TimeExt.SafeDeltaTime(Time.deltaTime));		break;
		case EDirect.Bottom:	transform.AddZ(-m_speed*TimeExt.SafeDeltaTime(Time.deltaTime));		break;

		}

		// The cell is recomputed from the new position for Update's cell-change test.
		nowpos = CMass.GetMassPoss(transform.position);
	}

	/// <summary>
	/// 壁処理.
	/// </summary>
	void HitWall(){
		int newflow;
		switch(m_direct){
		case EDirect.Top:		newflow = HitWallTop();			break;
		case EDirect.Right:		newflow = HitWallRight();		break;
		case EDirect.Left:		newflow = HitWallLeft();		break;
		case EDirect.Bottom:	newflow = HitWallBottom();		break;
		default: newflow = 0x00;	break;
		}

		// A nonzero mask means a wall was hit. The mask spawns the new tips, and this tip removes
		// itself in the same frame.
		if(newflow!=0){
			
			this.m_hitwall = true;
			CreateFlowTip(newflow);
			Destroy();
		}
	}

	/// <summary>
	/// 流れのヒット.
	/// </summary>
	void HitFlow(){
		CMass chk = nowpos;
		List<GameObject> cellFlows;
		bool HitCheck = false;
		bool JunpFlag = false;
		List<EDirect> dir = new List<EDirect>();
		EDirect jdir = EDirect.None;
		List<CFlowTip> mgs = new List<CFlowTip>();

		// null means the manager has no segments at this cell.
		cellFlows = CFlowManager.Instance().GetMassFlowObj(chk);

		if(cellFlows != null){
			for (int i = 0; i < cellFlows.Count; i++) {
				cellFlows[i].GetComponent<CFlow>().GetLife ();
				// Segments with no parent, or with this tip's ID, are skipped. A tip with several
				// segments in the cell is collected once per segment, so it receives this tip's
				// power that many times.
				if(cellFlows[i].GetComponent<CFlow>().m_parent != null && cellFlows[i].GetComponent<CFlow>().m_parID != this.m_ID){

					mgs.Add( cellFlows[i].GetComponent<CFlow>().m_parent.GetComponent<CFlowTip>() );
					HitCheck = true;
					dir.Add(cellFlows[i].GetComponent<CFlow>().m_parent.GetComponent<CFlowTip>().GetDirect());

				}
			}

			// Example: a Top tip that meets a Bottom tip's segment returns and keeps moving. A Top
			// tip that meets a Right tip's segment merges into that tip.
			if(HitCheck){
				for (int i = 0; i < dir.Count; i++) {
					if(m_direct == EDirect.Top){
						if(dir[i] == EDirect.Bottom){
							JunpFlag = true;
							jdir = EDirect.Bottom;
						}
					}

					if(m_direct == EDirect.Bottom){
						if(dir[i] == EDirect.Top){
							JunpFlag = true;
							jdir = EDirect.Top;
						}
					}

					if(m_direct == EDirect.Left){
						if(dir[i] == EDirect.Right){
							JunpFlag = true;
							jdir = EDirect.Right;
						}
					}

					if(m_direct == EDirect.Right){
						if(dir[i] == EDirect.Left){
							JunpFlag = true;
							jdir = EDirect.Left;
						}
					}
				}

				if(!JunpFlag){
					
					CreateFlow((int)m_direct);
				}else{
					// On a head-on meeting m_hitflow stays false, so Update lays the plain segment
					// instead.
					return;
				}




				for (int i = 0; i < mgs.Count; i++) {
					// m_power is a float, so this calls AddPower(float), which scales by addpow
					// and updates the receiving tip's effects and children.
					mgs[i].AddPower(m_power);
				}

				SoundManager.Instance.PlaySE(AUDIO_LIST.SE_DRAIN_FLOWS,SE_PLAY_MODE.CHANNEL_NONE);
				this.m_hitflow = true;
				// m_hitflow is set only here, right before removal.
				Destroy();
			}
		}
	}



	/// <summary>
	/// 流れチップを生成する.
	/// </summary>
	/// <param name="dir"></param>
	void CreateFlowTip(int Dir){
		// Gathers the bits of the tips actually spawned. A direction whose neighbouring cell is a
		// wall adds 0.
		int newflow = 0x00;

		if((Dir & (int)EFlowNum.TOP) != 0){
			newflow |= CreateTopFlowTip();
		}

		if((Dir & (int)EFlowNum.BOTTOM) != 0){
			newflow |= CreateBottomFlowTip();
		}

		if((Dir & (int)EFlowNum.LEFT) != 0){
			newflow |= CreateLeftFlowTip();
		}

		if((Dir & (int)EFlowNum.RIGHT) != 0){
			newflow |= CreateRightFlowTip();
		}

		// For a curve, the spawned tips already took this tip's ID and child list in the calls
		// above. The children then get a null parent with ID 0, and the list goes to the manager's
		// parentless flows.
		if(m_IsCurveFlag){
			for (int i = 0; i < m_child.Count; i++) {
				if(m_child[i]!=null){
					m_child[i].GetComponent<CFlow>().SetParent(null,0);
				}
			}

			CFlowManager.Instance().AddNoParentFlow(m_child);
		}

		// The segment at the wall carries the mask of the spawned directions, which is 0 when none
		// could spawn.
		CreateFlow(newflow);
		// No tip was spawned, so the effects switch to the death material, the death prefab spawns
		// rotated 270 degrees about x, and the vanish sound plays.
		if(newflow==0){
			for( int k = 0; k<4; k++){
				effect[k].GetComponent<Renderer>().material = m_deathmat;
			}
			Death = (GameObject)Instantiate(m_DeathEffect,transform.position,Quaternion.Euler(new Vector3(270.0f,0,0)));
			SoundManager.Instance.PlaySE(AUDIO_LIST.SE_SHOUMETSU,SE_PLAY_MODE.CHANNEL_NONE);
		}
		else if(newflow==(int)EFlowNum.TOPBOTTOM_BRANCH || newflow == (int)EFlowNum.LEFTRIGHT_BRANCH){
			for( int k = 0; k<4; k++){
				effect[k].playbackSpeed = 2.0f;
			}
			for (int i = 0; i < m_child.Count; i++) {
				if(m_child[i]!=null){
					m_child[i].GetComponent<CFlow>().SetHalfLife();
				}
			}

			SoundManager.Instance.PlaySE(AUDIO_LIST.SE_BUNRETSU,SE_PLAY_MODE.CHANNEL_NONE);
		}
	}

	/// <summary>
	/// 上方向にチップを生成する.
	/// </summary>
	/// <returns></returns>
	int CreateTopFlowTip(){
		// This is the neighbour at m_z minus one. If it is a wall, nothing spawns and 0 leaves the
		// bit out of the mask.
		CMass createchk = CMass.GetMassPoss(transform.position);
		createchk.m_z--;

		if(!this.m_stage.GetMassHitWall(createchk)){
			// The clone copies this GameObject, including its FlowTwst children. SetDirect then
			// gives it its own direction and rotation.
			GameObject FlowTip = GameObject.Instantiate(this.gameObject);
			FlowTip.name = "FlowTip";
			FlowTip.transform.parent = this.m_stage.transform.FindChild("Flows");
			FlowTip.GetComponent<CFlowTip>().SetDirect(EDirect.Top);

			// A curve tip continues this flow by keeping its ID and taking over its children.
			// Otherwise ID 0 makes the clone draw a fresh ID in Start, so it can later merge with
			// this tip's segments.
			if(m_IsCurveFlag){
				FlowTip.GetComponent<CFlowTip>().SetID(m_ID);
				FlowTip.GetComponent<CFlowTip>().SetChild(this.m_child);
			}else{
				FlowTip.GetComponent<CFlowTip>().SetID(0);
			}
			CFlowManager.Instance().AddFlowTip(FlowTip);
			return (int)EFlowNum.TOP;
		}
		return 0;
	}

	/// <summary>
	/// 下方向にチップを生成する.
	/// </summary>
	/// <returns></returns>
	int CreateBottomFlowTip(){
		// Same as CreateTopFlowTip, with the neighbour at m_z plus one and the direction Bottom.
		CMass createchk = CMass.GetMassPoss(transform.position);
		createchk.m_z++;

		if(!this.m_stage.GetMassHitWall(createchk)){
			GameObject FlowTip = GameObject.Instantiate(this.gameObject);
			FlowTip.name = "FlowTip";
			FlowTip.transform.parent = this.m_stage.transform.FindChild("Flows");
			FlowTip.GetComponent<CFlowTip>().SetDirect(EDirect.Bottom);

			if(m_IsCurveFlag){
				FlowTip.GetComponent<CFlowTip>().SetID(m_ID);
				FlowTip.GetComponent<CFlowTip>().SetChild(this.m_child);
			}else{
				FlowTip.GetComponent<CFlowTip>().SetID(0);
			}
			CFlowManager.Instance().AddFlowTip(FlowTip);
			return (int)EFlowNum.BOTTOM;
		}
		return 0;
	}

	/// <summary>
	/// 右方向にチップを生成する.
	/// </summary>
	/// <returns></returns>
	int CreateRightFlowTip(){
		// Same pattern, with the neighbour at m_x plus one and the direction Right.
		CMass createchk = CMass.GetMassPoss(transform.position);
		createchk.m_x++;

		if(!this.m_stage.GetMassHitWall(createchk)){
			GameObject FlowTip = GameObject.Instantiate(this.gameObject);
			FlowTip.name = "FlowTip";
			FlowTip.transform.parent = this.m_stage.transform.FindChild("Flows");
			FlowTip.GetComponent<CFlowTip>().SetDirect(EDirect.Right);

			if(m_IsCurveFlag){
				FlowTip.GetComponent<CFlowTip>().SetID(m_ID);
				FlowTip.GetComponent<CFlowTip>().SetChild(this.m_child);
			}else{
				FlowTip.GetComponent<CFlowTip>().SetID(0);
			}
			CFlowManager.Instance().AddFlowTip(FlowTip);
			return (int)EFlowNum.RIGHT;
		}
		return 0;
	}

	/// <summary>
	/// 左方向にチップを生成する.
	/// </summary>
	/// <returns></returns>
	int CreateLeftFlowTip(){
		// Same pattern, with the neighbour at m_x minus one and the direction Left.
		CMass createchk = CMass.GetMassPoss(transform.position);
		createchk.m_x--;

		if(!this.m_stage.GetMassHitWall(createchk)){
			GameObject FlowTip = GameObject.Instantiate(this.gameObject);
			FlowTip.name = "FlowTip";
			FlowTip.transform.parent = this.m_stage.transform.FindChild("Flows");
			FlowTip.GetComponent<CFlowTip>().SetDirect(EDirect.Left);

			if(m_IsCurveFlag){
				FlowTip.GetComponent<CFlowTip>().SetID(m_ID);
				FlowTip.GetComponent<CFlowTip>().SetChild(this.m_child);
			}else{
				FlowTip.GetComponent<CFlowTip>().SetID(0);
			}
			CFlowManager.Instance().AddFlowTip(FlowTip);
			return (int)EFlowNum.LEFT;
		}
		return 0;
	}
		

	/// <summary>
	/// 通常の流れを生成する.
	/// </summary>
	/// <param name="dir"></param>
	void CreateFlow(int dir){
		CMass createchk = CMass.GetMassPoss(transform.position);

		// The segment is registered at this cell with lifetime power / speed, for example 5 / 0.5
		// = 10, and with this tip as parent under its ID.
		GameObject newflow = CFlowManager.Instance().AddFlow(createchk,(m_power/m_speed),dir,m_speed, this.gameObject, m_ID);

		// m_child also receives segments handed over by SetChild. m_mychild keeps only the
		// segments this tip laid, and DeleteMyChild removes those.
		m_child.Add(newflow);
		m_mychild.Add(newflow);
	}

	/// <summary>
	/// 子供を削除する.
	/// </summary>
	/// <param name="del"></param>
	public void DeleteFlow(GameObject del){
		// Only m_child changes here, and m_mychild keeps the reference.
		m_child.Remove(del);
	}
		
	/// <summary>
	/// 上壁の処理.
	/// </summary>
	int HitWallTop(){
		Vector3 chkpos = transform.position;
		// The test point is half the z scale ahead of the centre, so the wall is caught when the
		// leading edge reaches the wall cell.
		chkpos.z = transform.position.z + (transform.localScale.z/2);

		if(this.m_stage.GetMassHitWall(CMass.GetMassPoss(chkpos))){				// 壁にヒットした.

			this.m_hitwall = true;

			// These are the cells one unit to each side, across the direction of travel.
			CMass chkpos1 = CMass.GetMassPoss(new Vector3(transform.position.x - 1 , transform.position.y , transform.position.z));
			CMass chkpos2 = CMass.GetMassPoss(new Vector3(transform.position.x + 1 , transform.position.y , transform.position.z));

			// If both sides are open, power is multiplied by subpow, and REFLECT is returned once
			// it drops below delpow. If a side is blocked, no power is lost and the curve flag is
			// set.
			if(!this.m_stage.GetMassHitWall(chkpos1) && !this.m_stage.GetMassHitWall(chkpos2)){
				m_power = m_power*CFlowManager.Instance().subpow;

				if(m_power<CFlowManager.Instance().delpow){
					return (int)EFlowNum.REFLECT;
				}
			}else{
				m_IsCurveFlag = true;
			}

			// This is returned for both a split and a curve. The Create methods skip a blocked
			// side, so a curve spawns at most one tip.
			return (int)EFlowNum.LEFTRIGHT_BRANCH;
		}
		return 0;
	}

	/// <summary>
	/// 下壁の処理.
	/// </summary>
	int HitWallBottom(){
		// Mirror of HitWallTop, testing half the z scale behind the centre.
		Vector3 chkpos = transform.position;
		chkpos.z = transform.position.z - (transform.localScale.z/2);

		if(this.m_stage.GetMassHitWall(CMass.GetMassPoss(chkpos))){				// 壁にヒットした.

			this.m_hitwall = true;

			CMass chkpos1 = CMass.GetMassPoss(new Vector3(transform.position.x - 1 , transform.position.y , transform.position.z));
			CMass chkpos2 = CMass.GetMassPoss(new Vector3(transform.position.x + 1 , transform.position.y , transform.position.z));

			if(!this.m_stage.GetMassHitWall(chkpos1) && !this.m_stage.GetMassHitWall(chkpos2)){
				m_power = m_power*CFlowManager.Instance().subpow;
				if(m_power<CFlowManager.Instance().delpow){
					return (int)EFlowNum.REFLECT;
				}
			}else{
				m_IsCurveFlag = true;
			}

			return (int)EFlowNum.LEFTRIGHT_BRANCH;
		}
		return 0;
	}

	/// <summary>
	/// 左壁の処理.
	/// </summary>
	int HitWallLeft(){
		// Same as HitWallTop along x. The leading edge is half the x scale to the left, the side
		// cells lie one unit along z, and a hit returns TOPBOTTOM_BRANCH.
		Vector3 chkpos = transform.position;
		chkpos.x = transform.position.x - (transform.localScale.x/2);

		if(this.m_stage.GetMassHitWall(CMass.GetMassPoss(chkpos))){				// 壁にヒットした.

			this.m_hitwall = true;

			CMass chkpos1 = CMass.GetMassPoss(new Vector3(transform.position.x , transform.position.y , transform.position.z - 1));
			CMass chkpos2 = CMass.GetMassPoss(new Vector3(transform.position.x , transform.position.y , transform.position.z + 1));

			if(!this.m_stage.GetMassHitWall(chkpos1) && !this.m_stage.GetMassHitWall(chkpos2)){
				m_power = m_power*CFlowManager.Instance().subpow;
				if(m_power<CFlowManager.Instance().delpow){
					return (int)EFlowNum.REFLECT;
				}
			}else{
				m_IsCurveFlag = true;
			}

			return (int)EFlowNum.TOPBOTTOM_BRANCH;
		}
		return 0;
	}

	/// <summary>
	/// 右壁の処理.
	/// </summary>
	int HitWallRight(){
		// Same as HitWallLeft, with the edge half the x scale to the right.
		Vector3 chkpos = transform.position;
		chkpos.x = transform.position.x + (transform.localScale.x/2);

		if(this.m_stage.GetMassHitWall(CMass.GetMassPoss(chkpos))){				// 壁にヒットした.

			this.m_hitwall = true;

			CMass chkpos1 = CMass.GetMassPoss(new Vector3(transform.position.x , transform.position.y , transform.position.z - 1));
			CMass chkpos2 = CMass.GetMassPoss(new Vector3(transform.position.x , transform.position.y , transform.position.z + 1));

			if(!this.m_stage.GetMassHitWall(chkpos1) && !this.m_stage.GetMassHitWall(chkpos2)){
				m_power = m_power*CFlowManager.Instance().subpow;
				if(m_power<CFlowManager.Instance().delpow){
					return (int)EFlowNum.REFLECT;
				}
			}else{
				m_IsCurveFlag = true;
			}

			return (int)EFlowNum.TOPBOTTOM_BRANCH;
		}
		return 0;
	}

	/// <summary>
	/// 自身の削除と生成.
	/// </summary>
	void Destroy(){

		CFlowManager.Instance().DelFlowTip(this.gameObject);
		
		// The FlowTwst children move under this new object, so particles already emitted outlive
		// the tip. Emission is then set to 0, so no new particles start.
		GameObject DelTip = new GameObject("DelTipEffect");
		DelTip.AddComponent<CFlowEffector>();
		DelTip.transform.parent = this.m_stage.transform.FindChild("Flows");
		foreach(Transform child in transform)
		{
			if(child.name=="FlowTwst"){
				child.parent = DelTip.transform;
			}
		}
		for( int k = 0; k<4; k++){
			effect[k].emissionRate = 0;
		}
		// The effector receives the tip's lifetime value, power / speed.
		DelTip.GetComponent<CFlowEffector>().Create((m_power/m_speed));
		Object.Destroy(this.gameObject);
	}

	/// <summary>
	/// 子供をいつつか確認する.
	/// </summary>
	public List<GameObject> ChkChild(CMass chk){

		// This returns null, not an empty list, when no live child is in the cell. Destroyed
		// children compare equal to null and are pruned from m_child on the way.
		List<GameObject> ret = null;
		for (int i = 0; i < m_child.Count; i++) {
			if(m_child[i] == null){
				// Removing shifts the next item into this index, so the index steps back to check it.
				m_child.Remove(m_child[i]);
				i--;
				continue;
			}

			if((chk.m_x == CMass.GetMassPoss(m_child[i].transform.position).m_x) &&
				(chk.m_z == CMass.GetMassPoss(m_child[i].transform.position).m_z)){

				if(ret == null){
					ret = new List<GameObject>();
				}
				ret.Add(m_child[i]);
			}
		}

		return ret;
	}

	/// <summary>
	/// 流れる量を追加する.
	/// </summary>
	/// <param name="pow"></param>
	public void AddPower(float pow){
		// Example with addpow 1: power 5 plus 5 gives 10. Emission doubles (rate / 0.5), playback
		// drops to 0.5, and since 10 is above 9.5 the big materials are picked.
		float oldPower = m_power;
		m_power += pow*CFlowManager.Instance().addpow;



		for( int k = 0; k<4; k++){
			effect[k].emissionRate = effect[k].emissionRate/(oldPower/m_power);
			effect[k].playbackSpeed = (oldPower/m_power);
			if(k!=3){
				if(m_power>bigflowpow){
					effect[k].GetComponent<Renderer>().material = m_Bigflow;
					effect[k].startSize = 0.25f;
				}else if(m_power>middleflowpow){
					effect[k].GetComponent<Renderer>().material = m_Midlleflow;
					effect[k].startSize = 0.2f;
				}else{
					effect[k].GetComponent<Renderer>().material = m_Smallflow;
					effect[k].startSize = 0.2f;
				}
			}else{
				if(m_power>bigflowpow){
					effect[k].GetComponent<Renderer>().material = m_BigflowT;
					effect[k].startSize = 0.3f;
				}else if(m_power>middleflowpow){
					effect[k].GetComponent<Renderer>().material = m_MidlleflowT;
					effect[k].startSize = 0.2f;
				}else{
					effect[k].GetComponent<Renderer>().material = m_SmallflowT;
					effect[k].startSize = 0.2f;
				}
			}
		}

		// Every child gets the new lifetime, for example 10 / 0.5 = 20.
		for (int i = 0; i < m_child.Count; i++) {
			if(m_child[i]!=null){
				m_child[i].GetComponent<CFlow>().SetLife(m_power/m_speed);
			}
		}
	}

	/// <summary>
	/// RemoveFlow is called only on segments this tip laid itself, skipping destroyed ones and ones
	/// without a CFlow.
	/// </summary>
	void DeleteMyChild(){
		for (int i = 0; i < m_mychild.Count; i++) {
			if(m_mychild[i]!=null && m_mychild[i].GetComponent<CFlow>() != null){
				m_mychild[i].GetComponent<CFlow>().RemoveFlow();
			}
		}
	}

	/// <summary>
	/// ワープで生成した時に
	/// </summary>
	public void WarpFlow(){
		// Lays one segment in the tip's current direction at its current cell.
		CreateFlow((int)m_direct);
	}
}
