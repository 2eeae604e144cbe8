/*
 * Holds one mission order: an ordered list of tasks, the index of the active one and a gold
 * reward. Tasks report completion through missionsProgress, which moves the index forward and
 * calls Victory once every task is ready.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TaltaTro
{
    [System.Serializable]
    public class TaskOreder {

        /// <summary>
        /// Index into taskStructure; it equals Count once the last task is done.
        /// </summary>
        public int currentMission;
        public string description;
        public List<Task> taskStructure = new List<Task>();

        public int goldForCompliting;
        public bool isComplite()
        {
            foreach(Task task in taskStructure)
            {
                if(!task.isReady)
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Advances only when the current task is ready. The completion check runs on every call,
        /// so once all tasks are ready, each call triggers Victory again.
        /// </summary>
        public void missionsProgress()
        {
            if(currentMission < taskStructure.Count && taskStructure[currentMission].isReady)
            {
                currentMission++;
                if(currentMission < taskStructure.Count && taskStructure[currentMission].MissionsObjects != null)
                {
                    taskStructure[currentMission].MissionsObjects.SetActive(true);
                }
            }
            if(isComplite())
            {
                TaskController.Instance.Victory();
            }
        }
        /// <summary>
        /// Has no effect at index 0. Otherwise it resets the first ready task of the type, in list
        /// order, to need one more action and steps the index back by one.
        /// </summary>
        public void cancelTask(Task.questType taskType)
        {
            if(currentMission == 0)
            {
                return;
            }
            foreach (Task tmpTask in taskStructure)
            {
                if (tmpTask.isReady && tmpTask.currentQuestType.Equals(taskType))
                {
                    tmpTask.isReady = false;
                    tmpTask.repeatToFinish = 1;
                    currentMission--;
                    break;
                }
            }
        }
    }
}
