/*
 * Counts hits on an object and, when they run out, hides it for restoreTime seconds before
 * bringing it back. The hit that brings the count to zero may advance the current Destroy mission
 * if this object lists that mission's destroyable type. Start must run first, because it fills the
 * hit counter and caches the MeshRenderer used to hide and show the object. The object stays in
 * the scene throughout, so the same instance is reused after each restore.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace TaltaTro {

    public class DestroybleObject : MonoBehaviour
    {
        /// <summary>
        /// Hits left before the object is hidden. It is filled from hitCount in Start and again
        /// after each restore.
        /// </summary>
        private int hitCountCurrent;
        public int hitCount=5;
        public float restoreTime=30f;
        MeshRenderer mesh;
        Collider col;

        public List<ObjectType> destractbleType;

        public enum ObjectType
        {
            ANY,
            GRAVE
        }

        public void HitObject()
        {
            hitCountCurrent--;

            // Only the hit that lands exactly on zero triggers. Further calls while the object is
            // hidden push the count below zero, and they stay ignored until the restore refills
            // it.
            if (hitCountCurrent==0)
            {
                // check for missions
                if (StaticData.currentGameType == StaticData.GameType.MISSIONS && TaskController.Instance.currentTaskOrder.currentMission < TaskController.Instance.currentTaskOrder.taskStructure.Count)
                {
                    // The bound check above ensures currentMission is a valid index into
                    // taskStructure before this lookup.
                    TaskController cont = TaskController.Instance;
                    Task mission = cont.currentTaskOrder.taskStructure[cont.currentTaskOrder.currentMission];

                    // The mission advances only when it is a Destroy quest and its destroybleType
                    // appears in this object's destractbleType list.
                    if (mission.currentQuestType.Equals(Task.questType.Destroy) && isContainType(mission.destroybleType))
                    {
                        mission.ProgressInMission();
                    }
                }

                
                mesh.enabled = false;
                // Every Collider on the object is turned off, not just the single one cached in
                // col.
                Collider[] cols = gameObject.GetComponents<Collider>();
                foreach (var item in cols)
                {
                    item.enabled = false;
                }
                StartCoroutine(cr_WaitBeforeRestore(restoreTime));
            }
        }

        /// <summary>
        /// Waits the given seconds, then shows the mesh, turns all colliders back on and refills
        /// the hit counter so the cycle can repeat.
        /// </summary>
        private IEnumerator cr_WaitBeforeRestore(float seconds)
        {
            yield return new WaitForSeconds(seconds);
            mesh.enabled = true;
            Collider[] cols = this.gameObject.GetComponents<Collider>();

            foreach (var item in cols)
            {
                item.enabled = true;
            }
            hitCountCurrent = hitCount;
            yield break;
        }

        /// <summary>
        /// Returns true only when type appears in destractbleType, so an empty list gives false.
        /// ANY has no special meaning here; it matches only an entry that is itself ANY.
        /// </summary>
        public bool isContainType(ObjectType type)
        {
            if (destractbleType.Count > 0)
            {
                foreach (var item in destractbleType)
                {
                    if (item.Equals(type))
                    {
                        return true;
                    }
                }
                return false;
            }
            else
                return false;
        }

        // Use this for initialization
        void Start()
        {
            hitCountCurrent = hitCount;
            if (GetComponent<MeshRenderer>())
            {
                mesh = GetComponent<MeshRenderer>();
            }

            if (GetComponent<Collider>())
            {
                col = GetComponent<Collider>();
            }
        }
    }    
}
