/*
 * Animates one fridge: when something sets m_Open, Update spawns a body on the bed and the door
 * swings open, then the bed slides out; when m_Open is cleared, the bed slides back and then the
 * door closes. m_AlreadyOpen records which sequence last ran so each change of m_Open starts its
 * coroutine chain only once. FridgeManager opens fridges and BodyManager.Finish closes them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Fridge : MonoBehaviour
{

    public float m_TimetoOpenDoor = 1.5f;
    public float m_TimetoOpenBed = 1.5f;
    public float m_OutDistance = 1.5f;
    public float m_OpenRotation = 90;

    public GameObject DeadBody;

    private GameObject m_DeadBed;
    private GameObject m_Door;
    private Vector3 m_DeadBedStartPos;

    public bool m_Open;
    public bool m_AlreadyOpen;

    // Start is called before the first frame update
    void Start()
    {
        // Depends on child order: child 0 is the door and child 2 is the bed; the bed's resting
        // local position is kept for the return slide.
        m_Door = transform.GetChild(0).gameObject;
        m_DeadBed = transform.GetChild(2).gameObject;
        m_DeadBedStartPos = m_DeadBed.transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        if (m_Open && m_AlreadyOpen == false)
        {
            GameObject deadbody = Instantiate(DeadBody, m_DeadBed.transform.position + new Vector3(0.1f, 0.2f, 0), Quaternion.Euler(0, 180, 0));
            // Parented to the bed so it slides with it; the body gets this fridge so its Finish
            // can close it.
            deadbody.transform.parent = m_DeadBed.transform;
            deadbody.GetComponent<BodyManager>().m_FridgeScript = this;
            StartCoroutine(Rotate());
            m_AlreadyOpen = true;
        }
        if (m_AlreadyOpen == true && m_Open == false)
        {
            StartCoroutine(MoveBedInvert());
            m_AlreadyOpen = false;
        }
    }

    IEnumerator Rotate()
    {
        float startTime = Time.time;
        Vector3 startrotation = m_Door.transform.rotation.eulerAngles;
        while (Time.time - startTime <= m_TimetoOpenDoor)
        {
            // The door swings by m_OpenRotation about y from the angle it stood at.
            m_Door.transform.rotation = Quaternion.Euler(startrotation.x, Mathf.Lerp(startrotation.y, startrotation.y + m_OpenRotation, (Time.time - startTime) / m_TimetoOpenDoor), startrotation.z);
            yield return 1;
        }
        // The bed starts moving only after the door swing ends.
        StartCoroutine(MoveBed());
        yield break;
    }

    IEnumerator MoveBed()
    {
        float startTime = Time.time;
        Vector3 startPos = m_DeadBed.transform.localPosition;
        while (Time.time - startTime <= m_TimetoOpenBed)
        {
            // Only local x moves, to m_OutDistance; halfway through m_TimetoOpenBed with start x 0
            // and an out distance of 1.5, x is 0.75.
            m_DeadBed.transform.localPosition = Vector3.Lerp(startPos, new Vector3(m_OutDistance, startPos.y, startPos.z), (Time.time - startTime) / m_TimetoOpenBed);
            yield return 1;
        }
        yield break;
    }

    IEnumerator MoveBedInvert()
    {
        float startTime = Time.time;
        Vector3 startPos = m_DeadBed.transform.localPosition;
        while (Time.time - startTime <= m_TimetoOpenBed)
        {
            m_DeadBed.transform.localPosition = Vector3.Lerp(startPos, m_DeadBedStartPos, (Time.time - startTime) / m_TimetoOpenBed);
            yield return 1;
        }
        // The door closes only after the bed has slid back in.
        StartCoroutine(RotateInvert());
        yield break;
    }

    IEnumerator RotateInvert()
    {
        float startTime = Time.time;
        Vector3 startrotation = m_Door.transform.rotation.eulerAngles;
        while (Time.time - startTime <= m_TimetoOpenDoor)
        {
            // Turns back by m_OpenRotation from the angle read at start, so a door opened to 90
            // ends near 0.
            m_Door.transform.rotation = Quaternion.Euler(startrotation.x, Mathf.Lerp(startrotation.y, startrotation.y - m_OpenRotation, (Time.time - startTime) / m_TimetoOpenDoor), startrotation.z);
            yield return 1;
        }
        yield break;
    }
}
