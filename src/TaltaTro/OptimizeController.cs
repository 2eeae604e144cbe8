/*
 * Once per second, walks StaticData.allNPCs and toggles NPC GameObjects by distance to the player
 * object. Living NPCs with offWhenPlayerFar set are deactivated beyond the distance limit. Inside
 * the limit they are reactivated, with InitNPC, as long as no active car or human stands too
 * close. The player field is switched by NPCController.Control and UnControled, so the check
 * follows whatever body is in use.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace TaltaTro{ 
	public class OptimizeController : MonoBehaviour {
		public float distance = 80;
		public float minimalDistanceForCars = 4;
		public float minimalDistanceForHumans = 3;
		private bool timeToCheck = true;
		public GameObject player;
		
		private static OptimizeController _Instance;
		/// <summary>
		/// Looked up lazily with FindObjectOfType on first use and cached.
		/// </summary>
		public static OptimizeController Instance {
			get {
				if ( _Instance == null ) {
					_Instance = (OptimizeController)FindObjectOfType( typeof( OptimizeController ) );
				}
				return _Instance;
			}
		}
		
		// Update is called once per frame
		void Update () {
			// The flag stays false while the coroutine waits, so only one check runs at a time,
			// about once per second.
			if (timeToCheck) {
				StartCoroutine (cr_check_object ());
			}
		}
		
		void OffIfNeedTo () {
			foreach (NPCController currentNPC in StaticData.allNPCs) {
				if (currentNPC.movement.offWhenPlayerFar && !currentNPC.movement.currentState.Equals (NPCController.states.Dead)) {
					if (Vector3.Distance (player.transform.position, currentNPC.transform.position) > distance && currentNPC.gameObject.activeSelf) {
						currentNPC.gameObject.SetActive (false);
					} else if (Vector3.Distance (player.transform.position, currentNPC.transform.position) <= distance && !currentNPC.gameObject.activeSelf) {
						// Large starting value: with no other active car or human, activation goes
						// ahead.
						float tmpClosedDistance = 10000000000;
						// The inactive NPC is skipped in its own scan because activeSelf is false.
						// With minimalDistanceForCars 4 and the nearest active car at 3.5, it
						// stays off until a later check.
						if (currentNPC.isRefersToTheType (NPCController.NPCType.CAR) && currentNPC.movement.offWhenPlayerFar) {
							foreach (NPCController tmpCar in StaticData.cars) {
								if (tmpCar.gameObject.activeSelf) {
									float tmpDistance = Vector3.Distance (tmpCar.transform.position, currentNPC.transform.position);
									if (tmpDistance < tmpClosedDistance) {
										tmpClosedDistance = tmpDistance;
									}
								}
							}
							if (tmpClosedDistance > minimalDistanceForCars) {
								currentNPC.gameObject.SetActive (true);
								// InitNPC resets the animation state, colour capture and patrol
								// destination after the object was inactive.
								currentNPC.InitNPC ();
							}
						} else if (currentNPC.isRefersToTheType (NPCController.NPCType.HUMAN) && currentNPC.movement.offWhenPlayerFar) {
							foreach (NPCController tmpHuman in StaticData.humans) {
								if (tmpHuman.gameObject.activeSelf) {
									float tmpDistance = Vector3.Distance (tmpHuman.transform.position, currentNPC.transform.position);
									if (tmpDistance < tmpClosedDistance) {
										tmpClosedDistance = tmpDistance;
									}
								}
							}
							if (tmpClosedDistance > minimalDistanceForHumans) {
								currentNPC.gameObject.SetActive (true);
								currentNPC.InitNPC ();
							}
						} else {
							currentNPC.gameObject.SetActive (true);
							currentNPC.InitNPC ();
						}
					}
				}
			}
		}
		
		IEnumerator cr_check_object () {
			timeToCheck = false;
			OffIfNeedTo ();
			yield return new WaitForSeconds (1);
			timeToCheck = true;
		}
	}
}
