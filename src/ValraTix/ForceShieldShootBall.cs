/*
 * On each Fire1 press, spawns a bullet at this object, turns it toward the world point under the
 * mouse, and pushes it along that direction once with force speed.
 */
using UnityEngine;

//Add script to Player gameobject...

namespace ValraTix
{
    public class ForceShieldShootBall : MonoBehaviour
    {
        public Rigidbody bullet;
        public Transform origshoot;
        public float speed = 1000;
        private float distance = 10f;

        void Update()
        {
            if (Input.GetButtonDown("Fire1"))
            {
                // The z value sets how far in front of the main camera ScreenToWorldPoint places
                // the aim point, here 10 units.
                Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, distance);
                mousePos = Camera.main.ScreenToWorldPoint(mousePos);

                Rigidbody clone;
                clone = Instantiate(bullet, transform.position, Quaternion.identity);
                clone.transform.LookAt(mousePos);
                clone.AddForce(clone.transform.forward * speed);
            }
        }
    }
}
