/*
 * Third-person follow camera. The input methods only set goal values for yaw angle, height above
 * the target and distance, and LateUpdate eases the camera toward those goals every frame. It then
 * places the camera behind the target on the horizontal ring given by yaw and distance, at the
 * eased height, and aims it at the target plus an offset. Start seeds the angle and the goal
 * distance from the inspector values.
 */
using UnityEngine;

/************************************************
* ゲームの3人称視点カメラ制御 
* マウスキーともに、左右上下回転で座標調整
*************************************************/
/// <summary>
/// ゲーム用カメラ
/// </summary>
[AddComponentMenu("Camera-Control/CGameCamera")]
public class CGameCamera : MonoBehaviour
{
    [Header("追従ターゲット")]
    public Transform    m_target;       //プレイヤー

    [Header("カメラアングル初期値")]
    public float m_preAngle = 0f;  //カメラアングル初期位置

    [Header("カメラアングル相対値")]
    public float m_angle = 0f;  //カメラアングル

    /// <summary>
    /// Goal distance that LateUpdate eases m_distance toward; Start copies m_distance into it, so
    /// the camera holds its distance until SetDistance or Zoom changes it.
    /// </summary>
    [HideInInspector]
    public float m_wantedDistance = 0.0f;

    [Header("追従先の補正値")]
    public Vector3      m_targetOffset = new Vector3(0.0f, 0.7F, 0.0f);

    [Header("Zの距離")]
    public float        m_distance = 10.0f;     //Z-

    [Header("Yの高さ")]
    public float m_height = 5.0f;       // Y-

    [Header("Yの最小")]
    public float m_minHeight = 2.0f;    //Y

    [Header("Yの最大")]
    public float m_maxHeight = 6.0f;    //Y

    [Header("上下高さ、ズームの移動速度")]
    public float m_heightDamping = 2.0f; // 上下高さ、ズームの移動速度

    [Header("左右回転のスムーズ移動速度")]
    public float m_rotationDamping = 3.0f; // 左右回転のスムーズ移動速度

    [Header("距離のスムーズ移動速度")]
    public float m_distanceDamping = 1.0f; //Z減衰制御

    [Header("距離の回転速度(秒/度)")]
    public float m_angleKeySpeed = 45f; //キー操作アングルの回転速度（秒/度）

    [Header("キー操作での移動速度")]
    public float m_heightKeySpeed = 1.5f; //キー操作の移動速度

    [Header("Z方向の最小距離")]
    public float m_distanceMin = 1.0f; //Z方向の最小距離

    [Header("距離の移動速度")]
    public float m_distanceKeySpeed = 1.0f; //距離の移動速度

    [Header("カメラの物体との衝突を検知するか")]
    [SerializeField]public bool m_isHitObject = true;   //カメラの物体衝突検知を行うか

    void Start()
    {
        m_angle = m_preAngle;
        m_wantedDistance = m_distance;
    }

    /// <summary>
    /// カメラのコントロールをキーボードマウス問わず
    /// とりあえず何かしらのインターフェイスで受け取る
    /// </summary>
    /// <param name="x">マウスのX座標</param>
    /// <param name="y">マウスのY座標</param>
    /// <param name="speed">0:デフォルト速度 0以外:渡された速度で動く</param>
    public void UpdateCameraParam(float x,float y,float speed = 0)
    {
        //速度指定がなければデフォルト速度
        if(speed == 0)
            speed = m_angleKeySpeed;

        if(x > 0.0f)
        {
            // The angle moves at speed degrees per second, for example 45 over a 0.02 s frame is
            // 0.9; one 360 wrap brings -0.9 back to 359.1.
            m_angle -= speed * TimeExt.SafeDeltaTime(Time.deltaTime);
            if(m_angle < 0.0f)
            {
                m_angle += 360.0f;
            }
        }
        if(x < 0.0f)
        {
            m_angle += speed * TimeExt.SafeDeltaTime(Time.deltaTime);
            if(m_angle >= 360.0f)
            {
                m_angle -= 360.0f;
            }
        }
        // The height always moves at m_heightKeySpeed; the speed argument affects only the angle.
        if(y > 0.0f)
        {
            m_height += m_heightKeySpeed * TimeExt.SafeDeltaTime(Time.deltaTime);
        }
        if(y < 0.0f)
        {
            m_height -= m_heightKeySpeed * TimeExt.SafeDeltaTime(Time.deltaTime);
        }

        // The clamp runs on every call, so even zero input pulls an out-of-range height back into
        // [m_minHeight, m_maxHeight].
        m_height = Mathf.Clamp(m_height,m_minHeight,m_maxHeight);
    }

    public void SetAngle(float angle)
    {
        // Only a single 360 is added, so -30 becomes 330 but -400 stays negative; LateUpdate's
        // LerpAngle still treats such values as the equivalent angle.
        if(angle < 0.0f)
        {
            angle += 360.0f;
        }

        m_angle = angle;
    }

    /// <summary>
    /// 距離を変える
    /// </summary>
    /// <param name="z"></param>
    public void SetDistance(float z)
    {
        m_wantedDistance = z;
    }

    public void Zoom(float z)
    {
        if(z > 0.0f)
        {
            // The step is taken from the current eased distance, not from the previous goal, so
            // repeated calls during easing do not pile up; with m_distance 10 and step 1 the goal
            // becomes 11. Only the shrinking case is floored at m_distanceMin, and z of 0 leaves
            // the goal unchanged.
            m_wantedDistance = m_distance + m_distanceKeySpeed;
        }
        if(z < 0.0f)
        {
            m_wantedDistance = m_distance - m_distanceKeySpeed;
            if(m_wantedDistance <= m_distanceMin)
            {
                m_wantedDistance = m_distanceMin;
            }
        }
    }
    
    void LateUpdate()
    {
        if (m_target == null) return;

        //補間
        float wantedRotationAngle = m_angle;
        float wantedHeight = m_target.position.y + m_height;
        // Yaw, height and distance each close a fraction (damping times frame time) of their
        // remaining gap; damping 3 at 0.02 s closes 6%. LerpAngle takes the short way, so 350
        // toward 10 passes through 0.
        float currentRotationAngle = transform.eulerAngles.y;
        float currentHeight = transform.position.y;

        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle,
        wantedRotationAngle, m_rotationDamping * TimeExt.SafeDeltaTime(Time.deltaTime));
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight,
        m_heightDamping * TimeExt.SafeDeltaTime(Time.deltaTime));

        //距離
        m_distance = Mathf.Lerp(m_distance, m_wantedDistance,
        m_distanceDamping * TimeExt.SafeDeltaTime(Time.deltaTime));

        //座標更新
        Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);
        Vector3 pos = m_target.position;
        // m_distance is a horizontal offset, because the height is overwritten afterwards rather
        // than added.
        pos -= currentRotation * Vector3.forward * m_distance;
        pos.y = currentHeight;
        transform.position = pos;

        //カメラの向きと方向を変える
        transform.LookAt(m_target.position + m_targetOffset);
    }
}
