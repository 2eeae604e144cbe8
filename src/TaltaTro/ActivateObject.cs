/*
 * Serializable pair of a GameObject and the active state to give it, defaulting to null and false.
 */
using UnityEngine;

namespace TaltaTro
{
	[System.Serializable]
	public class ActivateObject 
	{
		public GameObject Obj;
		public bool ActiveSet;
		
		public ActivateObject()
		{
			Obj = null;
			ActiveSet = false;
		}
	}
}
