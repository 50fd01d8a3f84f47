/*
 * Drives a CControoller by keyboard for testing: Start clones the assigned controller prefab under
 * this object, and Update maps F1 to F12 to its press, hold, reset and repeat calls.
 */
using UnityEngine;

public class CControllerTest : MonoBehaviour
{

    [Header("コントローラープレファブ")]
    [SerializeField]private CControoller m_controller=new CControoller();
    // Use this for initialization
    void Start()
    {
        // From here on m_controller refers to the clone, parented so it moves with this object.
        m_controller = Instantiate(m_controller);
        m_controller.transform.parent = transform;
    }

    // Update is called once per frame
    void Update()
    {
        // F1 to F8 use the trigger form: face buttons become a 20-frame one-shot state, and
        // directions become a 20-frame cursor push.
        if(Input.GetKeyDown(KeyCode.F1))
        {
            m_controller.PushTrgController(PadButton.A);
        }

        if(Input.GetKeyDown(KeyCode.F2))
        {
            m_controller.PushTrgController(PadButton.B);
        }

        if(Input.GetKeyDown(KeyCode.F3))
        {
            m_controller.PushTrgController(PadButton.X);
        }

        if(Input.GetKeyDown(KeyCode.F4))
        {
            m_controller.PushTrgController(PadButton.Y);
        }
        
        if (Input.GetKeyDown(KeyCode.F5))
        {
            m_controller.PushTrgController(PadButton.UP);
        }
        
        if (Input.GetKeyDown(KeyCode.F6))
        {
            m_controller.PushTrgController(PadButton.DOWN);
        }
        
        if (Input.GetKeyDown(KeyCode.F7))
        {
            m_controller.PushTrgController(PadButton.RIGHT);
        }
        
        if (Input.GetKeyDown(KeyCode.F8))
        {
            m_controller.PushTrgController(PadButton.LEFT);
        }

        if (Input.GetKeyDown(KeyCode.F9))
        {
            // A frame count of 0 means the press has no timeout and stays until reset, for example
            // by F11.
            m_controller.PushController(PadButton.A,0);
        }

        if (Input.GetKeyDown(KeyCode.F10))
        {
            m_controller.PushController(PadButton.LEFT,0);
        }

        if (Input.GetKeyDown(KeyCode.F11))
        {
            m_controller.ToAllNeutral();
        }

        if (Input.GetKeyDown(KeyCode.F12))
        {
            // Shows the repeat-press state on A for 60 Update calls, then returns it to neutral.
            m_controller.RendaController(PadButton.A,60);
        }
    }
}
