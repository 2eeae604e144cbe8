using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On the player: the objects it is holding. The goat grabs the person in reach and carries it over its head, then
/// throws it or eats it.
/// </summary>
public class ObjectPhysics : MonoBehaviour
{
    public List<GameObject> held = new List<GameObject>();

    public void Grab()
    {
        ManAI man = GetComponent<Control>().PersonInReach();
        if (man == null)
            return;
        man.Shvashen();
        held.Add(man.gameObject);
        man.transform.SetParent(transform);
        man.transform.localPosition = new Vector3(0, 2, 1);
    }

    /// <summary>
    /// The held one flies ahead and up as a thrown body; ManAI's trigger lands it on its first contact.
    /// </summary>
    public void Throw()
    {
        ManAI man = LetGo();
        if (man == null)
            return;
        man.Kinuli();
        Rigidbody body = man.GetComponent<Rigidbody>();
        body.isKinematic = false;
        body.velocity = transform.forward * 8 + Vector3.up * 4;
    }

    public void Eat()
    {
        ManAI man = LetGo();
        if (man != null)
            man.Eats();
    }

    ManAI LetGo()
    {
        if (held.Count == 0)
            return null;
        GameObject obj = held[held.Count - 1];
        UdaliMi(obj);
        obj.transform.SetParent(null);
        return obj.GetComponent<ManAI>();
    }

    public void UdaliMi(GameObject obj)
    {
        held.Remove(obj);
    }
}
