using UnityEngine;

namespace TaltaTro
{
    /// <summary>
    /// Makes the break effect where the object stands.
    /// </summary>
    public class DestroyableBuild : MonoBehaviour
    {
        public GameObject particlePrefab;

        public void Dest()
        {
            Instantiate(particlePrefab, transform.position, transform.rotation);
        }
    }
}
