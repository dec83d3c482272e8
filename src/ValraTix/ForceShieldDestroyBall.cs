/*
 * Destroys its object lifetime seconds after Start, five by default.
 */
using UnityEngine;

namespace ValraTix
{
    public class ForceShieldDestroyBall : MonoBehaviour
    {
        public float lifetime = 5f;

        void Start()
        {
            Destroy(gameObject, lifetime);
        }
    }
}
