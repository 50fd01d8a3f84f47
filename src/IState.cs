/*
 * Base classes for the states run by CStateMachine. IState records when it was entered and offers
 * empty virtual hooks for the per-frame step, entry, exit and Unity physics, GUI and rendering
 * events, so a state overrides only what it needs, and OnStay returning null means stay.
 * IStateHasStateMachine is a state that runs its own sub-machines, forwarding its frame step and
 * events to them with itself as their controlled object. IStateHolder wraps a state written for a
 * more derived controlled type so it can sit in a machine of the base type, casting the controlled
 * object down on each call.
 */
using UnityEngine;

/// <summary>
/// ステートクラスのベースクラス
/// </summary>
public class IState<Controlled>
{
    /// <summary>
    /// Time.time captured in OnEnter; overrides of OnEnter must call the base, or ElapsedTime
    /// counts from this field's default of zero.
    /// </summary>
    protected float m_enterStateTime;

    /// <summary>
    /// ステートが開始された時からの時間を取得する
    /// </summary>
    public float ElapsedTime
    {
        // Seconds since entry: entered at Time.time 3.0 and read at 4.5, this gives 1.5.
        get { return Time.time - m_enterStateTime; }
    }

    /// <summary>
    /// 状態に入る時に1回だけ実行される
    /// </summary>
    /// <param name="my">状態を設定したStateMachineのある自分のオブジェクト</param>
	public virtual void OnEnter(Controlled my, IState<Controlled> old)
	{
        m_enterStateTime = Time.time;
	}

    /// <summary>
    /// 状態に侵入して存在中1フレーム毎に実行される
    /// </summary>
    /// <param name="my">状態を設定したStateMachineのある自分のオブジェクト</param>
	/// <returns>次の状態</returns>
	public virtual IState<Controlled> OnStay(Controlled my)
	{
		// Null tells CStateMachine to keep this state; any non-null return makes it switch at
		// once.
		return null;
	}

    /// <summary>
    /// 状態から出る時に1回だけ実行される
    /// </summary>
    /// <param name="my">状態を設定したStateMachineのある自分のオブジェクト</param>
	public virtual void OnExit(Controlled my)
	{
	}

    /// <summary>
    /// 2D衝突したときの処理を実行する。
    /// 十分なデフォルト実装がなされている
    /// </summary>
    /// <param name="other">衝突した<see cref="Collision"/>.</param>
    public virtual void OnCollisionEnter2D(Controlled my, Collision2D collision)
    {
    }

    /// <summary>
    /// 2D衝突中の処理を実行する。
    /// 十分なデフォルト実装がなされている
    /// </summary>
    /// <param name="other">衝突した<see cref="Collision"/>.</param>
    public virtual void OnCollisionStay2D(Controlled my, Collision2D collision)
    {
    }

    /// <summary>
    /// 2D衝突が終了したときの処理を実行する。
    /// 十分なデフォルト実装がなされている
    /// </summary>
    /// <param name="other">衝突した<see cref="Collision"/>.</param>
    public virtual void OnCollisionExit2D(Controlled my, Collision2D collision)
    {
    }

    /// <summary>
    /// 2D接触したときの処理を実行する。
    /// 十分なデフォルト実装がなされている
    /// </summary>
    /// <param name="other">接触した<see cref="Collider"/>.</param>
    public virtual void OnTriggerEnter2D(Controlled my, Collider2D collider)
    {
    }

    /// <summary>
    /// 2D接触中の処理を実行する。
    /// 十分なデフォルト実装がなされている
    /// </summary>
    /// <param name="other">接触した<see cref="Collider"/>.</param>
    public virtual void OnTriggerStay2D(Controlled my, Collider2D collider)
    {
    }

    /// <summary>
    /// 2D接触が終了したときの処理を実行する。
    /// 十分なデフォルト実装がなされている
    /// </summary>
    /// <param name="other">接触した<see cref="Collider"/>.</param>
    public virtual void OnTriggerExit2D(Controlled my, Collider2D collider)
    {
    }

    /// <summary>
    /// The 3D physics hooks below are empty like the 2D ones; CStateMachine reaches them only
    /// through its own methods of the same names.
    /// </summary>
    public virtual void OnCollisionEnter(Controlled my, Collision collision)
    {
    }

    public virtual void OnCollisionStay(Controlled my, Collision collision)
    {
    }

    public virtual void OnCollisionExit(Controlled my, Collision collision)
    {
    }

    public virtual void OnTriggerEnter(Controlled my, Collider collider)
    {
    }

    public virtual void OnTriggerStay(Controlled my, Collider collider)
    {
    }

    public virtual void OnTriggerExit(Controlled my, Collider collider)
    {
    }

    public virtual void OnGUI(Controlled my)
    {
    }

    public virtual void OnAnimatorMove(Controlled my)
    {
    }

    public virtual void OnWillRenderObject(Controlled my)
    {
    }

    public virtual void OnDrawGizmos(Controlled my)
    {
    }

    public virtual void OnDrawGizmosSelected(Controlled my)
    {
    }
}

/// <summary>
/// 派生クラスを制御するのに必要な情報以上のものが必要なとき(下位で下位用ステートマシンを持つ時など)にIStateの代わりに派生させる
/// </summary>
/// <typeparam name="Controlled">このステートはクラスControlled、その派生クラス専用</typeparam>
/// <typeparam name="SubClass">このステートの派生クラス 派生クラスのインスタンスはトップクラスに渡す</typeparam>
//FSMに階層の概念を持たせる
public class IStateHasStateMachine<Controlled, SubClass> : IState<Controlled>
    where Controlled : class
    where SubClass : IStateHasStateMachine<Controlled, SubClass>
{
    /// <summary>
    /// Owning object, set on entry and refreshed each frame so sub-states can reach it through this
    /// state.
    /// </summary>
    protected Controlled m_controlled;
    /// <summary>
    /// Sub-machines driven by this state; while empty, the state behaves like a plain IState.
    /// </summary>
    protected CStateMachine<SubClass>[] m_stateMachines = new CStateMachine<SubClass>[0];

    #region override IState<Controlled>
    public override void OnEnter(Controlled controlled, IState<Controlled> beforeState)
    {
        base.OnEnter(controlled, beforeState);
        // Stored after base.OnEnter so the entry time is recorded first; the sub-machines get no
        // call here and enter their first states lazily on their own first Update.
        m_controlled = controlled;
    }

    public override IState<Controlled> OnStay(Controlled controlled)
    {
        m_controlled = controlled;
        // ステートマシンの実行
        foreach (CStateMachine<SubClass> stateMachine in m_stateMachines)
        {
            // Each sub-machine gets this state, cast to the concrete subclass, as its controlled
            // object; the constraint on SubClass is what lets the cast succeed.
            stateMachine.Update(this as SubClass);
        }

        // The base returns null, so this state never asks the parent machine to switch unless a
        // subclass overrides OnStay and returns something else.
        return base.OnStay(controlled);
    }

    public override void OnExit(Controlled controlled)
    {
        // The base exit runs before the sub-states exit; it is empty, so only the sub-state exits
        // do work unless a subclass adds more.
        base.OnExit(controlled);
        // ステートマシンの実行
        foreach (CStateMachine<SubClass> stateMachine in m_stateMachines)
        {
            // Only the current sub-states receive OnExit; the sub-machines themselves keep holding
            // those states.
            IState<SubClass> subState = stateMachine.GetNowState();
            if (subState != null)
            {
                subState.OnExit(this as SubClass);
            }
        }
    }

    public override void OnCollisionEnter2D(Controlled controlled, Collision2D collision)
    {
        // Events reach this state's own base hook first, then every sub-machine in array order;
        // the same pattern holds for each forwarding override below.
        base.OnCollisionEnter2D(controlled, collision);

        foreach (CStateMachine<SubClass> stateMachine in m_stateMachines)
        {
            stateMachine.OnCollisionEnter2D(this as SubClass, collision);
        }
    }

    public override void OnCollisionStay2D(Controlled controlled, Collision2D collision)
    {
        base.OnCollisionStay2D(controlled, collision);

        foreach (CStateMachine<SubClass> stateMachine in m_stateMachines)
        {
            stateMachine.OnCollisionStay2D(this as SubClass, collision);
        }
    }

    public override void OnCollisionExit2D(Controlled controlled, Collision2D collision)
    {
        base.OnCollisionExit2D(controlled, collision);

        foreach (CStateMachine<SubClass> stateMachine in m_stateMachines)
        {
            stateMachine.OnCollisionExit2D(this as SubClass, collision);
        }
    }

    public override void OnTriggerEnter2D(Controlled controlled, Collider2D collider)
    {
        base.OnTriggerEnter2D(controlled, collider);

        foreach (CStateMachine<SubClass> stateMachine in m_stateMachines)
        {
            stateMachine.OnTriggerEnter2D(this as SubClass, collider);
        }
    }

    public override void OnTriggerStay2D(Controlled controlled, Collider2D collider)
    {
        base.OnTriggerStay2D(controlled, collider);

        foreach (CStateMachine<SubClass> stateMachine in m_stateMachines)
        {
            stateMachine.OnTriggerStay2D(this as SubClass, collider);
        }
    }

    public override void OnTriggerExit2D(Controlled controlled, Collider2D collider)
    {
        base.OnTriggerExit2D(controlled, collider);
        foreach (CStateMachine<SubClass> stateMachine in m_stateMachines)
        {
            stateMachine.OnTriggerExit2D(this as SubClass, collider);
        }
    }

    public override void OnGUI(Controlled controlled)
    {
        base.OnGUI(controlled);

        foreach (CStateMachine<SubClass> stateMachine in m_stateMachines)
        {
            stateMachine.OnGUI(this as SubClass);
        }
    }

    public override void OnAnimatorMove(Controlled controlled)
    {
        base.OnAnimatorMove(controlled);

        foreach (CStateMachine<SubClass> stateMachine in m_stateMachines)
        {
            stateMachine.OnAnimatorMove(this as SubClass);
        }
    }

    public override void OnWillRenderObject(Controlled controlled)
    {
        base.OnWillRenderObject(controlled);
        
        foreach (CStateMachine<SubClass> stateMachine in m_stateMachines)
        {
            stateMachine.OnWillRenderObject(this as SubClass);
        }
    }
    #endregion
}

/// <summary>
/// 派生クラスでIStateを持たせたいとき用
/// </summary>
/// <typeparam name="SubControlled">このステートはクラスSubControlled,その派生クラス専用
/// 【注意!】Controlled=SubControlled</typeparam>
/// <typeparam name="Controlled"></typeparam>
public class IStateHolder<SubControlled, Controlled> : IState<Controlled>
    where SubControlled : class, Controlled 
{
	/// <summary>
	/// 保持しているステート
	/// </summary>
	private IState<SubControlled> m_state;

	/// <summary>
	/// A null inner state is accepted; the forwarding overrides then return early without effect.
	/// </summary>
	public IStateHolder(IState<SubControlled> state)
	{
		m_state = state;
	}

	/// <summary>
	/// 引数とステートが同じかどうか
	/// </summary>
	/// <param name="state"></param>
	/// <returns></returns>
	public bool IsEqual(IState<SubControlled> state)
	{
		// Reference equality with the inner state, used by CStateMachine's generic IsNowState.
		return m_state == state;
	}
    public override void OnEnter(Controlled controlled, IState<Controlled> beforeState)
    {
        if (m_state == null) return;
		IState<SubControlled> beforeSubState = null;
        // If the predecessor is a holder of the same type pair, its inner state is unwrapped and
        // passed on; any other predecessor reaches the inner state as null.
        IStateHolder<SubControlled, Controlled> holder = beforeState as IStateHolder<SubControlled, Controlled>;
        if (holder != null)
        {
            beforeSubState = holder.m_state;
        }

        // The 'as' cast yields null when the object is not a SubControlled, so the inner state
        // then receives null rather than an exception.
        m_state.OnEnter(controlled as SubControlled, beforeSubState);
    }

    public override IState<Controlled> OnStay(Controlled controlled)
    {
        // No inner state means no transition is requested.
        if (m_state == null) return null;
        IState<SubControlled> nextState = m_state.OnStay(controlled as SubControlled);
        if (nextState == null) return null;
        // A returned state is rewrapped in a new holder so the base-typed machine can run it;
        // every transition creates a new holder instance.
        return new IStateHolder<SubControlled, Controlled>(nextState);
    }

    public override void OnExit(Controlled controlled)
    {
        if (m_state == null) return;
        m_state.OnExit(controlled as SubControlled);
    }

    public override void OnCollisionEnter2D(Controlled controlled, Collision2D collision)
    {
        if (m_state == null) return;
        // Like the other hooks here, the event is passed on with the controlled object cast down
        // to SubControlled.
        m_state.OnCollisionEnter2D(controlled as SubControlled, collision);
    }

    public override void OnCollisionStay2D(Controlled controlled, Collision2D collision)
    {
        if (m_state == null) return;
        m_state.OnCollisionStay2D(controlled as SubControlled, collision);
    }

    public override void OnCollisionExit2D(Controlled controlled, Collision2D collision)
    {
        if (m_state == null) return;
        m_state.OnCollisionExit2D(controlled as SubControlled, collision);
    }

    public override void OnTriggerEnter2D(Controlled controlled, Collider2D collider)
    {
        if (m_state == null) return;
        m_state.OnTriggerEnter2D(controlled as SubControlled, collider);
    }

    public override void OnTriggerStay2D(Controlled controlled, Collider2D collider)
    {
        if (m_state == null) return;
        m_state.OnTriggerStay2D(controlled as SubControlled, collider);
    }

    public override void OnTriggerExit2D(Controlled controlled, Collider2D collider)
    {
        if (m_state == null) return;
        m_state.OnTriggerExit2D(controlled as SubControlled, collider);
    }

    public override void OnGUI(Controlled controlled)
    {
        if (m_state == null) return;
        m_state.OnGUI(controlled as SubControlled);
    }

    public override void OnAnimatorMove(Controlled controlled)
    {
        if (m_state == null) return;
        m_state.OnAnimatorMove(controlled as SubControlled);
    }

    public override void OnWillRenderObject(Controlled controlled)
    {
        if (m_state == null) return;
        m_state.OnWillRenderObject(controlled as SubControlled);
    }

    public override void OnDrawGizmos(Controlled controlled)
    {
        if (m_state == null) return;
        m_state.OnDrawGizmos(controlled as SubControlled);
    }

    public override string ToString()
    {
        // Brackets the inner state's text so a wrapped state can be told apart from a direct one
        // in its printed name.
        return "{ " + m_state.ToString() + " }";
    }
}
