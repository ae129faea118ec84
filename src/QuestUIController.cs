/*
 * Renders the active quest node on a quest bar. SetQuest clears the task slots and backgrounds,
 * loads the localized title, fills one TaskUI per task, shows the background sized for that task
 * count and can fade the bar in. UpdateQuest refreshes the slots after progress and tints newly
 * completed ones green. QuestController calls SetQuest on node changes and UpdateQuest after every
 * completion check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.Tables;

public class QuestUIController : MonoBehaviour
{
    public TMP_Text titleText;
    public GameObject questBar;
    public TaskUI[] taskUIs;
    Vector2 questBarStartPos;

    public GameObject[] _BackgroundObjects;
    // Start is called before the first frame update
    void Start()
    {
        questBarStartPos = questBar.transform.position;
    }

    public void SetQuest(QuestSystem.QuestNodeData _quest, bool isAnimate=false)
    {
        ResetTaskUIs();
        questBar.SetActive(true);
        // The node's title is used as a key in the Map1_Quests string table. A lookup that has
        // already finished is applied at once; otherwise the text is set when the lookup
        // completes.
        var nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync((TableReference)"Map1_Quests", (TableEntryReference)_quest.title);

        if (nameOp.IsDone)
        {
            titleText.text = nameOp.Result;
        }
        else
        {
            nameOp.Completed += o =>
            {
                titleText.text = nameOp.Result;
            };
        }


        for (int i = 0; i < _quest.completionTasks.Count; i++)
        {
            taskUIs[i].SetTask(_quest.completionTasks[i]);
        }
        // There is one background per task count, so 3 tasks activate _BackgroundObjects[2]. A
        // node with no tasks would index -1 and throw, and taskUIs needs a slot for every task.
        _BackgroundObjects[_quest.completionTasks.Count-1].SetActive(true);
        if (isAnimate) StartCoroutine(SetQuestAnimation());

    }

    public void UpdateQuest(QuestSystem.QuestNodeData _quest)
    {
        for (int i = 0; i < _quest.completionTasks.Count; i++)
        {
            if(_quest.completionTasks[i].isComplete && !taskUIs[i].isCompleted)
            CompleteTask(i);
            taskUIs[i].UpdateTask(_quest.completionTasks[i]);
        }
    }

    public void DisableQuestUI()
    {
        questBar.SetActive(false);
    }

    public void UpdateQuests()
    {

    }

    public void CompleteTask(int index)
    {
        Color32 _startColor = taskUIs[index].GetComponent<Image>().color;

        StartCoroutine(CompletionAnimation(index, _startColor));
    }

    public IEnumerator CompletionAnimation(int index, Color32 startColor)
    {
        taskUIs[index].GetComponent<Image>().color = Color.green;
        yield return new WaitForSeconds(2f);
        yield return new WaitForEndOfFrame();
    }

    void ResetTaskUIs()
    {
        // Stopping coroutines first keeps a pending fade-in from the previous node from running
        // over the new one.
        StopAllCoroutines();
        foreach (TaskUI UI in taskUIs)
        {
            UI.gameObject.SetActive(false);
            UI.isCompleted = false;
            UI.GetComponent<Image>().color = Color.white;
        }
        for (int i = 0; i < _BackgroundObjects.Length; i++)
        {
            _BackgroundObjects[i].SetActive(false);
        }

    }

    IEnumerator SetQuestAnimation()
    {

        questBar.GetComponent<CanvasGroup>().alpha = 0;
        // The bar stays transparent for 1.35 s, then its alpha follows elapsed time and reaches 1
        // after about a second of frames.
        yield return new WaitForSeconds(1.35f);
        float timer = 0;
        while (timer < 1f)
        {
            timer += Time.deltaTime;
            questBar.GetComponent<CanvasGroup>().alpha = timer;
            yield return new WaitForEndOfFrame();
        }
    }

    public delegate bool completionCallback();
}
