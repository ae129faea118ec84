/*
 * Displays one quest task row. SetTask fills it from a QuestSystem.QuestTask with a localized
 * description and a progress count. UpdateTask restyles it as progress changes and marks
 * completion with a green strikethrough and "OK!". A pop-and-flash tween plays whenever the stored
 * progress differs from the task's, and ResetProgressAnimation returns the text to its resting
 * scale and colour.
 */
using UnityEngine;
using TMPro;
using DG.Tweening;

public class TaskUI : MonoBehaviour
{
    public TMP_Text Description;
    public TMP_Text Progress;
    public bool isCompleted = false;

    private Tween progressTween;
    private Tween progressTween2;


    private int tmpValue;

    public void SetTask(QuestSystem.QuestTask task)
    {
        string key = task.taskName;
        // The description key is the task name in the Map1_Quests table. The text is set now if
        // the lookup has finished, otherwise when it completes.
        var nameOp = UnityEngine.Localization.Settings.LocalizationSettings.StringDatabase.GetLocalizedStringAsync("Map1_Quests", key);
        if (nameOp.IsDone)
        {
            Description.text = nameOp.Result;
        }
        else
        {
            nameOp.Completed += (o) =>
            {
                Description.text = nameOp.Result;
            };
        }

        ResetProgressAnimation();


        // For tasks of type None, the progress text is left as it was.
        if(task.type != QuestSystem.questType.None)
        {
            Progress.text = task.tmpValue + "/" + task.goal;
        }
            
        isCompleted = task.isComplete;
        Description.fontStyle = FontStyles.Normal;
        Description.color = Color.white;
        Progress.color = Color.white;
        gameObject.SetActive(true);

    }

    public void UpdateTask(QuestSystem.QuestTask task)
    {
        if (task.isComplete)
        {
            Description.fontStyle = FontStyles.Strikethrough;
            Description.color = Color.green;
            Progress.color = Color.green;
            Progress.text = "OK!";
            isCompleted = true;
        }
        else
        {
            Description.fontStyle = FontStyles.Normal;
            Description.color = Color.white;
            Progress.color = Color.white;
            Progress.text = task.tmpValue + "/" + task.goal;

            // SetTask does not update tmpValue, so the first comparison uses whatever value it
            // last held (0 on a fresh component).
            if (tmpValue != task.tmpValue)
            {
                PlayProgressAnimation();
                tmpValue = task.tmpValue;
            }
        }
    }

    void PlayProgressAnimation()
    {
        ResetProgressAnimation();
        // The scale pops to 1.4 and settles back to 1.2253, while the colour flashes green and
        // returns to white; each leg takes 0.25 s.
        progressTween = Progress.transform.DOScale(new Vector3(1.4f, 1.4f, 1.4f), 0.25f).OnComplete(delegate()
        {
            Progress.transform.DOScale(new Vector3(1.2253f, 1.2253f, 1.2253f), 0.25f);
        });
        progressTween2 = Progress.DOColor(Color.green, 0.25f).OnComplete(delegate ()
        {
            Progress.DOColor(Color.white, 0.25f);
        });
    }

    void ResetProgressAnimation()
    {
        progressTween.Kill();
        progressTween2.Kill();
        Progress.transform.localScale = new Vector3(1.2253f, 1.2253f, 1.2253f);
        Progress.color = Color.white;
    }


}
