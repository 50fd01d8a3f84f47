/*
 * Static helpers that clone a prefab, or create an empty object, under an optional parent and keep
 * the prefab's name. The class also holds static four-slot integer arrays for per-player values
 * such as colors, scores and several counts. Each setter overwrites all four slots of its array in
 * place. Each getter returns the stored array itself rather than a copy, so a caller that writes
 * into it changes the shared values, and arrays taken earlier see later setter calls.
 */
using UnityEngine;

public class CGameObject
{
    /// <summary>
    /// Colors start as 0 to 3 and scores start at non-zero defaults, and the getters return these
    /// until a setter runs; the other arrays start at zero.
    /// </summary>
    static private int[] m_player_color = { 0, 1, 2, 3 };
	static private int[] m_player_score = { 6, 0, 2, 4 };
	static private int[] m_player_maxnum = new int[4];
	static private int[] m_player_Idolnum = new int[4];
	static private int[] m_player_JKnum = new int[4];
	static private int[] m_player_YLnum = new int[4];
	static private int[] m_player_OLnum = new int[4];
	static private int[] m_player_GMnum = new int[4];
	static private int[] m_player_Okamanum = new int[4];

    /// <summary>
    /// 指定されたゲームオブジェクトを指定された親の下に子として作成する
    /// </summary>
    /// <param name="parent">親になるゲームオブジェクト。nullなら親は指定しない</param>
    /// <param name="module">子として生成するゲームオブジェクト</param>
    /// <returns>生成された子オブジェクト</returns>
    static public GameObject AddChaild(GameObject parent, GameObject module)
    {
        GameObject chaildGameObject = Object.Instantiate(module) as GameObject;

        if (parent)
        {
            // Assigning transform.parent keeps the clone's world position, rotation and scale and
            // adjusts its local values to fit the new parent.
            chaildGameObject.transform.parent = parent.transform;
        }

        // Unity gives clones a "(Clone)" suffix; copying the prefab's name lets lookups by that
        // name find the clone.
        chaildGameObject.name = module.name;

        return chaildGameObject;
    }

    /// <summary>
    /// 指定したゲームオブジェクトを指定したオブジェクトの下に子として作成する
    /// </summary>
    /// <param name="parent">親になるゲームオブジェクト。nullなら親は指定しない</param>
    /// <param name="module">子として生成するゲームオブジェクト</param>
    /// <param name="pos">生成する座標</param>
    /// <returns></returns>
    static public GameObject AddChaild(GameObject parent, GameObject module, Vector3 pos)
    {
        //module GameObjectの生成
        GameObject chaildGameObject = Object.Instantiate(module) as GameObject;

        //親がいたら親子認定
        if (parent)
        {
            chaildGameObject.transform.parent = parent.transform;
        }
        // pos is a world position, set after parenting, with or without a parent.
        chaildGameObject.transform.position = pos;

        //同じ名前のゲームオブジェクトを作成するため、名前をModelと同じにしておく
        chaildGameObject.name = module.name;

        return chaildGameObject;

    }
    /// <summary>
    /// 空のゲームオブジェクトを子供として生成する
    /// </summary>
    /// <param name="parent">親</param>
    /// <param name="chaildName">生成するゲームオブジェクトの名前</param>
    /// <returns>生成したゲームオブジェクト</returns>
    static public GameObject AddEmptyChaild(GameObject parent, string chaildName)
    {
        // The new object starts at the world origin with only a Transform, and because parenting
        // keeps world position, it stays at the origin instead of moving to the parent.
        GameObject chaildObj = new GameObject(chaildName);

        // Unity's overloaded comparison treats a destroyed parent as null here, the same way the
        // boolean checks in AddChaild do.
        if (parent != null)
        {
            chaildObj.transform.parent = parent.transform;
        }

        return chaildObj;
    }

    /// <summary>
    /// Slot i receives argument i + 1, so callers must pass the four values in slot order.
    /// </summary>
    public static void SetColor(int color1, int color2, int color3, int color4)
    {
        m_player_color[0] = color1;
        m_player_color[1] = color2;
        m_player_color[2] = color3;
        m_player_color[3] = color4;
    }

    public static int[] GetColor()
    {
        return m_player_color;
    }

	public static void SetScore(int score1, int score2, int score3, int score4)
	{
		m_player_score[0] = score1;
		m_player_score[1] = score2;
		m_player_score[2] = score3;
		m_player_score[3] = score4;
	}

	public static int[] GetScore()
	{
		return m_player_score;
	}

	/// <summary>
	/// This and the count setters below follow the same pattern; their arrays start at zero until
	/// set.
	/// </summary>
	public static void SetMaxNum(int maxnum1, int maxnum2, int maxnum3, int maxnum4)
	{
		m_player_maxnum[0] = maxnum1;
		m_player_maxnum[1] = maxnum2;
		m_player_maxnum[2] = maxnum3;
		m_player_maxnum[3] = maxnum4;
	}

	public static int[] GetMaxNum()
	{
		return m_player_maxnum;
	}

	public static void SetIdolNum(int Idolnum1, int Idolnum2, int Idolnum3, int Idolnum4)
	{
		m_player_Idolnum[0] = Idolnum1;
		m_player_Idolnum[1] = Idolnum2;
		m_player_Idolnum[2] = Idolnum3;
		m_player_Idolnum[3] = Idolnum4;
	}

	public static int[] GetIdolNum()
	{
		return m_player_Idolnum;
	}

	public static void SetJKNum(int JKnum1, int JKnum2, int JKnum3, int JKnum4)
	{
		m_player_JKnum[0] = JKnum1;
		m_player_JKnum[1] = JKnum2;
		m_player_JKnum[2] = JKnum3;
		m_player_JKnum[3] = JKnum4;
	}

	public static int[] GetJKNum()
	{
		return m_player_JKnum;
	}

	public static void SetYLNum(int YLnum1, int YLnum2, int YLnum3, int YLnum4)
	{
		m_player_YLnum[0] = YLnum1;
		m_player_YLnum[1] = YLnum2;
		m_player_YLnum[2] = YLnum3;
		m_player_YLnum[3] = YLnum4;
	}

	public static int[] GetYLNum()
	{
		return m_player_YLnum;
	}

	public static void SetOLNum(int OLnum1, int OLnum2, int OLnum3, int OLnum4)
	{
		m_player_OLnum[0] = OLnum1;
		m_player_OLnum[1] = OLnum2;
		m_player_OLnum[2] = OLnum3;
		m_player_OLnum[3] = OLnum4;
	}

	public static int[] GetOLNum()
	{
		return m_player_OLnum;
	}

	public static void SetGMNum(int GMnum1, int GMnum2, int GMnum3, int GMnum4)
	{
		m_player_GMnum[0] = GMnum1;
		m_player_GMnum[1] = GMnum2;
		m_player_GMnum[2] = GMnum3;
		m_player_GMnum[3] = GMnum4;
	}

	public static int[] GetGMNum()
	{
		return m_player_GMnum;
	}

	public static void SetOkamaNum(int Okamanum1, int Okamanum2, int Okamanum3, int Okamanum4)
	{
		m_player_Okamanum[0] = Okamanum1;
		m_player_Okamanum[1] = Okamanum2;
		m_player_Okamanum[2] = Okamanum3;
		m_player_Okamanum[3] = Okamanum4;
	}

	public static int[] GetOkamaNum()
	{
		return m_player_Okamanum;
	}
}
