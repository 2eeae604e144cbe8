/*
 * Food pickup that spins while uneaten and disappears for 20 seconds after being eaten. Start
 * gives it a random starting angle and gathers the colliders and renderers that
 * SwitchCollidersAndRenderers later toggles together. MarkAsEaten hides them and starts the
 * respawn coroutine, which restores them and clears eaten.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace TaltaTro
{
    public class Item : MonoBehaviour
	{

		public enum ItemType
		{
			Eatable
		}

		public enum ItemName
		{
			Meat
		}

		public ItemType itemType;

		public ItemName itemName;
		public int hungerRestore;
		public int hpRestore;

		public bool eaten = false;

		public List<Renderer> renderers = new List<Renderer>();
		public List<Collider> colliders = new List<Collider>();

		// Use this for initialization
		void Start()
		{


			this.transform.Rotate(new Vector3(1f, 0, 0), Random.Range(0, 360), Space.Self);
			foreach (var item in this.GetComponentsInChildren<Collider>())
			{
				colliders.Add(item);
			}
			foreach (var item in this.GetComponents<Collider>())
			{
				colliders.Add(item);
			}

			foreach (var item in this.GetComponentsInChildren<Renderer>())
			{
				renderers.Add(item);
			}
			foreach (var item in this.GetComponents<Renderer>())
			{
				renderers.Add(item);
			}
		}
		/// <summary>
		/// Throttles spinning. Each 5-degree step starts a coroutine that blocks the next step for
		/// 0.05 s, so rotation is capped near 20 steps × 5° = 100° per second whatever the frame
		/// rate.
		/// </summary>
		bool canRotateFood = true;
		// Update is called once per frame
		void Update()
		{
			if (!eaten && canRotateFood)
			{
				this.transform.Rotate(new Vector3(1f, 0f, 0f), 5, Space.Self);
				StartCoroutine(cr_rotate_food());
			}
		}

		public void SwitchCollidersAndRenderers(bool state)
		{
			foreach (var item in colliders)
			{
				item.enabled = state;
			}
			foreach (var item in renderers)
			{
				item.enabled = state;
			}
		}

		public void MarkAsEaten()
		{
			if (itemType.Equals(Item.ItemType.Eatable))
			{
				eaten = true;
				SwitchCollidersAndRenderers(false);
				// The 20-second wait uses scaled time, so it stalls while the game is paused with
				// a time scale of zero.
				StartCoroutine(cr_respawn_food());
			}
		}

		IEnumerator cr_respawn_food()
		{
			yield return new WaitForSeconds(20);
			eaten = false;
			SwitchCollidersAndRenderers(true);
			yield break;
		}

		IEnumerator cr_rotate_food()
		{
			canRotateFood = false;
			yield return new WaitForSeconds(0.05f);
			canRotateFood = true;
			yield break;
		}

	}
}
