/*
 * Runs one assembly slot where the player builds a body: it spawns a fixed torso, snaps carried
 * limbs onto five socket transforms when Fire2 is released nearby, and once all five limbs are in
 * place lets a Fire2 press next to an open fridge score the finished body. Each frame Update first
 * keeps GameManager's available-body list in step with m_isEmpty, then handles input by state,
 * then recomputes the state from the limbs' m_InBody flags. It relies on PlayerMove.s_Player for
 * the player's position, its busy flag and the carried object, and on m_FridgeScript, which Fridge
 * assigns when it spawns this body.
 */
using System.Collections.Generic;
using UnityEngine;

public class BodyManager : MonoBehaviour
{
    /// <summary>
    /// Missing until all five limb slots hold parts flagged m_InBody; Update then switches to Full.
    /// </summary>
    public enum c_BodyType
    {
        Missing,
        Full
    }

    /// <summary>
    /// Bonus given by Finish, on top of the per-limb scores that Stick adds as each part is
    /// attached.
    /// </summary>
    public int m_Score = 50;
    public c_BodyType m_BodyState;

    public GameObject m_10pointvfx;
    public GameObject m_50pointvfx;

    public MemberManager m_Head;
    public MemberManager m_LeftLeg;
    public MemberManager m_RightLeg;
    public MemberManager m_LeftArm;
    public MemberManager m_RightArm;
    public MemberManager m_Torso;

    public Transform m_HeadPos;
    public Transform m_LeftLegPos;
    public Transform m_RightLegPos;
    public Transform m_LeftArmPos;
    public Transform m_RightArmPos;

    public bool m_HeadTest;
    public bool m_LeftLegTest;
    public bool m_RightLegTest;
    public bool m_LeftArmTest;
    public bool m_RightArmTest;

    public bool m_isEmpty = true;
    /// <summary>
    /// Every limb attached by Stick; its count alone decides m_isEmpty at the end of Update.
    /// </summary>
    public List<MemberManager> m_BodyList;

    public Transform m_Player;
    /// <summary>
    /// Interaction radius around this body, also drawn by OnDrawGizmos.
    /// </summary>
    public float m_MinDistance;
    public bool m_BodyReady;

    public Fridge m_FridgeScript;

    void Start()
    {
        // The torso is parented to this body and made kinematic with collisions off, so it stays
        // fixed in place and does not collide.
        MemberManager m_SpawnedTorso = Instantiate(m_Torso, transform.position, transform.rotation, gameObject.transform);
        m_SpawnedTorso.GetComponent<Rigidbody>().isKinematic = true;
        m_SpawnedTorso.GetComponent<Rigidbody>().detectCollisions = false;

        // Relies on PlayerMove.Awake having set s_Player before this Start runs.
        m_Player = PlayerMove.s_Player.transform;
    }

    void Update()
    {
        // Registration runs before the input switch, so it still happens on frames where the
        // switch returns early.
        if (!m_isEmpty)
        {
            if (!GameManager.s_Instance.m_AvailabeBodies.Contains(this))
            {
                GameManager.s_Instance.m_AvailabeBodies.Add(this);
            }
        }
        else
        {
            GameManager.s_Instance.m_AvailabeBodies.Remove(this);
        }
        switch (m_BodyState)
        {
            case c_BodyType.Missing:

                // In the Missing state, releasing Fire2 within range while carrying sticks the
                // part. m_Busy is cleared only in PlayerMove.FixedUpdate after Fire2 stops being
                // held, so on the release frame it still marks the part as carried.
                if (Vector3.Distance(m_Player.position, gameObject.transform.position) <= m_MinDistance)
                {
                    if (Input.GetButtonUp("Fire2") && PlayerMove.s_Player.m_Busy)
                    {
                        Stick();
                        break;
                    }
                    else
                    {
                        // Returning here skips the state and emptiness recomputation below for
                        // this frame while the player stands in range.
                        return;
                    }

                }
                else
                {
                    break;
                }

            case c_BodyType.Full:

                // In the Full state, a fresh Fire2 press in range with empty hands scores the
                // body, but only while the linked fridge is open; Finish then closes it.
                if (Vector3.Distance(m_Player.position, gameObject.transform.position) <= m_MinDistance)
                {
                    if (Input.GetButtonDown("Fire2") && !PlayerMove.s_Player.m_Busy && m_FridgeScript.m_Open)
                {
                       Finish();
                        break;
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    break;
                }
        }
        // Check qu'on a tout les membres
        if (m_Head != null && m_LeftLeg != null && m_RightLeg != null && m_LeftArm != null && m_RightArm != null)
        {
            // The torso is not checked; the state is Full only when all five limbs report
            // m_InBody, which Stick sets as it attaches each one.
            if (m_Head.m_InBody && m_LeftLeg.m_InBody && m_RightLeg.m_InBody && m_LeftArm.m_InBody && m_RightArm.m_InBody)
            {
                m_BodyState = c_BodyType.Full;
            }
            else
            {
                m_BodyState = c_BodyType.Missing;
            }
        }

        
        if (m_Head == null && m_LeftLeg == null && m_RightLeg == null && m_LeftArm == null && m_RightArm == null)
        
        {
            m_isEmpty = true;
        }

       // The list count is decided last, so it overrides the all-null check above; with one
       // attached limb m_isEmpty becomes false.
       if (m_BodyList.Count > 0)
       {
            m_isEmpty = false;
        }
       else
       {
            m_isEmpty = true;
        }

    }

    /// <summary>
    /// Attaches the carried part to the socket matching its MemberObject type, but only if that
    /// slot is still empty; a part for a filled slot is left untouched and PlayerMove drops it on
    /// release. Reparenting to the socket also makes PlayerMove's release branch skip unparenting
    /// and unfreezing it, so it stays attached.
    /// </summary>
    void Stick()
    {
        GameObject m_Object = PlayerMove.s_Player.m_CarryObject;
        MemberManager m_ObjectManager = m_Object.GetComponent<MemberManager>();

        if (m_ObjectManager.m_MemberType.m_Memberchoice == MemberObject.MemberType.Head && m_Head == null)
        {
            m_Object.transform.parent = m_HeadPos;
            m_Object.transform.localPosition = Vector3.zero;
            m_Object.transform.localRotation = Quaternion.identity;
            // The effect object is destroyed after 2 seconds.
            Destroy(Instantiate(m_10pointvfx, m_HeadPos.position, Quaternion.Euler(Vector3.right)), 2);

            m_ObjectManager.m_InBody = true;
            // Adds the part's own MemberObject.Score, 10 by default.
            GameManager.s_Instance.AddScore(m_ObjectManager.m_MemberType.Score);
            m_BodyList.Add(m_ObjectManager);
            
            m_Head = m_ObjectManager;
        }

        if (m_ObjectManager.m_MemberType.m_Memberchoice == MemberObject.MemberType.LeftArm && m_LeftArm == null)
        {
            m_Object.transform.parent = m_LeftArmPos;
            m_Object.transform.localPosition = Vector3.zero;
            m_Object.transform.localRotation = Quaternion.identity;
            Destroy(Instantiate(m_10pointvfx, m_LeftArmPos.position, Quaternion.Euler(Vector3.right)), 2);
            GameManager.s_Instance.AddScore(m_ObjectManager.m_MemberType.Score);
            m_BodyList.Add(m_ObjectManager);
            m_ObjectManager.m_InBody = true;
            m_LeftArm = m_ObjectManager;
        }

        if (m_ObjectManager.m_MemberType.m_Memberchoice == MemberObject.MemberType.LeftLeg && m_LeftLeg == null)
        {
            m_Object.transform.parent = m_LeftLegPos;
            m_Object.transform.localPosition = Vector3.zero;
            m_Object.transform.localRotation = Quaternion.identity;
            Destroy(Instantiate(m_10pointvfx, m_LeftLegPos.position, Quaternion.Euler(Vector3.right)), 2);
            GameManager.s_Instance.AddScore(m_ObjectManager.m_MemberType.Score);
            m_BodyList.Add(m_ObjectManager);
            m_ObjectManager.m_InBody = true;
            m_LeftLeg = m_ObjectManager;
        }

        if (m_ObjectManager.m_MemberType.m_Memberchoice == MemberObject.MemberType.RightArm && m_RightArm == null)
        {
            m_Object.transform.parent = m_RightArmPos;
            m_Object.transform.localPosition = Vector3.zero;
            m_Object.transform.localRotation = Quaternion.identity;
            Destroy(Instantiate(m_10pointvfx, m_RightArmPos.position, Quaternion.Euler(Vector3.right)), 2);
            GameManager.s_Instance.AddScore(m_ObjectManager.m_MemberType.Score);
            m_BodyList.Add(m_ObjectManager);
            m_ObjectManager.m_InBody = true;
            m_RightArm = m_ObjectManager;
        }

        if (m_ObjectManager.m_MemberType.m_Memberchoice == MemberObject.MemberType.RightLeg && m_RightLeg == null)
        {
            m_Object.transform.parent = m_RightLegPos;
            m_Object.transform.localPosition = Vector3.zero;
            m_Object.transform.localRotation = Quaternion.identity;
            Destroy(Instantiate(m_10pointvfx, m_RightLegPos.position, Quaternion.Euler(Vector3.right)), 2);

            GameManager.s_Instance.AddScore(m_ObjectManager.m_MemberType.Score);
            m_BodyList.Add(m_ObjectManager);
            m_ObjectManager.m_InBody = true;
            m_RightLeg = m_ObjectManager;
        }
    }
    /// <summary>
    /// Closing the fridge makes Fridge.Update pull its bed in and swing the door shut, and it also
    /// blocks a second Finish since the Full branch requires m_Open.
    /// </summary>
    public void Finish()
    {
        Debug.Log("One Body Done");
        m_FridgeScript.m_Open = false;
        Destroy(Instantiate(m_50pointvfx, transform.position, Quaternion.identity), 2);
        GameManager.s_Instance.AddScore(m_Score);
    }

    private void OnDrawGizmos()
    {
        // m_Player is set only in Start, so gizmos are skipped in the editor before play.
        if (m_Player == null)
            return;

        // Shows the line to the player and the m_MinDistance interaction sphere.
        Gizmos.DrawLine(m_Player.position, gameObject.transform.position);

        Gizmos.color = new Color(255, 255, 0, 0.2f);
        Gizmos.DrawSphere(gameObject.transform.position, m_MinDistance);

        Gizmos.color = Color.white;
        Gizmos.DrawWireSphere(gameObject.transform.position, m_MinDistance);
    }
}
