/*
 * Moves an agent through a graph of waypoint objects. StartC picks the nearest Node-tagged object
 * as the start and stores it with the spawn position. Each FixedUpdate turns the agent toward
 * curNode and moves it forward until it is within a random arrival radius. It then asks
 * FindNewNode for a random neighbor, and at action nodes DoAction first stops it for a while. The
 * speed field is shared state: DoAction sets it to 0 and back to 1, and FixedUpdate maps it onto
 * the animator's "switch" parameter. At exitObj the agent moves only while near trTrain4, and
 * Activate puts it back at its start.
 */
using UnityEngine;
using System.Collections;

public class AI : MonoBehaviour {
    public GameObject ragdoll;

    GameObject[] possibleNodes;
    public GameObject curNode;
    public int stateAnim = 0;

    GameObject startNode;
    public Transform trTrain4;

    GameObject preNode;
    GameObject newNode;
    public bool doesActions = false;
    public bool dontBackTrack = false;
    public GameObject exitObj;
    public string Action = "Idle_Combat_Shoulders";
    public string Walk = "Move_Walk225";
    public string Run = "Move_Sprint450";
    public float speed = 0.04f;
    public float damping = 6.0f;
    public bool doesAnimations = true;

    bool exit = false;
    Animator animator;
    Vector3 startPosition;
    Transform myTr;

    /// <summary>
    /// Distance to trTrain4 within which the agent walks toward exitObj. It starts at 9, is raised
    /// to 30 once walking begins, and is set back to 9 by Activate.
    /// </summary>
    float distMoveToS = 9f;

    void Start() {
        StartC();


    }

	/// <summary>
	/// Runs once. A set startNode means it and the start position are already cached for Activate
	/// to restore.
	/// </summary>
	void StartC () {
        if (startNode != null) {
            return;
        }
        startPosition = transform.position;
        myTr = transform;
        exit = false;
        if (startNode == null) {
            curNode = FindStartNode();
        }
        startNode = curNode;

        if (curNode == null) {
            Debug.LogError("curNode==NULL");
        }
        animator = GetComponent<Animator>();
        randomDistCur = randDistNode[Random.Range(0, randDistNode.Length)];

    }



    /// <summary>
    /// Does nothing if the agent is already active. If Activate runs before the object was ever
    /// enabled, Start has not run yet, so StartC is called here; its startNode guard then turns the
    /// later Start call into a no-op.
    /// </summary>
    public void Activate() {
        if (gameObject.activeSelf) {
            return;
        }
        // Resets the exit threshold so the 9-to-30 switch in FixedUpdate begins again.
        distMoveToS = 9f;
        // DeActivate during an action pause stopped DoAction before it set speed back.
        if (speed == 0) {
            speed = 1f;
        }
        if (startNode != null) {
            curNode = startNode;
            transform.position = startPosition;
        }else{
            StartC();
        }
        gameObject.SetActive(true);
    }
    public void DeActivate() {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Arrival radii to choose from; one is picked in StartC and a new one at each action.
    /// </summary>
    float[] randDistNode = new float[] { 0.2f, 0.4f, 0.6f, 0.8f};
    float randomDistCur;
	public void FixedUpdate () {
        if (doesAnimations) {
            if (speed == 0) {
                if (curNode != exitObj) {
                    animator.speed = 1;
                    animator.SetInteger("switch", 0);
                }
            } else if (speed == 1) {
                if (curNode != exitObj) {
                    animator.speed = 0.7f;
                    animator.SetInteger("switch", 1);
                }
            } else if (speed >= 6) {

            }
        }
        if (curNode == null) {
            curNode = startNode;
        }
        // Translate moves along the agent's own forward axis, so the agent follows its smoothed
        // facing and curves toward the node rather than moving straight at it. Inside FixedUpdate,
        // Time.deltaTime is the fixed timestep, so speed is in units per second.
        Quaternion rotation = Quaternion.LookRotation(curNode.transform.position - myTr.position);
        myTr.rotation = Quaternion.Slerp(myTr.rotation, rotation, Time.deltaTime * damping);
        if (Vector3.Distance(curNode.transform.position, myTr.position) > randomDistCur) {
            if (curNode != exitObj) {
                myTr.Translate(Vector3.forward * speed * Time.deltaTime);
            }else
            if (Vector3.Distance(myTr.position, trTrain4.position) < distMoveToS) {
                animator.speed = 1f;
                speed = 2;
                myTr.Translate(Vector3.forward * speed * Time.deltaTime);
                animator.SetInteger("switch", 1);
                stateAnim = 1;
                distMoveToS = 30;
            }else {
                // When it is too far from trTrain4, the agent holds in front of exitObj in
                // animator state 0.
                stateAnim = 0;
                animator.SetInteger("switch", 0);
            }
        } else {
            // Every node the agent reaches needs a Waypoint component. DoAction starts before the
            // next node is chosen, so during the pause the agent keeps turning toward that new
            // node.
            if (doesActions && curNode.GetComponent<Waypoint>().actionNode) {
                StartCoroutine(DoAction());
            }
            curNode = FindNewNode();
            // FindNewNode samples only while newNode is null, so without this reset the next call
            // would return the old node straight away.
            newNode = null;
        }

        if (curNode == null)
        {
            return;
        }
    }
    public GameObject FindNewNode()
    {
        int counter = 10;
        // possibleNodes must hold at least one entry; the random index below assumes this.
        possibleNodes = curNode.GetComponent<Waypoint>().possibleNodes;

        // Up to 10 random tries. If all of them land on preNode, the result is null and
        // FixedUpdate falls back to startNode.
        while (newNode == null && counter-- > 0)
        {
            newNode = possibleNodes[Random.Range(0, possibleNodes.Length)]; //adding a random node to the New node//
            if (dontBackTrack && newNode == preNode) //if same node then sets newnode to null
            {
                newNode = null;
            }
        }

        // Stored so that on the next call dontBackTrack can reject the node the agent just left.
        preNode = curNode;  //making the current node the new prenode//
        return newNode;
    }

    public GameObject FindStartNode()
    {
        // The nearest Node-tagged object within 5 units wins. With none, the agent's own object is
        // returned.
        GameObject res = this.gameObject;
        GameObject[] nodes = GameObject.FindGameObjectsWithTag("Node");
        // The comparison is strict, so a node exactly 5 units away is not picked.
        float dist = 5f;
        Vector3 curPos = transform.position;
        for (int i = 0; i < nodes.Length; i++)
        {
            float temp = Vector3.Distance(nodes[i].transform.position, curPos);
            if (temp < dist)
            {
                res = nodes[i];
                dist = temp;
            }
        }
        return res;
    }

    /// <summary>
    /// Zeroing speed stops the forward movement, and the arrival radius is rolled again.
    /// Random.Range with two equal ints returns that value, so the pause is always five seconds.
    /// </summary>
    IEnumerator DoAction() {
        speed = 0;
        randomDistCur = randDistNode[Random.Range(0, randDistNode.Length)];
        yield return new WaitForSeconds(Random.Range(5, 5));
        speed = 1f;
    }
}
