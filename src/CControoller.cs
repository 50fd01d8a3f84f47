/*
 * Shows a virtual pad by keeping exactly one instantiated prefab per face button and one for the
 * cross cursor, each chosen by its current state. The public methods map a PadButton to an
 * internal index and set a state and a frame count. The private setters destroy the old instance
 * and instantiate the prefab for the new state. Update counts each timed state down once per frame
 * and returns it to neutral at the end, while a count of 0 means no timeout. Start puts everything
 * in neutral so every slot has an instance before any other call.
 */
using UnityEngine;

public class CControoller : MonoBehaviour
{
    /// <summary>
    /// Index shared by all per-button arrays; IndexMax gives their length.
    /// </summary>
    enum EButtonIndex
    {
        A,
        B,
        X,
        Y,
        IndexMax
    }

    /// <summary>
    /// A state's number selects the prefab entry in m_A, m_B, m_X and m_Y.
    /// </summary>
    enum EButtonState
    {
        Neutral,
        Push,
        Push1,
        Renda,
        IndexMax
    }

    /// <summary>
    /// Values index m_crossCursor.
    /// </summary>
    enum ECrossCuror
    {
        Neutral,
        Top,
        Bottom,
        Right,
        Left,
        IndexMax
    }

    [Header("十字カーソル")]
    [SerializeField] private GameObject[] m_crossCursor=new GameObject[(int)ECrossCuror.IndexMax];

    /// <summary>
    /// Entry n is the prefab shown for the EButtonState with number n: 0 Neutral, 1 Push, 2 Push1,
    /// 3 Renda.
    /// </summary>
    [Header("Aボタン")]
    [SerializeField] private GameObject[] m_A = new GameObject[(int)EButtonIndex.IndexMax];
    [Header("Bボタン")]
    [SerializeField] private GameObject[] m_B= new GameObject[(int)EButtonIndex.IndexMax];
    [Header("Xボタン")]
    [SerializeField] private GameObject[] m_X= new GameObject[(int)EButtonIndex.IndexMax];
    [Header("Yボタン")]
    [SerializeField] private GameObject[] m_Y= new GameObject[(int)EButtonIndex.IndexMax];

    /// <summary>
    /// Cross-cursor slot: live instance, current direction, frames left, and whether the timeout is
    /// off.
    /// </summary>
    private GameObject m_nowCursor;
    private ECrossCuror m_crossCursorState;
    private int m_cursorPushTime;
    private bool m_cursorInfinity;

    /// <summary>
    /// Parallel arrays indexed by EButtonIndex, holding the same four facts for each face button.
    /// </summary>
    private EButtonState[] m_buttonState=new EButtonState[(int)EButtonIndex.IndexMax];
    private GameObject[] m_nowButton = new GameObject[(int)EButtonIndex.IndexMax];
    private int[] m_pushTime = new int[(int)EButtonIndex.IndexMax];
    private bool[] m_isInfinity = new bool[(int)EButtonIndex.IndexMax];

    /// <summary>
    /// Only face buttons are handled; a direction matches no case and changes nothing.
    /// </summary>
    public void RendaController(PadButton pushButtan,int frame)
    {
        switch (pushButtan)
        {
            case PadButton.A:
                Renda(EButtonIndex.A,frame);
                break;
            case PadButton.B:
                Renda(EButtonIndex.B, frame);
                break;
            case PadButton.X:
                Renda(EButtonIndex.X, frame);
                break;
            case PadButton.Y:
                Renda(EButtonIndex.Y, frame);
                break;
        }
    }

    public void PushController(PadButton pushButtan, int frame)
    {
        switch (pushButtan)
        {
            case PadButton.A:
                Push(EButtonIndex.A, frame);
                break;
            case PadButton.B:
                Push(EButtonIndex.B, frame);
                break;
            case PadButton.X:
                Push(EButtonIndex.X, frame);
                break;
            case PadButton.Y:
                Push(EButtonIndex.Y, frame);
                break;
            case PadButton.UP:
                Push(ECrossCuror.Top, frame);
                break;
            case PadButton.DOWN:
                Push(ECrossCuror.Bottom, frame);
                break;
            case PadButton.RIGHT:
                Push(ECrossCuror.Right, frame);
                break;
            case PadButton.LEFT:
                Push(ECrossCuror.Left, frame);
                break;
        }
    }

    public void PushTrgController(PadButton pushButtan)
    {
        switch (pushButtan)
        {
            case PadButton.A:
                Push1(EButtonIndex.A);
                break;
            case PadButton.B:
                Push1(EButtonIndex.B);
                break;
            case PadButton.X:
                Push1(EButtonIndex.X);
                break;
            case PadButton.Y:
                Push1(EButtonIndex.Y);
                break;
            case PadButton.UP:
                // Directions have no one-shot state, so a trigger becomes a timed push of the same
                // 20 frames that Push1 uses.
                Push(ECrossCuror.Top, 20);
                break;
            case PadButton.DOWN:
                Push(ECrossCuror.Bottom, 20);
                break;
            case PadButton.RIGHT:
                Push(ECrossCuror.Right, 20);
                break;
            case PadButton.LEFT:
                Push(ECrossCuror.Left, 20);
                break;
        }
    }

    public void ToNeutral(PadButton pushButtan)
    {
        switch(pushButtan)
        {
            case PadButton.A:
                NeutralButton(EButtonIndex.A);
                break;
            case PadButton.B:
                NeutralButton(EButtonIndex.B);
                break;
            case PadButton.X:
                NeutralButton(EButtonIndex.X);
                break;
            case PadButton.Y:
                NeutralButton(EButtonIndex.Y);
                break;
            case PadButton.UP:
            case PadButton.RIGHT:
            case PadButton.DOWN:
            case PadButton.LEFT:
                NeutralCursor();
                break;
        }
    }

    public void ToAllNeutral()
    {
        for (int i=0;i<(int)EButtonIndex.IndexMax;i++)
        {
            NeutralButton((EButtonIndex)i);
        }

        NeutralCursor();
    }

    /// <summary>
    /// The old instance is destroyed before a new one is made, keeping one object per button.
    /// Unity's Destroy takes effect at the end of the frame.
    /// </summary>
    void Push(EButtonIndex index,int frame)
    {
        if (m_nowButton[(int)index] != null)
        {
            Destroy(m_nowButton[(int)index].gameObject);
        }
        // 0 disables the timeout. A negative count is not infinite, and it fails the "> 0" test in
        // Update, so the button goes neutral on the next frame.
        if (frame == 0)
        {
            m_isInfinity[(int)index] = true;
        }
        else
        {
            m_isInfinity[(int)index] = false;
        }
        m_pushTime[(int)index] = frame;
        m_buttonState[(int)index] = EButtonState.Push;
        InstanceButton(index);
    }

    void Renda(EButtonIndex index,int frame)
    {
        if (m_nowButton[(int)index] != null)
        {
            Destroy(m_nowButton[(int)index].gameObject);
        }
        if (frame == 0)
        {
            m_isInfinity[(int)index] = true;
        }
        else
        {
            m_isInfinity[(int)index] = false;
        }
        m_pushTime[(int)index] = frame;
        m_buttonState[(int)index] = EButtonState.Renda;
        InstanceButton(index);
    }

    void Push1(EButtonIndex index)
    {
        if (m_nowButton[(int)index] != null)
        {
            Destroy(m_nowButton[(int)index].gameObject);
        }
        m_isInfinity[(int)index] = false;
        m_pushTime[(int)index] = 20;
        m_buttonState[(int)index] = EButtonState.Push1;
        InstanceButton(index);
    }

    /// <summary>
    /// Neutral also instantiates a prefab, so the resting graphic is always shown.
    /// </summary>
    void NeutralButton(EButtonIndex index)
    {
        if (m_nowButton[(int)index] != null)
        {
            Destroy(m_nowButton[(int)index].gameObject);
        }
        m_isInfinity[(int)index] = false;
        m_pushTime[(int)index] = 0;
        m_buttonState[(int)index] = EButtonState.Neutral;
        InstanceButton(index);
    }

    void Push(ECrossCuror index,int frame)
    {
        if (m_nowCursor != null)
        {
            Destroy(m_nowCursor.gameObject);
        }
        if(frame==0)
        {
            m_cursorInfinity = true;
        }
        else
        {
            m_cursorInfinity = false;
        }
        m_cursorPushTime = frame;
        m_crossCursorState =index;
        InstanceCursor();

    }

    void NeutralCursor()
    {
        if (m_nowCursor != null)
        {
            Destroy(m_nowCursor.gameObject);
        }
        m_cursorInfinity = false;
        m_cursorPushTime = 0;
        m_crossCursorState = ECrossCuror.Neutral;
        InstanceCursor();
    }

    void Start()
    {
        ToAllNeutral();
    }


    void Update()
    {
        //無限じゃないかつ、Pushが入っている間
        for (int i = 0; i < (int)EButtonIndex.IndexMax; i++)
        {
            // Counting is per Update call, not per second. A count of 20 decrements on 20 calls,
            // and the 21st call resets to neutral. Neutral and infinite slots are skipped.
            if (m_buttonState[i] != EButtonState.Neutral && m_isInfinity[i]==false)
            {
                //値が0より大きいか
                if (m_pushTime[i] > 0)
                {
                    m_pushTime[i]--;
                }
                else
                {
                    // NeutralButton sets the state to Neutral, so this reset happens once per
                    // timed press.
                    NeutralButton((EButtonIndex)i);
                }
            }
        }

        if (m_crossCursorState != ECrossCuror.Neutral && m_cursorInfinity == false)
        {
            //値が0より大きいか
            if (m_cursorPushTime > 0)
            {
                m_cursorPushTime--;
            }
            else
            {
                NeutralCursor();
            }
        }
    }

    void InstanceCursor()
    {
        // The prefab comes from m_crossCursorState, so callers set the state before calling this.
        m_nowCursor = Instantiate(m_crossCursor[(int)m_crossCursorState]);
        SetButtonParameter();
    }

    void InstanceButton(EButtonIndex index)
    {
        switch (index)
        {
            case EButtonIndex.A:
                // The prefab is picked by the button's current state number, for example A in
                // Renda uses m_A[3].
                m_nowButton[(int)index] = Instantiate(m_A[(int)m_buttonState[(int)index]]);
                break;
            case EButtonIndex.B:
                m_nowButton[(int)index] = Instantiate(m_B[(int)m_buttonState[(int)index]]);
                break;
            case EButtonIndex.X:
                m_nowButton[(int)index] = Instantiate(m_X[(int)m_buttonState[(int)index]]);
                break;
            case EButtonIndex.Y:
                m_nowButton[(int)index] = Instantiate(m_Y[(int)m_buttonState[(int)index]]);
                break;
        }

        // Parents and names the new instance, for example "A-PushNow".
        SetButtonParameter(index);
    }

    string GetButtonName(EButtonIndex button)
    {
        string nowName = string.Empty;
        switch (button)
        {
            case EButtonIndex.A:
                nowName = "A";
                break;
            case EButtonIndex.B:
                nowName = "B";
                break;
            case EButtonIndex.X:
                nowName = "X";
                break;
            case EButtonIndex.Y:
                nowName = "Y";
                break;
        }


        return nowName;
    }

    /// <summary>
    /// Short direction letters used in cursor instance names such as "Cross-T".
    /// </summary>
    string GetStateName(ECrossCuror state)
    {
        string nowName = string.Empty;
        switch (state)
        {
            case ECrossCuror.Neutral:
                nowName = "N";
                break;
            case ECrossCuror.Top:
                nowName = "T";
                break;
            case ECrossCuror.Bottom:
                nowName = "B";
                break;
            case ECrossCuror.Right:
                nowName = "R";
                break;
            case ECrossCuror.Left:
                nowName = "L";
                break;
        }

        return nowName;
    }

    string GetStateName(EButtonState state)
    {
        string nowName = string.Empty;
        switch (state)
        {
            case EButtonState.Neutral:
                nowName = "Neutral";
                break;
            case EButtonState.Push1:
                nowName = "1Push";
                break;
            case EButtonState.Push:
                nowName = "PushNow";
                break;
            case EButtonState.Renda:
                nowName = "Renda";
                break;
        }

        return nowName;
    }

    void SetButtonParameter(EButtonIndex index)
    {
        // Assigning Transform.parent keeps the world position, and the child then follows this
        // controller.
        m_nowButton[(int)index].transform.parent = transform;
        m_nowButton[(int)index].name = GetButtonName(index)+"-"+GetStateName(m_buttonState[(int)index]);
    }

    void SetButtonParameter()
    {
        m_nowCursor.transform.parent = transform;
        m_nowCursor.name = "Cross-" + GetStateName(m_crossCursorState);
    }
}
