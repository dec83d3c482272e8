/*
 * Tags a limb object with its MemberObject type and whether it is attached.
 */
using UnityEngine;

public class MemberManager : MonoBehaviour
{
    public MemberObject m_MemberType;
    public bool m_InBody;
}
