/*
 * Component for one quest node driven through UnityEvents. setNodeActive gates it, and while the
 * node is active, taskCompleted shows a localized quest-completed toast, plays the node-completed
 * sound on all clients through a Photon RPC, then invokes nodeCompletion.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[System.Serializable]
public class QuestNode : MonoBehaviour
{
    public string title;
    [Space]
    public UnityEvent nodeCompletion;
    public UnityEvent checkProgresses;
    bool isActiveNode = false;


    public void SetProgress(int taskid, int progress)
    {
    }

    public void taskCompleted()
    {
        if (nodeCompletion != null && isActiveNode == true)
        {
            ToastMessageSystem.sendToastMessage(MainSystemController.MainController._LocalizationSystem._quest_Completed_Text.GetLocalizedString().Result, 2, true);

            if (isAllTaskCompleted() == true)
            {
                MainSystemController.MainController._animationController.GetComponent<Photon.Pun.PhotonView>().RPC("playCustomSoundRPC", Photon.Pun.RpcTarget.All, "QuestNodeCompleted");
                nodeCompletion.Invoke();
            }



        }
    }

    public void setNodeActive(bool _status)
    {
        isActiveNode = _status;
    }

    bool isAllTaskCompleted()
    {
        // Returns true unconditionally, so every taskCompleted call on an active node fires
        // nodeCompletion.
        return true;
    }
}
