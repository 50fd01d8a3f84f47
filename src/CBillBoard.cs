/*
 * Turns the object toward each camera about to render it, optionally held upright and optionally
 * flipped 180 degrees to face away.
 */
using UnityEngine;

//アタッチしたオブジェクトをビルボード様に常にカメラのほうを向かせる
public class CBillBoard : MonoBehaviour
{
    public bool m_isRevers;
    public bool m_isYLock = true;   //Yを動かせなくするかどうか

    private void OnWillRenderObject()
    {
        if(m_isYLock)
        {
            // Using the object's own height keeps the turn about the vertical axis only.
            Vector3 pos = Camera.current.transform.position;
            pos.y = transform.position.y;
            transform.LookAt(pos);

            if (m_isRevers)
                transform.Rotate(Vector3.up, 180);

        }
        else
        {
            transform.LookAt(Camera.current.transform);

            if (m_isRevers)
                transform.Rotate(Vector3.up, 180);
        }
    }
}
