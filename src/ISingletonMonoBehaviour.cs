/*
 * Singleton base for components: Instance returns the cached static reference or finds one in the
 * scene, and Awake keeps the first instance while destroying later duplicates. Each T gets its own
 * static field.
 */
using UnityEngine;

// シングルトンクラスのベースクラス
public class ISingletonMonoBehaviour<T> : MonoBehaviour where T : ISingletonMonoBehaviour<T>
{
	// 共通で使うインスタンス参照用変数
	protected static T m_instance;

    public bool m_isDontDestory = false;

	// アクセサー
	public static T Instance
	{
		get{
            if (m_instance == null)
            {
                m_instance = FindObjectOfType(typeof(T)) as T;
            }
			return m_instance;
		}
	}

    /// <summary>
    /// Awakeはインスタンスを他のオブジェクトで参照する前に呼ばれる
    /// オーバーライドしてる場合はAwakeの先頭でこのクラスのAwake呼び出しを書いて下さい。
    /// </summary>
    protected void Awake()
    {
        CheckInstance();
    }

	// インスタンスを確認
	protected bool CheckInstance()
    {
        if (m_instance == null)
        {
            m_instance = this as T;
            return true;
        }
        else if(Instance == this)
        {
            return true;
        }

        Debug.LogWarning(gameObject.name + ": 2つ以上のシングルトンオブジェクトを生成しようとしました。");
        // Destroy(this) removes only this component, leaving its GameObject.
        Destroy(this);
        return false;
    }
}
