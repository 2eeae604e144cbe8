/*
 * Locks this object's rotation to the value it had at Start, restoring it every frame so rotation
 * from its parent or elsewhere never shows.
 */
using UnityEngine;

namespace TaltaTro
{
	public class MapFixAvatar : MonoBehaviour
	{
		Quaternion rotation;
		void Start()
		{
			rotation = transform.rotation;
		}

		void Update()
		{
			transform.rotation = rotation;
		}
	}
}
