using UnityEngine;

namespace TaltaTro
{
    /// <summary>
    /// Base of the player and the NPCs: a body moved by physics.
    /// </summary>
    public class Entity : MonoBehaviour
    {
        protected Rigidbody rb;

        public void InitEntity()
        {
            rb = GetComponent<Rigidbody>();
        }
    }
}
