// The tablet's progress pages as the scene file would hold them: the cafe and barista skill tabs,
// the environment upgrade tab with the objects each stage turns on and off, and the achievements popup.
using UnityEngine;
using UnityEngine.UI;
using UpgradeSystem;

namespace Play
{
    public static class Progress
    {
        /// <summary>
        /// Build indexes tablet.tabs with these three values, so the tablet needs at least 15 tabs,
        /// and the tab at each index must be the page of that kind.
        /// </summary>
        public const int CafeSkillsTab = 12, BaristaSkillsTab = 13, UpgradesTab = 14;

        public static void Build(CafeCanvasController tablet, CafeSkillsController cafeSkills, CharacterSkillsController characterSkills,
            EnvironmentUpgradeSystem upgrades)
        {
            // The cafe and barista tabs are filled the same way: one row per skill, in the skill
            // array's order, so row i on the tab shows skill i. An empty skill array leaves its
            // tab with no rows.
            CafeSkillTabController cafeTab = GameScene.Game(tablet.tabs[CafeSkillsTab].AddComponent<CafeSkillTabController>());
            cafeTab.skills = new CafeSkill_UIElement[cafeSkills.cafeSkills.Length];
            for (int i = 0; i < cafeTab.skills.Length; i++)
            {
                Skill skill = cafeSkills.cafeSkills[i];
                CafeSkill_UIElement row = GameScene.Game(SceneKit.Add<CafeSkill_UIElement>("Skill_" + skill.skillIdentifier, cafeTab.transform));
                row.cafeSkill = skill;
                row.controller = cafeTab;
                // The buy button's click calls this row's UnlockSkill, and the row keeps the
                // button's object as its buyButton.
                row.buyButton = SkillRow(row.transform, skill, row.UnlockSkill);
                cafeTab.skills[i] = row;
            }

            CharacterSkillTabController baristaTab = GameScene.Game(tablet.tabs[BaristaSkillsTab].AddComponent<CharacterSkillTabController>());
            baristaTab.skills = new BaristaSkill_UIElement[characterSkills.characterSkills.Length];
            for (int i = 0; i < baristaTab.skills.Length; i++)
            {
                Skill skill = characterSkills.characterSkills[i];
                BaristaSkill_UIElement row = GameScene.Game(SceneKit.Add<BaristaSkill_UIElement>("Skill_" + skill.skillIdentifier, baristaTab.transform));
                row.baristaSkill = skill;
                row.controller = baristaTab;
                row.buyButton = SkillRow(row.transform, skill, row.UnlockSkill);
                baristaTab.skills[i] = row;
            }

            BuildUpgrades(tablet.tabs[UpgradesTab], upgrades);
        }

        // A skill row's name, info button and buy button.
        static GameObject SkillRow(Transform row, Skill skill, UnityEngine.Events.UnityAction buy)
        {
            SceneKit.Label("skillName", row, skill.skillName);
            SceneKit.Add<Button>("InfoButton", row);
            return SceneKit.Button("BuySkill_" + skill.skillIdentifier, row, buy).gameObject;
        }

        // The cafe's stage: each level shows its new part and hides the old one; a row per level, each
        // needing the one before.
        static void BuildUpgrades(GameObject tab, EnvironmentUpgradeSystem upgrades)
        {
            // The system gets a single stage, the cafe, built for the configured maximum level.
            UpgradeStage cafe = GameData.CafeUpgradeStage(upgrades.cafeUpgradeMaxLevel);
            upgrades.stages = new[] { cafe };
            upgrades.cafeUpgradeEnablings = new GameObject[upgrades.cafeUpgradeMaxLevel];
            upgrades.cafeUpgradeDisablings = new GameObject[upgrades.cafeUpgradeMaxLevel];
            Transform building = SceneKit.New("CafeBuilding").transform;
            // Level i+1 hides the object in cafeUpgradeDisablings[i] and shows the one in
            // cafeUpgradeEnablings[i]. Only the first disabling starts active. With a maximum of
            // 3, the disablings are CafeStage0 (active), CafeStage1 and CafeStage2, and the
            // enablings are CafeStage1, CafeStage2 and CafeStage3.
            for (int i = 0; i < upgrades.cafeUpgradeMaxLevel; i++)
            {
                upgrades.cafeUpgradeDisablings[i] = SceneKit.New("CafeStage" + i, building, i == 0);
                upgrades.cafeUpgradeEnablings[i] = SceneKit.New("CafeStage" + (i + 1), building, false);
            }

            UpgradeStagesTabController rows = GameScene.Game(tab.AddComponent<UpgradeStagesTabController>());
            // The number of rows follows the stage's upgradeLevels rather than
            // cafeUpgradeMaxLevel.
            rows.uiElements = new EnvironmentUpgrade_UIElement[cafe.upgradeLevels.Length];
            for (int i = 0; i < rows.uiElements.Length; i++)
            {
                EnvironmentUpgrade_UIElement row = GameScene.Game(SceneKit.Add<EnvironmentUpgrade_UIElement>("Upgrade_" + cafe.unlockID + (i + 1), tab.transform));
                row._upgradeStagesTabController = rows;
                row.upgradeStage = cafe;
                // Level ids count from 1 and funcId from 0. For i = 0, the row is
                // Upgrade_<unlockID>1, with upgradeLevelId 1 and funcId 0.
                row.upgradeLevelId = i + 1;
                row.funcId = i;
                Button buy = SceneKit.Add<Button>("BuyUpgrade_" + cafe.unlockID + (i + 1), row.transform);
                // The listener is added as a persistent listener, stored on onClick with i as its
                // argument, so a click calls row.EnvironmentUpgrade(i) with the row's own
                // zero-based index.
                UnityEditor.Events.UnityEventTools.AddIntPersistentListener(buy.onClick, row.EnvironmentUpgrade, i);
                row.buyButton = buy.gameObject;
                row.buyButton.AddComponent<Image>();
                rows.uiElements[i] = row;
            }
        }

        // The achievements popup that the tablet's achievements button opens: the list, and a button to close it.
        public static void BuildAchievements(PopupCanvasUIController popups, CafeCanvasController tablet, Transform canvas)
        {
            SceneKit.Button("AchievementsButton", tablet.transform, tablet.OpenAchievements);
            // The panel starts inactive. The tablet button opens it through OpenAchievements, and
            // the close button inside it hides it again through CloseAchievements.
            popups.achievementsRecipesPanel = SceneKit.New("AchievementsPanel", canvas, false);
            // Each achievement row is copied from this prefab. It gets a RectTransform before its
            // AchUIItem so it lays out as a UI element under the list.
            GameScene.S<CafeCanvas.AchTabController>("AchTabController", popups.achievementsRecipesPanel.transform).UIItemPrefab = SceneKit.Prefab("AchUIItem", go =>
            {
                go.AddComponent<RectTransform>();
                SceneKit.Wire(go.AddComponent<CafeCanvas.AchUIItem>());
            });
            SceneKit.Button("CloseAchievementsButton", popups.achievementsRecipesPanel.transform, popups.CloseAchievements);
        }
    }
}
