/*
 * Asset describing one limb kind: which body slot it fits and the score Stick awards.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Member", menuName = "Custom/MemberManager", order = 1)]
public class MemberObject : ScriptableObject
{
    public enum MemberType
    {
        Torso,
        Head,
        LeftLeg,
        RightLeg,
        LeftArm,
        RightArm,
    }

    public MemberType m_Memberchoice;
    public int Score = 10;
}
