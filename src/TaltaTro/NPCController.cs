/*
 * Drives one NPC through patrol, follow, idle and fight behaviour while StaticData reports the
 * game as running. Movement goes through the NavMeshAgent in Update when one is present, or
 * through rb.MovePosition in FixedUpdate when none is. takeDmg lowers HP, switches the NPC into
 * Fight against the attacker, may advance the current kill task, and calls Kill on death. Kill
 * hides the NPC instead of destroying it. Control and UnControled move a PlayerController, the
 * camera and OptimizeController's player reference onto this NPC and back. OptimizeController
 * reads offWhenPlayerFar and the Dead state to deactivate NPCs, and calls InitNPC when it
 * reactivates one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace TaltaTro {
	public class NPCController : Entity {
		[System.Serializable]
		public class Stats {
			public int maxHP;
			public int currentHP;
			public int dmg;
			/// <summary>
			/// Fight and Follow stop moving once the target is at or inside this distance, and
			/// Fight attacks from there.
			/// </summary>
			public float AttackRange = 1f;
			/// <summary>
			/// Seconds the private canAttack gate stays closed after each hit, through
			/// cr_Attack_cd.
			/// </summary>
			public float AttackCD;
			/// <summary>
			/// In Fight, a target farther away than this makes an NPC with a NavMeshAgent give up
			/// the chase.
			/// </summary>
			public float LoseRange = 4f;
			/// <summary>
			/// Kill pays this reward and goldForKilling only when stats.Target holds an enabled
			/// PlayerController.
			/// </summary>
			public int expForKilling = 5;
			public int goldForKilling = 10;
			/// <summary>
			/// Must equal the current kill task's onlyQuestNPC for a kill to count toward that
			/// task.
			/// </summary>
			public bool isQuestNPC;
			public bool canBeControlled;
			/// <summary>
			/// Control and UnControled do nothing unless this is set; it is shown while the NPC is
			/// controlled.
			/// </summary>
			public GameObject cat;
			/// <summary>
			/// Skips HP loss, the red flash and the colour capture in InitNPC.
			/// </summary>
			public bool immortal;
			/// <summary>
			/// Decides whether the NPC fights back at all; the private canAttack field is only the
			/// cooldown gate.
			/// </summary>
			public bool canAttack;
			public bool follow;
			/// <summary>
			/// An NPC can carry several tags; isRefersToTheType checks membership, and
			/// OptimizeController tests for CAR and HUMAN.
			/// </summary>
			public List<NPCType> NPCType = new List<NPCController.NPCType> ();
			/// <summary>
			/// Set by takeDmg to the damage source. Fight reads it without a null check.
			/// </summary>
			public GameObject Target;
		}
		
		[System.Serializable]
		public class Patchs {
			public patchsType currentPatchType;
			public Transform[] points;
			/// <summary>
			/// Index into points; changeToNextPoint wraps it back to 0.
			/// </summary>
			public int currentPointId;
			public float movementSpeed;
			public NavMeshAgent navMesh;
			public float rotationSpeed;
			public states currentState;
			/// <summary>
			/// Must be assigned unless the NPC is immortal, because its material colour is read and
			/// written.
			/// </summary>
			public Renderer renderer;
			/// <summary>
			/// When true, the update methods skip work while isFrozen is set, and
			/// OptimizeController may deactivate the object. Control clears it and UnControled sets
			/// it.
			/// </summary>
			public bool offWhenPlayerFar;
			public float distanceToPlayer = 80;
			public bool isFrozen;
		}
		
		[System.Serializable]
		public class NPCSounds {
			public AudioSource source;
			public AudioClip takeDMG;
			public AudioClip Attack;
			public AudioClip Die;
		}

		public Stats stats;
		public Patchs movement;
		public NPCSounds sounds;
		
		public Animator anim;
		/// <summary>
		/// Captured in InitNPC so the red flash and Kill can restore the material.
		/// </summary>
		private Color colorOfMaterial;

		private bool isGrounded;
		public bool isPunched;
		public bool controlled;
		public float punchStrenght;
		private Vector3 punchDirection;
		/// <summary>
		/// True for 0.3 s after Punch, so contact at launch is not treated as landing in
		/// OnCollisionEnter.
		/// </summary>
		private bool isPunchedResently;

		/// <summary>
		/// Set once an enabled PlayerController damages this NPC.
		/// </summary>
		public bool bitten;
		/// <summary>
		/// Cooldown gate, closed by cr_Attack_cd for stats.AttackCD seconds after each attack.
		/// </summary>
		bool canAttack = true;

		public enum NPCType {HUMAN, CAR, ANIMAL, BIKER,
			CHEERLEADER_BROWN,
		 	EMO_BROWN, EMO_WHITE, EMO_ANY,
		  	GRANDMA_BROWN, GRANDMA_WHITE, GRANDMA_ANY,
			GRANDPA_BROWN,
			HIPPIE_WHITE, HIPPIE_BROWN, HIPPIE_ANY,
			NERD_WHITE,
			PRISONER_BROWN,
			RACER_BROWN,
			TOWRIST_WHITE,
			CAR_AMBO, CAR_COP, CAR_RUBBISH, CAR_STANDART, CAR_TAXI, CAR_UTE, CAR_UTE_EMPTY, CAR_VAN, CAR_TANK,
			HORSE, DOG, CAT, POLICEMAN,
			CLOWN, SOLDER, FOOTBOLLER}
		
		public enum states {IDLE, Walk, Fight, Dead}
		public enum patchsType {Patrule, OnePoint, NoTarget, Follow}

		void Awake () {
			InitNPC ();
		}

		/// <summary>
		/// Runs from Awake and again from OptimizeController on each reactivation. It fills in the
		/// Animator and agent references when they are missing and captures the material colour. A
		/// patroller is sent toward its nearest waypoint.
		/// </summary>
		public void InitNPC () {
			InitEntity ();
			
			if (anim == null) {
				if (GetComponent<Animator> ()) {
					anim = GetComponent<Animator> ();
				} else {
					anim = null;
				}
			}

			if (movement.navMesh == null) {
				if (GetComponent<NavMeshAgent> ()) {
					movement.navMesh = GetComponent<NavMeshAgent> ();
				} else {
					movement.navMesh = null;
				}
			}

			if (!stats.immortal) {
				colorOfMaterial = movement.renderer.material.color;
			}

			// The idle animation is set only for an idle NPC with the NoTarget patch type.
			if (movement.currentState.Equals (states.IDLE) && movement.currentPatchType.Equals (patchsType.NoTarget) && anim != null) {
				anim.SetBool ("isIDLE", true);
			}

			if (movement.currentPatchType.Equals (patchsType.Patrule)) {
				movement.currentState = states.Walk;
				if (anim != null) {
					anim.SetBool ("isWalk", true);
				}
				// Patrol starts from the nearest waypoint rather than index 0. It needs at least
				// one point, since an empty array yields -1.
				movement.currentPointId = findClosedPointId (transform.position, movement.points);
				if (movement.navMesh != null) {
					movement.navMesh.SetDestination (movement.points [movement.currentPointId].position);
				} 
			}
		}

		private void Update () {
			// Update runs logic only for NPCs with an agent, and FixedUpdate only for those
			// without, so each NPC is driven by exactly one of them.
			if (StaticData.currentGameState.Equals (StaticData.GameStates.GAMERUNNING) && movement.navMesh != null) {
				if (movement.offWhenPlayerFar) {
					if (!movement.isFrozen) {
						UpdateCode ();
					}
				} else {
					UpdateCode ();
				}
			}
		}
		
		private void FixedUpdate () {
			if (StaticData.currentGameState.Equals (StaticData.GameStates.GAMERUNNING) && movement.navMesh == null) {
				if (movement.offWhenPlayerFar) {
					if (!movement.isFrozen) {
						UpdateCodeFixedUpdate ();
					}
				} else {
					UpdateCodeFixedUpdate ();
				}
			}
		}

		private void UpdateCodeFixedUpdate () {
			if (!movement.currentState.Equals (states.Dead) && !controlled) {
				MoveToPointFixedUpdate ();
				Fight ();
			}
		}
		
		private void UpdateCode () {
			if (!movement.currentState.Equals (states.Dead) && !controlled) {
				MoveToPoint ();
				Fight ();
			}
		}
		
		/// <summary>
		/// when we have not Nav Mesh
		/// </summary>
		public void MoveToPointFixedUpdate () {
			// Without an agent, the NPC turns to face the waypoint and moves along its forward
			// vector. With speed 2 and fixedDeltaTime 0.02, that is 0.04 units per physics step.
			if (movement.currentPatchType.Equals (patchsType.Patrule)) {
				if (!controlled
					&& movement.points.Length > 0
					&& movement.currentState.Equals (states.Walk)
					&& movement.currentPatchType.Equals (patchsType.Patrule)
					&& !movement.isFrozen) {
					if (movement.navMesh == null) {
	// and if we do not have navMesh
						transform.LookAt (movement.points [movement.currentPointId].position);
						rb.MovePosition (transform.position + transform.forward * Time.fixedDeltaTime * movement.movementSpeed);
					}
					// Within 0.3 units the waypoint counts as reached, and the next one becomes
					// the target.
					if (Vector3.Distance (transform.position, movement.points [movement.currentPointId].position) < 0.3f) {
						changeToNextPoint ();
					}
				}
			}
			
			// Follow without an agent walks straight at the target until within AttackRange. There
			// it only clears the walk animation.
			if (movement.currentPatchType.Equals (patchsType.Follow)) {
				if (movement.currentState.Equals (states.Walk)
					&& movement.currentPatchType.Equals (patchsType.Follow)
					&& stats.Target != null) {
					float dist = Vector3.Distance (stats.Target.transform.position, transform.position);
					if (dist > stats.AttackRange) {
						transform.LookAt (stats.Target.transform.position);
						rb.MovePosition (transform.position + transform.forward * Time.fixedDeltaTime * movement.movementSpeed);
					} else {
						if (anim != null) {
							anim.SetBool ("isWalk", false);
						}
					}
				}
			}

		}

		/// <summary>
		/// General code for movement
		/// </summary>
		public void MoveToPoint () {
			// With an agent, the path does the travelling; this code only picks the next waypoint
			// on arrival.
			if (movement.currentPatchType.Equals (patchsType.Patrule)) {
				if (!controlled
					&& movement.points.Length > 0
					&& movement.currentState.Equals (states.Walk)
					&& movement.currentPatchType.Equals (patchsType.Patrule)
					&& !movement.isFrozen) {
					// close movement
					if (Vector3.Distance (transform.position, movement.points [movement.currentPointId].position) < 0.3f) {
						changeToNextPoint ();
						if (movement.navMesh != null) {
							// The old path is cleared before the new destination is set, so the
							// agent heads straight to the next point.
							movement.navMesh.ResetPath ();
							movement.navMesh.SetDestination (movement.points [movement.currentPointId].position);
						}
					}
				}
			} else if (movement.currentPatchType.Equals (patchsType.Follow)) {
				// Follow job
				if (movement.currentState.Equals (states.Walk)
					&& movement.currentPatchType.Equals (patchsType.Follow)
					&& stats.Target != null) {
					float dist = Vector3.Distance (stats.Target.transform.position, transform.position);
					// The destination is refreshed every frame while the target is out of range,
					// so a moving target is tracked.
					if (dist > stats.AttackRange) {
						if (movement.navMesh != null) {
							movement.navMesh.SetDestination (stats.Target.transform.position);
						}
						if (anim != null) {
							anim.SetBool ("isWalk", true);
						}
					} else if (dist <= stats.AttackRange) {
						if (movement.navMesh != null) {
							movement.navMesh.ResetPath ();
						}
						if (anim != null) {
							anim.SetBool ("isWalk", false);
						}
					}
				}
			}
		}

		/// <summary>
		/// Fight module for NPC
		/// </summary>
		public void Fight () {
			// Splits the distance into three bands. With AttackRange 1 and LoseRange 4, a distance
			// of 5 gives up, 2.5 chases and 0.8 attacks.
			if (movement.currentState.Equals (states.Fight)) {
				float dist = Vector3.Distance (stats.Target.transform.position, transform.position);
				if (dist > stats.LoseRange) {
					// Giving up happens only with an agent. Patrol NPCs return to Walk and
					// NoTarget NPCs go IDLE. For other patch types only the path is cleared and
					// the state stays Fight.
					if (movement.navMesh != null) {
						movement.navMesh.ResetPath ();
	
					// stop chasing a player and back to the path
						if (movement.currentPatchType.Equals (patchsType.Patrule)) {
							movement.navMesh.SetDestination (movement.points [movement.currentPointId].position);
							movement.currentState = states.Walk;
						} else if (movement.currentPatchType.Equals (patchsType.NoTarget)) {
							if (anim != null) {
								anim.SetBool ("isWalk", false);
							}
							movement.currentState = states.IDLE;
						}
					}
				} else if (dist > stats.AttackRange) {
					if (movement.navMesh != null) {
						movement.navMesh.SetDestination (stats.Target.transform.position);
					}
					if (anim != null) {
						anim.SetBool ("isWalk", true);
					}
				} else if (dist <= stats.AttackRange) {
					if (movement.navMesh != null) {
						movement.navMesh.ResetPath ();
					}
					if (anim != null) {
						anim.SetBool ("isWalk", false);
					}
					if (stats.canAttack) {
						transform.LookAt (stats.Target.transform.position);
						if (canAttack) {
							// Starting the cooldown first closes the gate at once, so the next
							// frame cannot hit again. With AttackCD 1.5, hits land at most every
							// 1.5 s.
							StartCoroutine (cr_Attack_cd (stats.AttackCD));
							StartCoroutine (cr_AttackAnimation_cd ());
							HitTarget ();
						}
					}
				}
			}
		}
		
		/// <summary>
		/// do some effect for NPC when he deals dmg to player
		/// </summary>
		public void HitTarget () {
			// A PlayerController target takes damage through dealDmg and an NPC target through
			// takeDmg. The attack sound plays even if the target has neither.
			if (stats.Target.GetComponent<PlayerController>()) {
				stats.Target.GetComponent<PlayerController>().dealDmg(stats.dmg, gameObject);
			} else if (stats.Target.GetComponent<NPCController>()) {
				stats.Target.GetComponent<NPCController>().takeDmg(stats.dmg, transform.gameObject);
			}
			playSound (sounds.Attack);
		}

		/// <summary>
		/// Uses -1 as a "nothing yet" marker. An empty array returns Vector3.zero, and on ties the
		/// earliest point wins.
		/// </summary>
		Vector3 findClosestPoint (Vector3 currentPoint, Vector3[] allPoints) {
			float tmpClosedDistance = -1;
			Vector3 tmpVector3 = Vector3.zero;

			foreach (Vector3 point in allPoints) {
				float tmpDist = Vector3.Distance (point, currentPoint);
				if (tmpClosedDistance == -1) {
					tmpClosedDistance = tmpDist;
					tmpVector3 = point;
				} else if (tmpClosedDistance > tmpDist) {
					tmpClosedDistance = tmpDist;
					tmpVector3 = point;
				}
			}
	
			return tmpVector3;
		}

		/// <summary>
		/// Same search, but returns an index, and -1 for an empty array. For distances 5, 2 and 2
		/// it returns 1.
		/// </summary>
		int findClosedPointId (Vector3 currentPoint, Transform[] allPoints) {
			float tmpClosedDistance = -1;
			int tmpId = -1;

			for (int i = 0; i < allPoints.Length; i++) {
				float tmpDist = Vector3.Distance (allPoints [i].position, currentPoint);
				if (tmpClosedDistance == -1) {
					tmpClosedDistance = tmpDist;
					tmpId = i;
				} else if (tmpClosedDistance > tmpDist) {
					tmpClosedDistance = tmpDist;
					tmpId = i;
				}
			}
			return tmpId;
		}

		public void changeToNextPoint () {
			movement.currentPointId++;
			// Wraps past the last index; with 3 points, 2 becomes 0.
			if (movement.currentPointId > movement.points.Length - 1) movement.currentPointId = 0;
		}
		
		/// <summary>
		/// Take damage from outside
		/// </summary>
		public void takeDmg (int dmg, GameObject source) {
			// A dead NPC takes no more hits, so its death is not played and rewarded again.
			if (movement.currentState.Equals (states.Dead)) {
				return;
			}
			// Marks the NPC bitten before the self-hit check, so even a self-hit from an enabled
			// PlayerController sets the flag.
			PlayerController Target = source.GetComponent<PlayerController>();
			if (Target != null) {
				if (Target.enabled) {
					if (!bitten) {
						bitten = true;
					}
				}
			}
			
			// A self-hit returns before any retargeting, sound or HP change.
			if (source.Equals (gameObject)) {
				Debug.Log ("Punch him self");
				return;
			}

			if (stats.canAttack) {
		
				// Only the attacker that starts a fight becomes the target; later hits do not
				// retarget until the fight ends.
				if (!movement.currentState.Equals (states.Fight)) {
					stats.Target = source;
					movement.currentState = states.Fight;
					if (anim != null) {
						anim.SetBool ("isWalk", false);
					}
				}
			}
			playSound (sounds.takeDMG);
			if (!stats.immortal) {
				// HP can go below zero; any value of 0 or less counts as death.
				stats.currentHP -= dmg;
		
				StartCoroutine (cr_Color_red ());
		
				if (stats.currentHP <= 0) {
					PlayerController playerToGiveExp = source.GetComponent<PlayerController>();
					if (playerToGiveExp != null) {
						if (playerToGiveExp.enabled) {
							TaskController taskController = TaskController.Instance;
							// The kill counts for the task only when several checks pass. The
							// mission index must be in range and the mission must be a Kill quest.
							// The NPC must carry the mission's NPCType, and its quest flag must
							// match. Kill runs whatever the source.
							if (taskController.currentTaskOrder.currentMission < taskController.currentTaskOrder.taskStructure.Count) {
								if (taskController.currentTaskOrder.taskStructure [taskController.currentTaskOrder.currentMission].currentQuestType.Equals (Task.questType.Kill)) {
									if (isRefersToTheType (taskController.currentTaskOrder.taskStructure [taskController.currentTaskOrder.currentMission].NPCType)) {
										if (taskController.currentTaskOrder.taskStructure [taskController.currentTaskOrder.currentMission].onlyQuestNPC.Equals (stats.isQuestNPC)) {
											taskController.currentTaskOrder.taskStructure [taskController.currentTaskOrder.currentMission].ProgressInMission ();
										} 
									}
								}
							}
						}
					}
					Kill ();
				}
			}
		}
		
		/// <summary>
		/// Kill NPC, restore its color, change state and give exp to the player
		/// </summary>
		public void Kill () {
			// Restores the colour because a red flash may still be running when the NPC dies.
			movement.renderer.material.color = colorOfMaterial;
			movement.currentState = states.Dead;
			playSound (sounds.Die);
			DestroyableBuild particleGenerator = GetComponent<DestroyableBuild>();
			if (particleGenerator != null) {
				Debug.Log ("Particles was created!");
				particleGenerator.Dest ();
			}
	
			// Rewards go to stats.Target, the attacker that started the fight. That may not be the
			// source of the final hit, which is the one task progress checks.
			if (stats.Target != null) {
				PlayerController pc = stats.Target.GetComponent<PlayerController>();
				if (pc != null) {
					if (pc.enabled) {
						StaticData.AddExp (stats.expForKilling);
						StaticData.AddGold (stats.goldForKilling);
					}
				}
			}
			// If this NPC was under control, its PlayerController is switched off and its agent
			// turned back on.
			PlayerController lastBitten = GetComponent<PlayerController>();
			if (lastBitten != null) {
				lastBitten.enabled = false;
				if (GetComponent<NavMeshAgent>()) {
					movement.navMesh.enabled = true;
				}
			}
			// The object stays alive but is hidden and non-colliding. OptimizeController ignores
			// Dead NPCs from then on.
			Collider[] cols = transform.GetComponentsInChildren<Collider>();
			foreach (Collider c in cols) {
				c.enabled = false;
			}
			Renderer[] rends = transform.GetComponentsInChildren<Renderer>();
			foreach (Renderer r in rends) {
				r.enabled = false;
			}
		}
		
		/// <summary>
		/// make NPC red for some time.
		/// </summary>
		IEnumerator cr_Color_red () {
			// Turns the NPC red for 0.2 s and then restores the colour captured in InitNPC.
			movement.renderer.material.color = Color.red;
			yield return new WaitForSeconds (0.2f);
			movement.renderer.material.color = colorOfMaterial;
		}

		IEnumerator cr_Attack_cd (float cd) {
			canAttack = false;
			yield return new WaitForSeconds (cd);
			canAttack = true;
		}

		/// <summary>
		/// Holds the attack animation flag for 0.6 s, independent of AttackCD.
		/// </summary>
		IEnumerator cr_AttackAnimation_cd () {
			if (anim != null) {
				anim.SetBool ("isAttack", true);
			}
			yield return new WaitForSeconds (0.6f);
			if (anim != null) {
				anim.SetBool ("isAttack", false);
			}
		}

		IEnumerator cr_isPunched () {
			isPunchedResently = true;
			yield return new WaitForSeconds (0.3f);
			isPunchedResently = false;
		}

		void OnCollisionEnter (Collision coll) {
			// Only touching the Road or DestractbleObjects layers counts as ground.
			if (coll.gameObject.layer.Equals (LayerMask.NameToLayer ("Road")) || coll.gameObject.layer.Equals (LayerMask.NameToLayer ("DestractbleObjects"))) {
				isGrounded = true;
				if (!isPunchedResently && isPunched) {
					isPunched = false;
					// Landing after a punch sends the agent back to its waypoint. This assumes a
					// non-empty points array; an NPC without a NavMeshAgent just lands.
					if (movement.navMesh != null) {
						movement.navMesh.ResetPath ();
						movement.navMesh.SetDestination (movement.points [movement.currentPointId].position);
					}
				}
			}
		}

		/// <summary>
		/// Punch this object with given Vector3
		/// </summary>
		/// <param name="punchDirection">Punch direction.</param>
		public void Punch (Vector3 punchDirection) {
			// The impulse is applied only to an NPC with an agent, and its vertical part is always
			// 10, whatever punchDirection.y holds. The agent's path is cleared first.
			isPunched = true;
			punchStrenght = 10;
			isPunchedResently = true;
			this.punchDirection = punchDirection;
			if (GetComponent<NavMeshAgent>()) {
				movement.navMesh.ResetPath ();
				rb.AddForce (new Vector3 (punchDirection.x, 10, punchDirection.z), ForceMode.Impulse);
			}
			StartCoroutine (cr_isPunched ());
		}

		/// <summary>
		/// Is NPC has the right type.
		/// </summary>
		public bool isRefersToTheType (NPCType type) {
			foreach (NPCType npc in stats.NPCType) {
				if (npc.Equals (type)) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Moves control from the player to this NPC. It reuses or adds a PlayerController, hides
		/// the real player, disables the agent, retargets the camera, and points OptimizeController
		/// at this object. The agent must be assigned here.
		/// </summary>
		public void Control () {
			if (stats.canBeControlled && stats.cat != null) {
				stats.cat.SetActive (true);
				if (GetComponent<PlayerController>()) {
					GetComponent<PlayerController>().enabled = true;
				} else {
					PlayerController tmp = gameObject.AddComponent<PlayerController>();
					tmp.playerType = PlayerController.PlayerTypes.Controlled;
					tmp.InitPlayer ();
					tmp.UpdateGUIIndicators ();
				}

				//hide real player
				PlayerController.Instance.gameObject.SetActive (false);

				if (movement.currentPatchType.Equals (patchsType.Patrule)) {
					// The patrol path is cleared before the agent is disabled.
					movement.navMesh.ResetPath ();
				}
				movement.navMesh.enabled = false;

				//set camera target
				CameraController.Instance.SetCameraTarget (transform);
				CameraController.Instance.UpdateCam ();
		
				// Stops OptimizeController from deactivating the NPC while it is being controlled.
				movement.offWhenPlayerFar = false;
				controlled = true;

				OptimizeController.Instance.player = gameObject;
				PlayerController.currentState = PlayerController.PlayerTypes.Controlled;
			}
		}

		/// <summary>
		/// delete controller on NPC and back to the player
		/// </summary>
		public void UnControled () {
			if (stats.canBeControlled && stats.cat != null) {
				stats.cat.SetActive (false);
		
				if (GetComponent<PlayerController>()) {
					GetComponent<PlayerController>().enabled = false;
				}
		
				PlayerController.Instance.gameObject.SetActive (true);
				// The real player reappears where the controlled NPC stands.
				PlayerController.Instance.gameObject.transform.position = gameObject.transform.position;
				PlayerController.Instance.isHungerDrain = true;
				PlayerController.Instance.isHPDrain = true;
				PlayerController.Instance.isPunchedResently = false;
				PlayerController playerCont = GetComponent<PlayerController>();
				if (playerCont != null) {
					playerCont.enabled = false;
				}
		
				if (GetComponent<NavMeshAgent>()) {
					// Only living patrol NPCs get their agent re-enabled and sent back to their
					// waypoint; others keep it disabled.
					if (!movement.currentState.Equals (states.Dead) && movement.currentPatchType.Equals (patchsType.Patrule)) {
						if (anim != null) {
							anim.SetBool ("isWalk", true);
						}
						movement.navMesh.enabled = true;
						movement.navMesh.SetDestination (movement.points [movement.currentPointId].position);
					}
				}
		
				//set camera target back to the player
				CameraController.Instance.SetCameraTarget (PlayerController.Instance.gameObject.transform);
				CameraController.Instance.UpdateCam ();
		
				// Always set back to true, whatever it was before Control.
				movement.offWhenPlayerFar = true;
				controlled = false;
		
				GUIElements.Instance.guiOnScene.bloodImageGUI.gameObject.SetActive(false);
		
				PlayerController.Instance.UpdateGUIIndicators ();

				OptimizeController.Instance.player = PlayerController.Instance.gameObject;
				PlayerController.currentState = PlayerController.PlayerTypes.Original;
			}
		}

		#region Sound playage

		/// <summary>
		/// Logs and skips when the source or clip is missing, instead of playing; the other
		/// overload uses sounds.source.
		/// </summary>
		public void playSound (AudioClip clip, AudioSource source) {
			if (source == null) {
				Debug.Log ("AudioSource not set");
			} else if (clip == null) {
				Debug.Log ("AudioClip not set");
			} else {
				source.clip = clip;
				source.Play ();
			}
		}


		public void playSound (AudioClip clip) {
			if (sounds.source == null) {
				Debug.Log ("AudioSource not set");
			} else if (clip == null) {
				Debug.Log ("AudioClip not set");
			} else {
				sounds.source.clip = clip;
				sounds.source.Play ();
			}
		}
		
		#endregion
	}
}
