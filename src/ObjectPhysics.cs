using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On the player: the objects it is holding.
/// </summary>
public class ObjectPhysics : MonoBehaviour
{
    public List<GameObject> held = new List<GameObject>();

    public void UdaliMi(GameObject obj)
    {
        held.Remove(obj);
    }
}
