/*
 * Raises a zone event named by triggerString whenever a collider whose tag contains "Player"
 * enters this trigger.
 */
using System;
using UnityEngine;

namespace QuestSystem
{
    public class QuestZoneTrigger : MonoBehaviour
    {
        public String triggerString;

        private void OnTriggerEnter(Collider other)
        {
            if (other.tag.Contains("Player"))
            {
                CustomEventSystem.TriggerZoneEvent(triggerString);
            }
        }
    }
}
