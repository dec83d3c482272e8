/*
 * Drives a shield material's hit effect. Each collision stores the contact point in the shield's
 * local space as _HitPosition and sets _HitTime to 500, and Update then counts it down to zero,
 * pushing each value.
 */
using UnityEngine;

//Add script to force shield gameobject...

namespace ValraTix
{
    public class ForceShieldImpactDetection : MonoBehaviour
    {
        private float hitTime;
        private Material mat;

        void Start()
        {
            // Reading .material gives this renderer its own instance, so only this shield shows
            // hits.
            mat = GetComponent<Renderer>().material;
        }

        void Update()
        {
            if (hitTime > 0)
            {
                // Subtracting 1000 per second means a hit of 500 fades over half a second.
                hitTime -= Time.deltaTime * 1000;

                if (hitTime < 0)
                {
                    hitTime = 0;
                }

                mat.SetFloat("_HitTime", hitTime);
            }
        }

        void OnCollisionEnter(Collision collision)
        {
            // Each contact overwrites the last, so the final contact's position is the one kept.
            foreach (ContactPoint contact in collision.contacts)
            {
                mat.SetVector("_HitPosition", transform.InverseTransformPoint(contact.point));
                hitTime = 500;
                mat.SetFloat("_HitTime", hitTime);
            }
        }
    }
}
