using UnityEngine;

public class NPCJump : MonoBehaviour {
    private float interval;
    private Rigidbody rb;
    
    // Use this for initialization
    void Start () {
        rb = GetComponent<Rigidbody>();
    }
    
    // Update is called once per frame
    void Update () {
        if (interval > 0)
            interval -= Time.deltaTime;
        // Interval starts at zero, so the first hop fires on the first frame.
        if (interval <= 0) {
            interval = Random.Range (2f, 4f);
            // Upward speed gain is 2 divided by the Rigidbody's mass.
            rb.AddForce (Vector3.up * 2, ForceMode.Impulse);
        }

    }
}
