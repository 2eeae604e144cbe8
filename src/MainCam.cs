/*
 * Each frame puts this object on a target, looked up by the name "GOAT" if unset, and eases its
 * rotation toward the target's while keeping only the yaw.
 */
using UnityEngine;

public class MainCam : MonoBehaviour
{
    public GameObject target;

    // Update is called once per frame
    void Update()
    {
        if (target == null) {
            target = GameObject.Find ("GOAT");
        }
        GetComponent<Transform> ().position = target.transform.position;
        // Slerp by 0.2 closes a fifth of the remaining angle per frame, so how fast it catches up
        // depends on frame rate.
        GetComponent<Transform> ().rotation = Quaternion.Slerp (GetComponent<Transform> ().rotation, target.transform.rotation, 0.2f);
        // Zeroing pitch and roll after the slerp keeps the view level while it still turns with
        // the target's heading.
        GetComponent<Transform> ().eulerAngles = new Vector3 (0, GetComponent<Transform> ().eulerAngles.y, 0);
    }
}
