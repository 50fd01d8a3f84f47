/*
 * Base for scene scripts: Awake makes one fade camera from the FadeCamera resource, shared through
 * a static field, and hides the cursor in non-debug builds, while each subclass names the scene to
 * load next.
 */
using UnityEngine;

public abstract class CBaseScene : MonoBehaviour
{

    private static GameObject m_fadeCamera = null;

    public virtual void Awake()
    {
        if (m_fadeCamera == null)
        {
            m_fadeCamera = Instantiate(Resources.Load("FadeCamera") as GameObject);
        }

        if (!Debug.isDebugBuild)
        {
            Cursor.visible = false;
        }
    }

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }

    public string GetNowSceneName()
    {

        return Application.loadedLevelName;
    }

    public abstract string GetNextScene();
}
