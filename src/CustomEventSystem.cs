/*
 * Gives gameplay code one static entry point for raising events, which are passed on to the quest,
 * tutorial and achievement controllers. Initialize stores those controllers in shared static
 * fields. Every forwarding trigger reads those fields directly, so Initialize must run before any
 * of them.
 */
using AchievementSystem;
using UnityEngine;

public static class CustomEventSystem
{
    private static byte collectEventCode = 1;
    private static byte useEventCode = 1;
    private static byte customEventCode = 1;
    private static byte zoneEventCode = 1;

    public static QuestController globalQuestController;
    public static TutorialController tutorialController;
    public static AchievementController AchievementController;

    /// <summary>
    /// Calling it again replaces all three references. Until it has run, the fields are null and
    /// any forwarding trigger throws a NullReferenceException.
    /// </summary>
    public static void Initialize(AchievementController achievementController, QuestController questController, TutorialController tutoController)
    {
        AchievementController = achievementController;
        globalQuestController = questController;
        tutorialController = tutoController;
    }



    public static void triggerCollectEvent(InventoryItem collectedItem, int amount=1)
    {
    }

    /// <summary>
    /// Item use, buy and pick events all go to the quest controller unchanged, with amount
    /// defaulting to 1.
    /// </summary>
    public static void TriggerItemUseEvent(InventoryItem usedItem, int amount = 1)
    {
        globalQuestController.TriggerItemUseEvent(usedItem, amount);
    }

    public static void TriggerCustomEvent(string eventString)
    {
        globalQuestController.TriggerCustomEvent(eventString);
    }

    public static void TriggerZoneEvent(string zoneName)
    {
        globalQuestController.TriggerZoneEvent(zoneName);
    }

    public static void TriggerItemBuyEvent(InventoryItem boughtItem, int amount = 1)
    {
        globalQuestController.TriggerItemBuyEvent(boughtItem, amount);
    }

    public static void TriggerPickEvent(InventoryItem pickedItem, int amount = 1)
    {
        globalQuestController.TriggerPickEvent(pickedItem, amount);
    }

    /// <summary>
    /// Tutorials are keyed by the id string alone, which is passed straight to the tutorial
    /// controller.
    /// </summary>
    public static void TriggerTutorialEvent(string tutorialIDN)
    {
        tutorialController.triggerTutorial(tutorialIDN);
    }

    /// <summary>
    /// Unlock events pass a whole event object, while progress events pass a name and an amount.
    /// Both need AchievementController to be set.
    /// </summary>
    public static void TriggerUnlockEvent(AchievementEvent achiEvent)
    {
        AchievementController.TriggerUnlockTask(achiEvent);
    }

    public static void TriggerTimeChangeEvent(int hour, int minute, bool tod, float timeScale)
    {

    }

    public static void TriggerAchivementEvent(string eventName, int amount=1)
    {
        AchievementController.TriggerProgressTask(eventName, amount);
    }
}
