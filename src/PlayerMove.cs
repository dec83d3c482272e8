/*
 * Drives the player: Update reads movement, dash and grab input and runs the dash timers, and
 * FixedUpdate applies them to the Rigidbody. Holding Fire2 picks up the nearest loose body part
 * and carries it as a frozen child; releasing Fire2 drops it, unless BodyManager.Stick has already
 * reparented it to a body socket. The static s_Player and the m_Busy and m_CarryObject fields are
 * read by BodyManager and CameraManager.
 */
using UnityEngine;

public class PlayerMove : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other scripts can read it from their Start.
    /// </summary>
    public static PlayerMove s_Player;

    public float m_Speed = 5;
    public float m_DashForce = 30;
    public Vector3 CarryPos;

    public GameObject m_CarryObject;

    /// <summary>
    /// Default picks layer 9 only; the pickup search ignores other layers.
    /// </summary>
    public LayerMask m_LayerMask = (1 << 9);

    float m_Vertical;
    float m_Horizontal;

    float m_StartTime;
    float m_EndTime;
    float m_CooldownEndTime;

    float mDashCooldown = 1.5f;
    float mDashDuration = 0.3f;
    float mDashCooldownTimer;
    bool mDashCooldownLock;
    float mDashDurationTimer;

    bool m_DashAuthorisation;
    bool m_Take;
    bool minOneBodyPart;

    /// <summary>
    /// True from pickup until Fire2 is let go; BodyManager reads it to tell whether a part is being
    /// carried.
    /// </summary>
    public bool m_Busy;

    Rigidbody m_Rigidbody;
    Animator m_Animator;

    void Awake()
    {
        s_Player = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        m_Animator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        m_Vertical = Input.GetAxis("Vertical");
        m_Horizontal = Input.GetAxis("Horizontal");

        m_Take = Input.GetButton("Fire2");

        if (m_Vertical != 0 || m_Horizontal != 0)
        {
            m_Animator.SetBool("Run", true);
            m_Animator.SetBool("Idle", false);
        }
        else
        {
            m_Animator.SetBool("Run", false);
            m_Animator.SetBool("Idle", true);
        }

        // Dash cycle: a Fire1 press while unlocked starts a dash that lasts while the duration
        // timer stays at or under 0.3 s, and the cooldown timer counts only outside the dash,
        // unlocking after 1.5 s more, so presses are accepted about 1.8 s apart.
        if (!mDashCooldownLock)
        {
            if (Input.GetButtonDown("Fire1"))
            {
                 m_DashAuthorisation = true;
                mDashCooldownLock = true;
                mDashCooldownTimer = 0;
            }
        }
        if (m_DashAuthorisation)
        {
            mDashDurationTimer += Time.deltaTime;
        }
        if (mDashDurationTimer > mDashDuration)
        {
            mDashDurationTimer = 0;
            m_DashAuthorisation = false;
        }
        if (!m_DashAuthorisation)
        {
            mDashCooldownTimer += Time.deltaTime;
        }
        if (mDashCooldownTimer > mDashCooldown)
        {
            mDashCooldownTimer = 0;
            mDashCooldownLock = false;
        }
    }

    void FixedUpdate()
    {
        if (m_Take)
        {
            if (!m_Busy)
            {
                minOneBodyPart = false;
                // Searches a radius of 2 around the player; only colliders tagged BodyPart are
                // candidates.
                Collider[] hitColliders = Physics.OverlapSphere(transform.position, 2, m_LayerMask);

                // Starts above any distance, so the nearest part found is always the one taken.
                float smallestValue = float.MaxValue;
                int nbr = 0;

                for (int i = 0; i < hitColliders.Length; i++)
                {
                    if (hitColliders[i].CompareTag("BodyPart"))
                    {
                        minOneBodyPart = true;
                        if (Vector3.Distance(hitColliders[i].transform.position, gameObject.transform.position) < smallestValue)
                        {
                            smallestValue = Vector3.Distance(hitColliders[i].transform.position, gameObject.transform.position);
                            nbr = i;
                        }
                    }
                }

                // nbr is the nearest body part whenever one was found.
                if (minOneBodyPart && hitColliders[nbr].GetComponent<MemberManager>().m_InBody == false)
                {
                    // Setting m_Busy stops further searches while Fire2 stays held, so the same
                    // part is kept.
                    m_Busy = true;
                    m_CarryObject = hitColliders[nbr].gameObject;
                    if (m_CarryObject.GetComponent<MemberManager>().m_InBody != true)
                    {
                        m_CarryObject.transform.position = gameObject.transform.position + CarryPos;
                        m_CarryObject.transform.SetParent(gameObject.transform);
                    }
                    // Freezing the body keeps physics from pulling it away from the carry offset.
                    m_CarryObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll;
                }
            }
        }
        else
        {
            if (m_CarryObject != null)
            {
                m_Busy = false;
                // Only a part still parented to the player is dropped and unfrozen; one that
                // BodyManager.Stick moved to a socket keeps its frozen constraints and stays
                // attached.
                if (m_CarryObject.transform.parent == transform)
                {
                    m_CarryObject.transform.parent = null;
                    m_CarryObject.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
                    m_CarryObject = null;
                }
            }
        }
        // Normalized so diagonal input moves no faster; velocity is set outright each step, with
        // m_Speed 5 giving 5 units per second.
        Vector3 moveAmount = new Vector3(m_Horizontal, 0, m_Vertical).normalized;
        m_Rigidbody.velocity = moveAmount * m_Speed;


        // Faces the movement direction.
        transform.LookAt(transform.position + moveAmount);

        if (m_DashAuthorisation)
        {
            // Impulse is added on every physics step of the dash window on top of the set
            // velocity; with mass 1 the velocity that step is 5 + 30 = 35 units per second.
            m_Rigidbody.AddForce(moveAmount * m_DashForce, ForceMode.Impulse);
        }
    }

    void OnDrawGizmos()
    {
        // Draws the facing direction three units long.
        Gizmos.DrawLine(transform.position, transform.position + transform.forward * 3);
    }
}
