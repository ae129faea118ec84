/*
 * Implements the task interface without planning anything. There is no constructor, so SubTasks
 * stays null until a caller assigns it. RecalculateSubTask does nothing, and CanBeExecuted always
 * reports success.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace StaffAI.Tasks {
    public class GrindTask : IAITask {
        public float TaskDuration { get; set; }
        public bool IsComplete { get; set; }
        public int ActiveSubtaskIndex { get; set; }
        public List<IAISubTask> SubTasks { get; set; }
        public AISequence MasterSequence { get; set; }

        public void RecalculateSubTask(IAISubTask subTask) {
        }

        public void IAITask(AISequence masterSequence) {
            MasterSequence = masterSequence;
        }

        /// <summary>
        /// Both overloads sort the given list in place by distance to position, nearest first, and
        /// return that same list.
        /// </summary>
        private List<InteractableItem> FindClosestFromList(List<InteractableItem> list, Vector3 position) {
            list.Sort((x, y) => {
                return Vector3.Distance(position, x.transform.position).CompareTo(
                    Vector3.Distance(position, y.transform.position));
            });
            return list;
        }
        private List<EspressoMachine> FindClosestFromList(List<EspressoMachine> list, Vector3 position) {
            list.Sort((x, y) => {
                return Vector3.Distance(position, x.transform.position).CompareTo(
                    Vector3.Distance(position, y.transform.position));
            });
            return list;
        }
        public (bool,Error) CanBeExecuted()
        {
            return (true, null);
        }
    }
}
