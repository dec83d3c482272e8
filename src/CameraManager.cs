/*
 * Eases the camera toward the player plus m_CamOffset each physics step, closing fraction
 * m_FollowSpeed of the gap.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour
{
    public Vector3 m_CamOffset;
    public float m_FollowSpeed;

    private void FixedUpdate()
    {
        transform.position = Vector3.Lerp(transform.position, PlayerMove.s_Player.transform.position + m_CamOffset, m_FollowSpeed);
    }


}
