using UnityEngine;

/// <summary>
/// Only holds the but2 reference; Start and Update do no work.
/// </summary>
public class AttackButton : MonoBehaviour {
    public GameObject but2;
	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
