/*
 * Holds the shared score, the list of bodies ready for work, and the round flow: Start pauses time
 * and shows a three-two-one countdown in real seconds, after which scaled time drives
 * m_CurrentTime down to zero, where the end score appears and time stops again. Button handlers
 * restart the scene or switch between the main and command menus.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public static GameManager s_Instance;
    public TMP_Text m_ScoreText;
    public TMP_Text m_ScoreText1;

    public TMP_Text m_Three;
    public TMP_Text m_Two;
    public TMP_Text m_One;

    /// <summary>
    /// Maintained by BodyManager.Update, which adds a body while it holds limbs and removes it when
    /// empty.
    /// </summary>
    public List<BodyManager> m_AvailabeBodies;

    public int m_Score = 0;
    public int m_StartTime = 10;
    public float m_CurrentTime;
    public TMP_Text m_CountDown;
    public GameObject m_CountDownobj;

    public GameObject m_EndScore;

    public GameObject m_MainMenu;
    public GameObject m_CommandesMenu;

    // Start is called before the first frame update
    void Start()
    {
        m_CurrentTime = m_StartTime;

        s_Instance = this;
        // With timeScale 0, deltaTime is 0, so the round timer in Update does not advance until
        // BeginTimer resets the scale.
        Time.timeScale = 0;
        StartCoroutine(BeginTimer());
    }

    // Update is called once per frame
    void Update()
    {
        if (m_ScoreText && m_ScoreText1 != null)
        {
            m_ScoreText.text = $"{m_Score}";
            m_ScoreText1.text = $"{m_Score}";
        }

        if (m_CurrentTime >= 0)
        {
            m_CurrentTime -= 1 * Time.deltaTime;
            if (m_CountDownobj != null)
            {
                // Shown rounded to whole seconds, so 9.6 reads as 10.
                m_CountDown.text = m_CurrentTime.ToString("0");
                if (m_CurrentTime <= 0)
                {
                    m_CountDownobj.SetActive(false);
                    m_EndScore.SetActive(true);
                    Time.timeScale = 0;
                }
            }
        }
    }

    public void AddScore(int amount)
    {
        m_Score += amount;
    }

    IEnumerator BeginTimer()
    {
        // If any of the three texts is missing the game stays paused, since timescale is only reset
        // here.
        if (m_One && m_Three && m_Two != null)
        {
            m_Three.enabled = true;
            yield return new WaitForSecondsRealtime(1f);
            m_Three.enabled = false;
            m_Two.enabled = true;
            yield return new WaitForSecondsRealtime(1f);
            m_Two.enabled = false;
            m_One.enabled = true;
            yield return new WaitForSecondsRealtime(1f);
            m_One.enabled = false;
            Time.timeScale = 1;
        }
    }

    public void Restart()

    {

        // Loads the scene at build index 1 and unpauses, since the end screen left timeScale at 0.
        SceneManager.LoadScene(1);
        Time.timeScale = 1;

    }

    public void Quit()

    {

        Application.Quit();

    }

    public void CommandMenu()

    {

        m_MainMenu.SetActive(false);
        m_CommandesMenu.SetActive(true);

    }

    public void MainMenu()

    {
        m_MainMenu.SetActive(true);
        m_CommandesMenu.SetActive(false);
    }
}
