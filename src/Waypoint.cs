using UnityEngine;

/// <summary>
/// A node of the walkers' path: the nodes it links to, and whether walkers pause at it.
/// </summary>
public class Waypoint : MonoBehaviour
{
    public GameObject[] possibleNodes;
    public bool actionNode;
}
