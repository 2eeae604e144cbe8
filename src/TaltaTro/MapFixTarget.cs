/*
 * Each frame, moves this object over TaskController.QuestPosition while keeping its own height,
 * and shows its renderer only while that position is not the zero vector.
 */
using UnityEngine;

namespace TaltaTro{
    public class MapFixTarget : MonoBehaviour
    {
        private Renderer render;

	    void Start () {
            // Cached once here, so Update relies on a Renderer being on this same object.
            render = GetComponent<Renderer>();
	    }
	
	    void Update () {
            if (!TaskController.QuestPosition.Equals(Vector3.zero))
            {
                this.transform.position = new Vector3(TaskController.QuestPosition.x, this.transform.position.y, TaskController.QuestPosition.z);
                if (!render.enabled)
                {
                    render.enabled = true;
                }
            }
            else
            {
                render.enabled = false;
            }
        }
    }
}
