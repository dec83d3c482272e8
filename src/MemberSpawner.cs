/*
 * Keeps a supply of loose limbs scattered over the play area. Start spawns m_MemberAmount / 5 of
 * each of the five kinds at random points, and every frame Update spawns one more of any kind
 * whose list has fallen below that quota, then drops list entries whose objects have been
 * destroyed. The torso is not spawned here.
 */
using System.Collections.Generic;
using UnityEngine;

public class MemberSpawner : MonoBehaviour
{
    public Transform m_Head;
    public Transform m_LeftArm;
    public Transform m_RightArm;
    public Transform m_LeftLeg;
    public Transform m_RightLeg;


    /// <summary>
    /// Set once in Start and only used for the initial spawn.
    /// </summary>
    private int m_HeadCounter;
    private int m_LeftArmCounter;
    private int m_RightArmCounter;
    private int m_LeftLegCounter;
    private int m_RightLegCounter;

    public List<Transform> m_Heads;
    public List<Transform> m_LeftArms;
    public List<Transform> m_RightArms;
    public List<Transform> m_LeftLegs;
    public List<Transform> m_RightLegs;

    public int m_MemberAmount ;

    private Transform m_ObjectToInst;
    private Vector3 m_RandPos;

    public float m_RectangleSize;


    // Start is called before the first frame update
    void Start()
    {
        // Integer division: an amount of 23 gives 4 of each kind, 20 in all.
        m_HeadCounter = m_MemberAmount / 5;
        m_LeftArmCounter = m_MemberAmount / 5;
        m_RightArmCounter = m_MemberAmount / 5;
        m_LeftLegCounter = m_MemberAmount / 5;
        m_RightLegCounter = m_MemberAmount / 5;
        PartChoser();
    }

    // Update is called once per frame
    void Update()
    {
        // At most one part per kind is added each frame, so a larger shortfall is refilled over
        // several frames.
        if (m_Heads.Count < m_MemberAmount / 5)
        {
            SpawnOnePart(m_Head, m_Heads);
        }
        if (m_LeftArms.Count < m_MemberAmount / 5)
        {
            SpawnOnePart(m_LeftArm, m_LeftArms);
        }
        if (m_RightArms.Count < m_MemberAmount / 5)
        {
            SpawnOnePart(m_RightArm, m_RightArms);
        }
        if (m_LeftLegs.Count < m_MemberAmount / 5)
        {
            SpawnOnePart(m_LeftLeg, m_LeftLegs);
        }
        if (m_RightLegs.Count < m_MemberAmount / 5)
        {
            SpawnOnePart(m_RightLeg, m_RightLegs);
        }

        // Destroyed objects compare equal to null in Unity, so removing them lets the count drop
        // and the quota refill. Parts attached to a body stay in the list and keep counting.
        for (int i = 0; i < m_Heads.Count; i++)
        {
            if (m_Heads[i] == null)
            {
                m_Heads.RemoveAt(i);
            }
        }
        for (int i = 0; i < m_LeftArms.Count; i++)
        {
            if (m_LeftArms[i] == null)
            {
                m_LeftArms.RemoveAt(i);
            }
        }
        for (int i = 0; i < m_RightArms.Count; i++)
        {
            if (m_RightArms[i] == null)
            {
                m_RightArms.RemoveAt (i);
            }
        }
        for (int i = 0; i < m_LeftLegs.Count; i++)
        {
            if (m_LeftLegs[i] == null)
            {
                m_LeftLegs.RemoveAt(i);
            }
        }
        for (int i = 0; i < m_RightLegs.Count; i++)
        {
            if (m_RightLegs[i] == null)
            {
                m_RightLegs.RemoveAt(i);
            }
        }
    }

    public void SpawnPart(Transform objectToSpawn, int Counter, List<Transform> ObjectList)
    {
        // Spawns Counter copies; the loop is driven by i, counted down from Counter.
        for (int i = Counter; i > 0; i--)
        {
            // The integer overloads of Random.Range exclude the maximum, so x is a whole number
            // from -12 to 11 and y from 4 to 8, while z is any float from -7 to 7.
            m_RandPos = new Vector3(Random.Range(-12, 12), Random.Range(4, 9), Random.Range(-7f, 7f));
            Transform m_Spawned = Instantiate(objectToSpawn, m_RandPos, Quaternion.identity);
            ObjectList.Add(m_Spawned);
            Counter++;
        }
    }

    /// <summary>
    /// Same placement as SpawnPart, for a single object.
    /// </summary>
    public void SpawnOnePart(Transform objectToSpawn, List<Transform> ObjectList)
    {
        m_RandPos = new Vector3(Random.Range(-12, 12), Random.Range(4, 9), Random.Range(-7f, 7f));
        Transform m_Spawned = Instantiate(objectToSpawn, m_RandPos, Quaternion.identity);
        ObjectList.Add(m_Spawned);
    }
    
    void PartChoser()
    {
        SpawnPart(m_Head, m_HeadCounter, m_Heads); 
        SpawnPart(m_LeftArm, m_LeftArmCounter, m_LeftArms);
        SpawnPart(m_RightArm, m_RightArmCounter, m_RightArms);
        SpawnPart(m_LeftLeg, m_LeftLegCounter, m_LeftLegs);
        SpawnPart(m_RightLeg, m_RightLegCounter, m_RightLegs);
    }
}
