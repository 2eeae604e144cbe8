/*
 * Editor context-menu command that adds MissionsAmount empty children named [1], [2] and so on.
 * Each run adds a new set of children.
 */
using UnityEngine;

//Скрипт для создания дочерних объектов для родителя
public class AutoMissionCreator : MonoBehaviour {
	public int MissionsAmount;

    [ContextMenu("CreateMissionChildObjects")]
	public void CreateMissionChildObjects(){
		for (int i = 0; i < MissionsAmount; i++) {
			GameObject mission = new GameObject ("["+(i+1)+"]");
			mission.transform.SetParent (this.gameObject.transform);
		}
	}
}
