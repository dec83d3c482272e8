/*
 * Opens fridges at random, treating each even index and the next odd one as a pair: opening either
 * marks both as used, and Start opens m_StartOpenFridge of them.
 */
using UnityEngine;

public class FridgeManager : MonoBehaviour
{
    public static FridgeManager s_FridgeManager;
    public int m_NbrOfFridge = 12;
    public int m_StartOpenFridge = 3;
    public GameObject[] m_Fridge;
    bool[] nbrSupprime;
    int nbrOfNbrSupprime;
    int nbr;
    // Start is called before the first frame update
    void Start()
    {
        nbrSupprime = new bool[m_NbrOfFridge];
        for (int i = 0; i < m_NbrOfFridge;i++)
        {
            nbrSupprime[i] = false;
        }
        s_FridgeManager = this;
        for (int i = 0; i < m_StartOpenFridge; i++)
        {
            OpenNewFrige();
            Debug.Log("test");
        }
    }

    public void OpenNewFrige()
    {
        // Random.Range with ints excludes the upper bound, so with 12 fridges and 2 used it draws
        // 0 to 9; a used index then walks upward to the next free one.
        nbr = Random.Range(0, m_Fridge.Length - nbrOfNbrSupprime);
        Debug.Log(nbr);
        FindNewFridge(nbr);
    }
    void FindNewFridge(int nbr)
    {
        Debug.Log("test");
        if (!nbrSupprime[nbr])
        {
            m_Fridge[nbr].GetComponent<Fridge>().m_Open = true;
            nbrSupprime[nbr] = true;
            nbrOfNbrSupprime++;
            // Only the drawn fridge opens; its partner is just marked. Example: drawing 4 opens
            // fridge 4 and marks 4 and 5.
            if (nbr % 2 == 0)
            {
                nbrSupprime[(nbr + 1)] = true;
                nbrOfNbrSupprime++;
            }
            else
            {
                nbrSupprime[(nbr - 1)] = true;
                nbrOfNbrSupprime++;
            }
        }
        else
        {
            FindNewFridge(nbr + 1);
        }
    }
}
