/*
 * Finite state machine that drives one current state for a controlled object. Update applies a
 * transition queued with SetNextState, then runs the current state's OnStay, and a non-null return
 * from OnStay switches state at once. Every switch calls OnExit on the old state, then OnEnter on
 * the new one with the old one as its predecessor. The event methods only forward to the current
 * state and do nothing while it is null. States written for a more derived controlled type are
 * wrapped in IStateHolder, and the generic IsNowState overload unwraps them again.
 */
using System;
using UnityEngine;

public class CStateMachine<Controlled>
{
	protected IState<Controlled> m_state; //現在のState
	/// <summary>
	/// Transition requested from outside; it is consumed at the start of the next Update and
	/// cleared, so only the latest request before that Update takes effect.
	/// </summary>
	protected IState<Controlled> m_nextState; //Updateの最初に呼ばれるState
    /// <summary>
    /// False until the first Update, which is when the constructor's initial state finally gets
    /// OnEnter.
    /// </summary>
    private bool m_isBegin = false;

	public CStateMachine(IState<Controlled> state = null)
	{
		m_state = state;
        m_isBegin = false;
	}
	
	/// <summary>
	/// ステートマシンを更新する
	/// 毎ループ1回だけ呼んでください
	/// </summary>
	/// <param name="controlled">Controlled.</param>
	public void Update(Controlled controlled)
	{
        // ステートを実行する前に一回だけステートの開始処理呼んでおく
        if (m_isBegin == false)
        {
            m_isBegin = true;
            if (m_state != null)
            {
                // The initial state is entered lazily on the first Update rather than in the
                // constructor, with whatever is pending in m_nextState passed as its predecessor.
                m_state.OnEnter(controlled, m_nextState);
            }
        }

        // 次のステートの設定が有効か
		if(m_nextState != null)
		{
            // A queued state replaces the current one before OnStay runs, so the new state gets
            // its first OnStay in this same frame.
            UpdateState(controlled, m_nextState);
			m_nextState = null;
		}

        // ステートを実行
        if (m_state != null)
		{
            IState<Controlled> nextState = m_state.OnStay(controlled);
			if(nextState != null)
			{
				// The switch happens immediately, but the returned state's first OnStay only runs
				// on the next Update.
				UpdateState(controlled, nextState);
			}
		}
	}

    public void UpdateState(Controlled controlled, IState<Controlled> state)
    {
        // 現在のステートを終了させ、新たなステートを開始する
        if (m_state != null)
        {
            // ステートの終了メソッドを呼ぶ
            m_state.OnExit(controlled);
        }
        // A null target is allowed: the old state still exits and the machine stays idle until a
        // state is set again.
        if (state != null)
        {
            // ステートの開始メソッドを呼ぶ
            state.OnEnter(controlled, m_state);
        }
        // Assigned last so OnEnter above can still be given the outgoing state as its predecessor.
        m_state = state;
    }

    /// <summary>
    /// 衝突したときの処理を実行する
    /// </summary>
    /// <param name="other">衝突した<see cref="Collision"/>.</param>
    public void OnCollisionEnter(Controlled controlled, Collision collision)
    {
        if (m_state != null)
        {
            m_state.OnCollisionEnter(controlled, collision);
        }
    }

    /// <summary>
    /// 衝突中の処理を実行する
    /// </summary>
    /// <param name="other">衝突した<see cref="Collision"/>.</param>
    public void OnCollisionStay(Controlled controlled, Collision collision)
    {
        if (m_state != null)
        {
            m_state.OnCollisionStay(controlled, collision);
        }
    }

    /// <summary>
    /// 衝突が終了したときの処理を実行する
    /// </summary>
    /// <param name="other">衝突した<see cref="Collision"/>.</param>
    public void OnCollisionExit(Controlled controlled, Collision collision)
    {
        if (m_state != null)
        {
            m_state.OnCollisionExit(controlled, collision);
        }
    }

    /// <summary>
    /// 接触したときの処理を実行する
    /// </summary>
    /// <param name="other">接触した<see cref="Collider"/>.</param>
    public void OnTriggerEnter(Controlled controlled, Collider collider)
    {
        if (m_state != null)
        {
            m_state.OnTriggerEnter(controlled, collider);
        }
    }

    /// <summary>
    /// 接触中の処理を実行する
    /// </summary>
    /// <param name="other">接触した<see cref="Collider"/>.</param>
    public void OnTriggerStay(Controlled controlled, Collider collider)
    {
        if (m_state != null)
        {
            m_state.OnTriggerStay(controlled, collider);
        }
    }

    /// <summary>
    /// 接触が終了したときの処理を実行する
    /// </summary>
    /// <param name="other">接触した<see cref="Collider"/>.</param>
    public void OnTriggerExit(Controlled controlled, Collider collider)
    {
        if (m_state != null)
        {
            m_state.OnTriggerExit(controlled, collider);
        }
    }

    /// <summary>
    /// 2D衝突したときの処理を実行する
    /// </summary>
    /// <param name="other">2D衝突した<see cref="Collision2D"/>.</param>
    public void OnCollisionEnter2D(Controlled controlled, Collision2D collision)
    {
        if (m_state != null)
        {
            m_state.OnCollisionEnter2D(controlled, collision);
        }
    }

    /// <summary>
    ///2D 衝突中の処理を実行する
    /// </summary>
    /// <param name="other">2D衝突した<see cref="Collision2D"/>.</param>
    public void OnCollisionStay2D(Controlled controlled, Collision2D collision)
    {
        if (m_state != null)
        {
            m_state.OnCollisionStay2D(controlled, collision);
        }
    }

    /// <summary>
    /// 2D 衝突が終了したときの処理を実行する
    /// </summary>
    /// <param name="other">2D衝突した<see cref="Collision2D"/>.</param>
    public void OnCollisionExit2D(Controlled controlled, Collision2D collision)
    {
        if (m_state != null)
        {
            m_state.OnCollisionExit2D(controlled, collision);
        }
    }

    /// <summary>
    /// 2D 接触したときの処理を実行する
    /// </summary>
    /// <param name="other">2D接触した<see cref="Collider2D"/>.</param>
    public void OnTriggerEnter2D(Controlled controlled, Collider2D collider)
    {
        if (m_state != null)
        {
            m_state.OnTriggerEnter2D(controlled, collider);
        }
    }

    /// <summary>
    /// 2D 接触中の処理を実行する
    /// </summary>
    /// <param name="other">2D接触した<see cref="Collider2D"/>.</param>
    public void OnTriggerStay2D(Controlled controlled, Collider2D collider)
    {
        if (m_state != null)
        {
            m_state.OnTriggerStay2D(controlled, collider);
        }
    }

    /// <summary>
    ///2D  接触が終了したときの処理を実行する
    /// </summary>
    /// <param name="other">2D接触した<see cref="Collider2D"/>.</param>
    public void OnTriggerExit2D(Controlled controlled, Collider2D collider)
    {
        if (m_state != null)
        {
            m_state.OnTriggerExit2D(controlled, collider);
        }
    }

    /// <summary>
    /// OnGUIのときの処理を実行する
    /// </summary>
    public void OnGUI(Controlled controlled)
    {
        if (m_state != null)
        {
            m_state.OnGUI(controlled);
        }
    }

    /// <summary>
    /// OnAnimatorMoveのときの処理を実行する
    /// </summary>
    /// <param name="other">OnAnimatorMove#モーションのRootが移動したとき</param>
    public void OnAnimatorMove(Controlled controlled)
    {
        if (m_state != null)
        {
            m_state.OnAnimatorMove(controlled);
        }
    }

    public void OnWillRenderObject(Controlled controlled)
    {
        if (m_state != null)
        {
            m_state.OnWillRenderObject(controlled);
        }
    }

	/// <summary>
	/// 現在の状態を取得する
	/// </summary>
	/// <returns>今の状態</returns>
	public IState<Controlled> GetNowState()
	{
		return m_state;
	}

	/// <summary>
	/// 今のステートの名前を文字列型で返す
	/// </summary>
	/// <returns>今のステートの名前</returns>
	public string GetNowStateName()
	{
		if (m_state == null) return string.Empty;
		// Default ToString yields the full type name, and nested classes use '+' in it; e.g.
		// "CPlayer+StateWalk" has '+' at index 7, and Substring(8) leaves "StateWalk". Without a
		// '+', index is -1 and Substring(0) keeps the whole name.
		string stateName = m_state.ToString();
		int index = stateName.LastIndexOf('+');
		if (index != stateName.Length)
		{
			stateName = stateName.Substring(index + 1);
		}

		return stateName;
	}

	/// <summary>
	/// 今のステートのType型を返す
	/// </summary>
	/// <returns>今のステートのType型</returns>
	public Type GetNowStateType()
	{
		// With no current state this reports the base state type instead of null, so callers can
		// compare types without a null check.
		if (m_state == null) return typeof(IState<Controlled>);
		return m_state.GetType();
	}

	/// <summary>
	/// 引数と状態が一致しているかどうか
	/// </summary>
	/// <returns>一致しているならtrue</returns>
    public bool IsNowState(IState<Controlled> state)
    {
        return m_state == state;
    }

    public bool IsNowState<SubControlled>(IState<SubControlled> state)
        where SubControlled : class, Controlled
    {
        // States queued through the generic SetNextState run wrapped in an IStateHolder, so a
        // plain reference comparison would never match them. The holder's inner state is compared
        // instead, and a current state that is not such a holder counts as no match.
        if (m_state as IStateHolder<SubControlled, Controlled> == null)
            return false;

        return (m_state as IStateHolder<SubControlled, Controlled>).IsEqual(state);
    }

	/// <summary>
	/// 次の状態を予約する
	/// </summary>
    /// <param name="state">次の状態</param>
    public void SetNextState(IState<Controlled> state)
    {
        m_nextState = state;
    }

    public void SetNextState<SubControll>(IState<SubControll> state)
        where SubControll : class, Controlled
    {
        // The holder adapts a state written for a more derived type: on each call it casts the
        // controlled object down with 'as' before forwarding to the inner state.
        m_nextState = new IStateHolder<SubControll, Controlled>(state);
    }
}
