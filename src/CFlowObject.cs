/*
 * Moves an energy object along the flow grid each frame. HitFlow turns the flow under it into a
 * per-frame speed, and Move applies that speed axis by axis where no wall blocks. HitGoal counts
 * the object and destroys it once it reaches a goal cell. Speed is cleared at the end of every
 * Move. prespeed carries the last speed into the next frame, so split flows and all-direction
 * cells keep their heading. One child is stored as a particle that is scattered when movement
 * starts and recentred when it stops.
 */
using UnityEngine;

public class CFlowObject : MonoBehaviour {
	const int FLOWOBJECT_PERTICLEMAX = 1;
	[SerializeField]
	[Header("流れの速度の減衰量")]
	private float weight;

	static CStage m_stage;

	CBaseBlock m_goal;

	[SerializeField]
	Vector2 speed;
	[SerializeField]
	Vector2 prespeed;
	static int count;
	[SerializeField]
	int id;
	bool move;
	bool premove;

	public int m_isWarpNowCount = 0;
	[SerializeField]
	GameObject EnergyEffect;
	void Start () {
		// Objects alternate id 0 and 1 in creation order. This count is shared by all instances
		// and never reset here.
		id			= count % 2;
		move		= false;
		premove		= false;
		prespeed	= speed		= Vector2.zero;
		count++;

		if(m_stage == null){
			m_stage = GameObject.Find("Stage").GetComponent<CStage>();
		}
		int i = 0;
		foreach (Transform child in transform)
		{
			// Children are stored in hierarchy order. The array holds FLOWOBJECT_PERTICLEMAX
			// entries.
			flownow[i] = child.gameObject;
			i++;
		}

		transform.SetY(0.1f);
	}

	static int MaxGoalEffect = 3;
	private GameObject[] flownow = new GameObject[FLOWOBJECT_PERTICLEMAX];
	bool isAllDirect;
	void Update () {
		if(move){
			transform.GetComponent<MeshRenderer>().enabled = false;
		}else{
			transform.GetComponent<MeshRenderer>().enabled = true;
		}

		HitFlow();
		Move();
		HitGoal();

		premove = move;

		// Runs after movement, so the block hit is the one the object ends this frame on.
		m_stage.GetBlock(CMass.GetMassPoss(transform.position)).Hit(this);

		// Counts down by one per frame while positive. Other code can set it to mark a warp in
		// progress.
		if (m_isWarpNowCount > 0) m_isWarpNowCount--;

	}
	/// <summary>
	/// 流れの当たり判定のメソッド
	/// </summary>
	void HitFlow(){
		SFlowVector flow = CFlowManager.Instance().GetFlowVec(CMass.GetMassPoss(transform.position));
		// Any mask other than 0x0f sets each axis from its direction bits.
		if(flow.direct != 0x0f)
		{
			if((flow.direct & (int)EDirect.Top) != 0 && (flow.direct & (int)EDirect.Bottom) != 0){
				// Id 0 moves positive and id 1 moves negative on a two-way axis. Example: speed 2,
				// weight 0.5, dt 1/60 gives +0.0167 or -0.0167. A nonzero prespeed overrides this,
				// so an object already moving keeps its direction.
				speed.y = flow.speed * (1-id*2) * weight * TimeExt.SafeDeltaTime(Time.deltaTime);
				if(prespeed.y != 0){
					speed.y = prespeed.y;
				}
			}
			else if((flow.direct & (int)EDirect.Top) != 0){
				speed.y = flow.speed * weight * TimeExt.SafeDeltaTime(Time.deltaTime);
			}
			else if((flow.direct & (int)EDirect.Bottom) != 0){
				speed.y = flow.speed * (-1) * weight * TimeExt.SafeDeltaTime(Time.deltaTime);
			}

			if((flow.direct & (int)EDirect.Left) != 0 && (flow.direct & (int)EDirect.Right) != 0){
				speed.x = flow.speed * (1-id*2) * weight * TimeExt.SafeDeltaTime(Time.deltaTime);
				if(prespeed.x != 0){
					speed.x = prespeed.x;
				}
			}
			else if((flow.direct & (int)EDirect.Right)  != 0){
				speed.x = flow.speed * weight * TimeExt.SafeDeltaTime(Time.deltaTime);
			}
			else if((flow.direct & (int)EDirect.Left) != 0){
				speed.x = flow.speed * (-1) * weight * TimeExt.SafeDeltaTime(Time.deltaTime);
			}
			// Flow on both axes at once is reduced to one axis by FlowCrossMove.
			if(speed.x != 0 && speed.y != 0){
				FlowCrossMove();
			}
			 
			isAllDirect = false;
		}
		else if(!isAllDirect){
			if(prespeed.y != 0){
				CMass mass = CMass.GetMassPoss(transform.position);
				mass.m_x++;
				if(m_stage.GetMassHitWall(mass))
				{
					speed.x = flow.speed * (-1) * weight * TimeExt.SafeDeltaTime(Time.deltaTime);
				}
				else
				{
					speed.x = flow.speed * weight * TimeExt.SafeDeltaTime(Time.deltaTime);
				}
			}else{
				CMass mass = CMass.GetMassPoss(transform.position);
				mass.m_z--;
				if(m_stage.GetMassHitWall(mass))
				{
					speed.y = flow.speed * (-1) * weight * TimeExt.SafeDeltaTime(Time.deltaTime);
				}
				else
				{
					speed.y = flow.speed * weight * TimeExt.SafeDeltaTime(Time.deltaTime);
				}
			}
			isAllDirect = true;
		}else{
			// Later frames on the same 0x0f cell just repeat last frame's speed.
			speed = prespeed;
		}
	}
	/// <summary>
	/// 移動メソッド
	/// </summary>
	void Move(){
		// HitWall_X/Y return true when the path is free, so each axis moves only if its next cell
		// is not a wall.
		if( HitWall_X()){
			transform.AddX(speed.x);
		}
		if( HitWall_Y()){
			transform.AddZ(speed.y);
		}
		// Off a flow tip, the same step is tried a second time, so the object covers up to twice
		// the distance this frame.
		if(CFlowManager.Instance().GetFlowTip(CMass.GetMassPoss(transform.position)) == null)
		{
			if( HitWall_X()){
				transform.AddX(speed.x);
			}
			if( HitWall_Y()){
				transform.AddZ(speed.y);
			}
		}
		if(speed != Vector2.zero){
			move = true;
		}
		else{
			move = false;
		}
		// Snaps the axis it is not moving on to the cell centre, keeping it on the grid line.
		if(move){
			if(speed.x != 0){
				transform.position = new Vector3(transform.position.x,0.1f,CMass.GetPos(CMass.GetMassPoss(transform.position)).z);
			}else{
				transform.position = new Vector3(CMass.GetPos(CMass.GetMassPoss(transform.position)).x,0.1f,transform.position.z);
			}
		}
		else{
			InitChildPos();
		}
		// Only on the frame movement starts.
		if(premove != move && move){
			MoveChild();
		}
		Rotation();
		// Skipped while timeScale is 0, so a pause does not wipe out the remembered heading.
		if (Time.timeScale != 0) prespeed = speed;
		speed = Vector2.zero;
	}
	/// <summary>
	/// 壁と自分との当たり判定を取る（X方向）
	/// </summary>
	/// <returns><c>true</c>, if wa hit was walled, <c>false</c> otherwise.</returns>
	bool HitWall_X(){
		// Probes half a unit past the next position in the direction of travel, giving the
		// object's leading edge.
		Vector3 nextpos = transform.position;
		nextpos.x += speed.x;
		if(speed.x >= 0){
			nextpos += new Vector3(0.5f,0,0);
		}else{
			nextpos -= new Vector3(0.5f,0,0);
		}
		if(m_stage.GetMassHitWall(CMass.GetMassPoss(nextpos))){
			return false;
		}
		return true;
	}
	/// <summary>
	/// 壁と自分との当たり判定を取る（Y方向）
	/// </summary>
	/// <returns><c>true</c>, if wa hit was walled, <c>false</c> otherwise.</returns>
	bool HitWall_Y(){
		Vector3 nextpos = transform.position;
		nextpos.z += speed.y;
		if(speed.y >= 0){
			nextpos += new Vector3(0,0,0.5f);
		}else{
			nextpos -= new Vector3(0,0,0.5f);
		}
		if(m_stage.GetMassHitWall(CMass.GetMassPoss(nextpos))){
			return false;
		}
		return true;
	}
	/// <summary>
	/// 回転させるメソッド
	/// </summary>
	void Rotation(){
		if(speed.x != 0 && prespeed.x == 0){
			transform.rotation = Quaternion.Euler(0,90,0);
		}
		if(speed.y != 0 && prespeed.y == 0){
			transform.rotation = Quaternion.Euler(0,0,0);
		}
		// Spins 550 degrees per second about local z. A stopped object is reset upright below.
		transform.eulerAngles += new Vector3(0,0,550) * TimeExt.SafeDeltaTime(Time.deltaTime);
		if(speed == Vector2.zero){
			transform.rotation = Quaternion.Euler(0,0,0);
		}
	}
	/// <summary>
	/// ゴールとの当たり判定を取る
	/// </summary>
	void HitGoal(){
		EBlockIdentity blockId = m_stage.GetMassID(CMass.GetMassPoss(transform.position));
		if(blockId == EBlockIdentity.Goal){
			for(int s = 0; s < MaxGoalEffect ;s++ ) {
				GameObject.Instantiate(EnergyEffect, transform.position, transform.rotation);
			}
			SoundManager.Instance.PlaySE(AUDIO_LIST.SE_GOAL_ENERGY);
			// Score is counted before Destroy. Effects and sound use this frame's position.
			CGameManager.Instance().ObjectCountUp();
			Destroy(this.gameObject);
		}
	}
	void MoveChild(){
			for (int s = 0; s < FLOWOBJECT_PERTICLEMAX ;s++ ) {
				flownow[s].transform.rotation = Quaternion.Euler (0, 0, Random.Range (0, 360));
				flownow[s].transform.Translate(new Vector3(0,0.5f,0));
			}
	}
	void InitChildPos(){
			for (int s = 0; s < FLOWOBJECT_PERTICLEMAX ;s++ ) {
				flownow[s].transform.position = transform.localPosition;
			}
	}
	/// <summary>
	/// Keeps whichever single axis is free. If both are free, falls back to last frame's speed. If
	/// both are blocked, both components stay as they are.
	/// </summary>
	void FlowCrossMove(){
		if( HitWall_X() && !HitWall_Y()){
			speed.y = 0;
			return;
		}else if(!HitWall_X() && HitWall_Y()){
			speed.x = 0;
			return;
		}else if(HitWall_X() && HitWall_Y()){
			speed = prespeed;
		}
	}
}
