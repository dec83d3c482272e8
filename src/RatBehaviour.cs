/*
 * A rat runs a per-frame state machine: it walks from its spawn point to a random BodyManager,
 * takes a random member off that body, carries it home, then clears the spawner's lock and
 * destroys itself. Touching a trigger tagged Player sends it to Dead, which plays an effect, adds
 * score and destroys it. Start reads its home from RatSpawn.s_RatSystem.m_Spawnpos, so the spawner
 * must have set that before the rat starts. m_LerpFactor is shared by the outbound and return legs
 * and is reset on reaching a body.
 */
using System.Collections.Generic;
using UnityEngine;

public class RatBehaviour : MonoBehaviour
{
    /// <summary>
    /// The order matters because Update compares states with less-than: Moving, Stealing and Hiding
    /// come before RatWin, while RatWin and Dead do not.
    /// </summary>
    public enum c_RatState
    {
        Moving,
        Stealing,
        Hiding,
        RatWin,
        Dead
    }
    public BodyManager[] m_Bodies;
    public BodyManager m_Body;
    public MemberManager m_ObjectToSteal;
    /// <summary>
    /// The outbound lerp always runs from m_StartPos, and the factor grows by 0.5 per second, so
    /// the rat reaches its body after about 2 seconds whatever the distance.
    /// </summary>
    private float m_LerpFactor = 0;
    private float m_LerpSpeed = 0.5f;
    public bool m_Carry;
    private void Start()
    {
        m_Bodies = FindObjectsOfType<BodyManager>();
        // Random.Range with int bounds excludes the upper bound, so any index from 0 to Length
        // minus 1 can be picked.
        m_Body = m_Bodies[Random.Range(0, m_Bodies.Length)];
        m_StartPos = RatSpawn.s_RatSystem.m_Spawnpos.position;
    }
    public Vector3 m_StartPos;
    public int m_Score = 5;
    public bool m_IsComing = false;
    public c_RatState m_RatState;
    public GameObject m_DieVfx;
    public void Update()
    {
        // Carrying forces Hiding at the start of every frame, until the rat is home or dead.
        if(m_Carry == true && m_RatState < c_RatState.RatWin)
        {
            m_RatState = c_RatState.Hiding;
        }
        switch (m_RatState)
        {
            case c_RatState.Moving:
                RatMove();
                break;
            case c_RatState.Stealing:
                RatSteal();
                break;
            case c_RatState.Hiding:
                RatReturn();
                break;
            case c_RatState.Dead:
                RatDie();
                break;
            case c_RatState.RatWin:
                RatWin();
                break;
            default:
                m_RatState = c_RatState.Moving;
                break;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            m_RatState = c_RatState.Dead;       
        }
    }

    public void RatMove()
    {
        // An emptied target is swapped for another random body and the frame ends. The state stays
        // Moving unless the rat is already carrying, and m_LerpFactor is not reset.
        if (m_Body.m_isEmpty)
        {
            m_Body = m_Bodies[Random.Range(0, m_Bodies.Length)];

            if(m_Carry == true)
            {
                m_RatState = c_RatState.Hiding;
            }
            else
            {
                m_RatState = c_RatState.Moving;
            }
            return;
        }
        m_LerpFactor += Time.deltaTime * m_LerpSpeed;
        // The goal is flattened to y 0 so the rat stays on the ground plane, while LookAt still
        // aims at the body's real position.
        var RatGoals = new Vector3(m_Body.transform.position.x, 0, m_Body.transform.position.z);
        transform.position = Vector3.Lerp(m_StartPos, RatGoals, m_LerpFactor);
        transform.LookAt(m_Body.transform.position);
        // Within 0.2 units the factor is zeroed so the return leg starts fresh, and the next frame
        // steals.
        if (Vector3.Distance(transform.position, RatGoals) < 0.2)
        {
            m_LerpFactor = 0;
            m_RatState = c_RatState.Stealing;
        }
    }

    public void RatSteal()
    {
        // With an empty list m_ObjectToSteal keeps whatever it held before.
        if(m_Body.m_BodyList.Count > 0)
        {
            m_ObjectToSteal = m_Body.m_BodyList[Random.Range(0, m_Body.m_BodyList.Count)];
        }
        
        m_Body.m_BodyList.Remove(m_ObjectToSteal);
        m_ObjectToSteal.transform.SetParent(transform);

        // Each branch clears the body's slot that matches the stolen member's type, so the body no
        // longer refers to it.
        if(m_ObjectToSteal.m_MemberType.m_Memberchoice == MemberObject.MemberType.Head)
        {
            m_Body.m_Head = null;
        }
        if (m_ObjectToSteal.m_MemberType.m_Memberchoice == MemberObject.MemberType.LeftArm)
        {
            m_Body.m_LeftArm = null;
        }
        if (m_ObjectToSteal.m_MemberType.m_Memberchoice == MemberObject.MemberType.RightArm)
        {
            m_Body.m_RightArm = null;
        }
        if (m_ObjectToSteal.m_MemberType.m_Memberchoice == MemberObject.MemberType.LeftLeg)
        {
            m_Body.m_LeftLeg = null;
        }
        if (m_ObjectToSteal.m_MemberType.m_Memberchoice == MemberObject.MemberType.RightLeg)
        {
            m_Body.m_RightLeg = null;
        }

        // Once parented, the member sits one unit above the rat. Setting m_Carry makes the next
        // Update force Hiding.
        m_ObjectToSteal.transform.localPosition = Vector3.up;
        m_Body.m_BodyList.Remove(m_ObjectToSteal);
        m_Carry = true;

    }

    public void RatReturn()
    {
        m_LerpFactor += Time.deltaTime * m_LerpSpeed;

        // This lerps from the current position, so each frame covers a small and growing share of
        // the remaining distance. For example, after 1 second the factor is 0.5, giving t 0.004,
        // which is 0.4 percent of the gap per frame.
        transform.position = Vector3.Lerp(transform.position, m_StartPos, m_LerpFactor * 0.008f);
        transform.LookAt(m_StartPos);
        if(Vector3.Distance(transform.position, m_StartPos) < 0.1)
        {
            m_RatState = c_RatState.RatWin;
        }

    }
    public void RatDie()
    {
        if(m_DieVfx != null)
        {
            var VFX = Instantiate(m_DieVfx, transform.position, Quaternion.identity);
            // The effect is removed after its particle system's main duration, so the prefab's
            // root needs a ParticleSystem.
            Destroy(VFX, VFX.GetComponent<ParticleSystem>().main.duration);
        }
        GameManager.s_Instance.AddScore(m_Score);
        Destroy(gameObject);
    }

    public void RatWin()
    {
        RatSpawn.s_RatSystem.m_SpawnLock = false;
        // This removes the MemberManager component. The member's object, parented to the rat in
        // RatSteal, goes away with the rat's own destruction.
        Destroy(m_ObjectToSteal);
        Destroy(gameObject);
    }
}
