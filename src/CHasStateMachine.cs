/*
 * Unity component base that forwards each callback it defines to every state machine in a
 * serialized array, in array order. These are Update, the 2D collision and trigger messages,
 * OnAnimatorMove and OnWillRenderObject. Each machine receives the component cast to its concrete
 * subclass, so the states it runs can use that subclass's members directly.
 */
using UnityEngine;

public class CHasStateMachine<SubClass> : MonoBehaviour
    where SubClass : CHasStateMachine<SubClass>
{
    /// <summary>
    /// Empty by default; with no machines assigned every forwarding loop below simply does nothing.
    /// </summary>
    [SerializeField]
    protected CStateMachine<SubClass>[] m_stateMachines = new CStateMachine<SubClass>[0];

    protected virtual void Update()
    {
        foreach (CStateMachine<SubClass> stateMachine in m_stateMachines)
        {
            // The as-cast gives the concrete component only when the subclass names itself as
            // SubClass, which is the form the generic constraint expects. Each machine's Update
            // applies any pending transition and runs its current state once per frame.
            stateMachine.Update(this as SubClass);
        }
    }

    public virtual void OnCollisionEnter2D(Collision2D collision)
    {
        foreach (CStateMachine<SubClass> stateMachine in m_stateMachines)
        {
            stateMachine.OnCollisionEnter2D(this as SubClass, collision);
        }
    }

    public virtual void OnCollisionStay2D(Collision2D collision)
    {
        foreach (CStateMachine<SubClass> stateMachine in m_stateMachines)
        {
            stateMachine.OnCollisionStay2D(this as SubClass, collision);
        }
    }

    public virtual void OnCollisionExit2D(Collision2D collision)
    {
        foreach (CStateMachine<SubClass> stateMachine in m_stateMachines)
        {
            stateMachine.OnCollisionExit2D(this as SubClass, collision);
        }
    }

    public virtual void OnTriggerEnter2D(Collider2D collider)
    {
        foreach (CStateMachine<SubClass> stateMachine in m_stateMachines)
        {
            stateMachine.OnTriggerEnter2D(this as SubClass, collider);
        }
    }

    public virtual void OnTriggerStay2D(Collider2D collider)
    {
        foreach (CStateMachine<SubClass> stateMachine in m_stateMachines)
        {
            stateMachine.OnTriggerStay2D(this as SubClass, collider);
        }
    }

    public virtual void OnTriggerExit2D(Collider2D collider)
    {
        foreach (CStateMachine<SubClass> stateMachine in m_stateMachines)
        {
            stateMachine.OnTriggerExit2D(this as SubClass, collider);
        }
    }

    protected virtual void OnAnimatorMove()
    {
        foreach (CStateMachine<SubClass> stateMachine in m_stateMachines)
        {
            stateMachine.OnAnimatorMove(this as SubClass);
        }
    }

    protected virtual void OnWillRenderObject()
    {
        foreach (CStateMachine<SubClass> stateMachine in m_stateMachines)
        {
            stateMachine.OnWillRenderObject(this as SubClass);
        }
    }
}
