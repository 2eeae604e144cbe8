using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The police and army on the street: who is out, and the aggro thresholds of the wanted stars.
/// </summary>
public class CopController : MonoBehaviour
{
    private static CopController _Instance;
    public static CopController Instance
    {
        get
        {
            if (_Instance == null)
                _Instance = FindObjectOfType<CopController>();
            return _Instance;
        }
    }

    public List<GameObject> cops = new List<GameObject>();
    public List<GameObject> copsCar = new List<GameObject>();
    public List<GameObject> military = new List<GameObject>();
    public List<GameObject> militaryCar = new List<GameObject>();
    public List<GameObject> godzilas = new List<GameObject>();

    public float aggroLvl;
    public Vector4 forStars;
    public float forStars5;
}
