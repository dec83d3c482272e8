/*
 * Registers itself as RatSpawn.s_RatSystem and collects its children as anchors. Every
 * m_DelayForAnother seconds, while m_SpawnLock is false, it spawns m_Rat 0.4 above a random anchor
 * and stores that anchor in m_Spawnpos as the rat's home.
 */
using UnityEngine;

public class RatSpawn : MonoBehaviour
{
    public static RatSpawn s_RatSystem;
    public Transform[] m_RatSpawnAnchor;
    public GameObject m_Rat;
    public Transform m_Spawnpos;
    public float m_NextSpawn;
    public float m_DelayForAnother = 8.0f;
    public bool m_SpawnLock;
    private void Awake()
    {
        s_RatSystem = this;

        for (int i = 0; i < transform.childCount; i++)
        {
            m_RatSpawnAnchor[i] = transform.GetChild(i);
        }
    }

    // Update is called once per frame
    void Update()
    {
        m_NextSpawn += Time.deltaTime;


        if (m_NextSpawn >= m_DelayForAnother && m_SpawnLock == false)
        {
            m_NextSpawn = 0;
            // The int range 0 to 4 yields indices 0 to 3, so only the first four anchors are used.
            m_Spawnpos = m_RatSpawnAnchor[Random.Range(0, 4)];
            Instantiate(m_Rat, m_Spawnpos.position + new Vector3(0,0.4f,0), Quaternion.identity);
        }

        
    }
}
