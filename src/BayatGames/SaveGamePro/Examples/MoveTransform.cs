/*
 * Moves this object across the x–z plane each frame by the input axis values times speed.
 */
using UnityEngine;

namespace BayatGames.SaveGamePro.Examples
{
    public class MoveTransform : MonoBehaviour
    {

        public float speed = 0.1f;

        void Update()
        {
            Vector3 pos = transform.position;
            pos.x += Input.GetAxis("Horizontal") * speed;
            pos.z += Input.GetAxis("Vertical") * speed;
            transform.position = pos;
        }
    }

}
