// The tutorial's scene parts: the quest chain a new game starts (GameData.Quests) and what its hooks on
// QuestTriggerMethods switch: the counter screen's and the bell's colliders, the tablet's shop lists, its tab
// buttons and the marks that light the tab to use at each shop stage.
using UnityEngine;

namespace Play
{
    public static class TutorialChain
    {
        public static void Build(Transform canvas)
        {
            QuestController quests = Object.FindObjectOfType<QuestController>();
            quests.questList = GameData.Quests();
            QuestTriggerMethods hooks = quests.questTriggerMethods;
            hooks.pcCollider = GameObject.Find("CafeScreen").GetComponent<BoxCollider>();
            hooks.bellCollider = GameObject.Find("TriggerButton").GetComponent<BoxCollider>();
            hooks.shopLists = canvas.gameObject.GetComponentsInChildren<ShopList>(true);
            hooks.shelvesToIgnore = new GameObject[0];
            Ricimi.CleanButton[] tabs = canvas.gameObject.GetComponentsInChildren<Ricimi.CleanButton>(true);
            hooks.supplyUIButtons = System.Array.FindAll(tabs, b => b.name == "SupplyTabButton");
            hooks.shopUIButtons = System.Array.FindAll(tabs, b => b.name == "ShopTabButton" || b.name == "DecorationTabButton");
            hooks.shopGlowObjectsOne = new[] { SceneKit.New("SupplyTabGlow", hooks.supplyUIButtons[0].transform, false) };
            hooks.shopGlowObjectsTwo = new[] { SceneKit.New("ShopTabGlow", hooks.shopUIButtons[0].transform, false) };
        }
    }
}
