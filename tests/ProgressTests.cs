/*
 * Plays the game through Session scripts of look, press, click, hold and wait lines, then checks
 * the progress systems: the tutorial's quest chain, skills bought on the tablet, upgrades bought
 * in order, and achievements. Screen collects what Host.Output printed during a run, and tests
 * search those "[Tag] text" lines. Label reads the TMP text of a named scene object. Each test
 * holds its Session in a using block so it is disposed at the end, and starts a new cafe before
 * anything else.
 */
using System.IO;
using System.Linq;
using AchievementSystem;
using Play;
using TMPro;
using TorviRa;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ProgressTests
    {
        /// <summary>
        /// Aims at the cafe screen, presses E and waits half a second for the tablet to open; tests
        /// append a tab click to it.
        /// </summary>
        static readonly string[] OpenTablet = { "look CafeScreen", "press e", "wait 0.5" };

        /// <summary>
        /// GameObject.Find returns null for an absent or inactive object, so reading a missing
        /// label throws instead of returning empty text.
        /// </summary>
        static string Label(string name) => GameObject.Find(name).GetComponent<TMP_Text>().text;

        // What the screen printed while the lines ran.
        static string Screen(Session session, params string[] lines)
        {
            StringWriter screen = new StringWriter();
            // Host.Output is swapped only for these lines and set back to TextWriter.Null
            // afterwards, so text printed outside a Screen call is discarded.
            Host.Output = screen;
            session.Run(lines);
            Host.Output = TextWriter.Null;
            return screen.ToString();
        }

        /// <summary>
        /// First throws if no achievement has that name, so a renamed achievement fails the test
        /// loudly.
        /// </summary>
        static Achievement Achievement(string name) => GameData.Achievements().First(a => a.name == name);

        [Fact]
        public void TheTutorialsQuestsAreFollowedToTheEndByPlayingThemAndItsEndLoadsBack()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                Assert.Equal("Welcome to your cafe", Label("QuestTitle"));
                Assert.Equal("Use the cafe computer", Label("TaskDescription0"));
                // Before its step the sign keeps the cafe closed; in the shop's first stage only the supply tab opens.
                session.Run("look OpenCloseSign", "press e", "look CafeScreen", "press e", "wait 0.5", "click ShopTabButton");
                Assert.False(MainSystemController.MainController.cafeController.cafeAvailability);
                Assert.Equal("Supplies", Label("QuestTitle"));
                // The shop tab is not found, which shows that only the supply tab opened in this
                // stage.
                Assert.Null(GameObject.Find("ShopTab"));
                session.Run("click CloseTabletButton");

                // The espresso step lights the espresso machine until it is done.
                int espresso = System.Array.IndexOf(Session.Tutorial, "look CoffeeBag");
                string screen = Screen(session, Session.Tutorial.Take(espresso).ToArray());
                HighlightPlus.HighlightEffect glow = GameObject.Find("Espresso_Lvl1").GetComponent<HighlightPlus.HighlightEffect>();
                Assert.True(glow.highlighted);
                screen += Screen(session, Session.Tutorial.Skip(espresso).ToArray());
                Assert.False(glow.highlighted);
                // Substring(13) drops the 13-character "[QuestTitle] " prefix, and Trim removes
                // any trailing "\r" left by splitting on '\n'.
                string[] titles = screen.Split('\n').Where(l => l.StartsWith("[QuestTitle] ")).Select(l => l.Substring(13).Trim()).ToArray();
                Assert.Equal(new[] { "Equipment", "The delivery", "Unpacking", "Power", "The first coffee", "Open for business", "The first guest",
                    "A day's work" }, titles);
                Assert.Contains("[orderName] Short - Espresso", screen);
                // The beans (20) and the machine (150) paid, the guest's espresso sold.
                Assert.Equal(83f, Economy.GetCurrency());
                Assert.False(MainSystemController.MainController.cafeController.isTutorialCompleted);

                // The last step: the save at the bed ends the tutorial (+500, the club) and the quest bar goes.
                session.SaveAtTheBed();
                // 83 plus the tutorial's 500 reward gives 583.
                Assert.Equal(583f, Economy.GetCurrency());
                Assert.True(MainSystemController.MainController.cafeController.isTutorialCompleted);
                Assert.True(MainSystemController.MainController.utilityController.isGotClub);
                Assert.Null(GameObject.Find("QuestBar"));

                session.Restart();
                // Goes through the menu to slot 1, where the bed save wrote, so the flag and the
                // money must survive a reload.
                session.Run("wait 1", "click SinglePlayerButton", "wait 1", "click LoadGameButton", "wait 1", "click LoadSlot1", "wait 3");
                Assert.True(MainSystemController.MainController.cafeController.isTutorialCompleted);
                Assert.Equal(583f, Economy.GetCurrency());
            }
        }

        [Fact]
        public void SkillsBoughtOnTheTabletSpendTheirPriceUnlockAndApplyUntilTheMoneyRunsOut()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                session.Run(OpenTablet.Concat(new[] { "click CafeSkillsTabButton", "wait 2.5" }).ToArray());
                // The price is read from the skill card's priceText child and compared as the
                // formatted string.
                Assert.Equal("100.00", GameObject.Find("Skill_Discount").transform.Find("priceText").GetComponent<TMP_Text>().text);
                // No skill is bought yet: the progress bar stands empty, as its percent says.
                Assert.Equal(0f, MainSystemController.MainController.cafeSkillsController.overallCafeSkillSumSlider.fillAmount);

                string bought = Screen(session, "click BuySkill_Discount", "wait 0.5");
                Assert.Contains("[Info] Skill unlocked!", bought);
                Assert.Contains("[infoText] Discount", bought);
                // Paying the 100.00 price leaves 150, so a new cafe starts with 250.
                Assert.Equal(150f, Economy.GetCurrency());
                // The Discount skill takes 10% off, so 100 becomes 90, compared to 3 decimal
                // places.
                Assert.Equal(90f, Economy.CalculateDiscountedPrice(100f), 3);
                // After the purchase the skill's buy button is no longer found.
                Assert.False(GameObject.Find("BuySkill_Discount") != null);

                // The barista's skills are bought the same way on their own tab; then the money runs out.
                session.Run("click BaristaSkillsTabButton", "wait 2.5", "click BuySkill_Connector", "wait 0.5");
                Assert.True(GameData.CharacterSkill("Connector").isUnlocked);
                Assert.Contains("[Info] Not enough money.", Screen(session, "click BuySkill_Charisma", "wait 0.5"));
                Assert.False(GameData.CharacterSkill("Charisma").isUnlocked);
                // Each refusal's toast shows for a second in turn: the third, asked for while the second shows, waits for it.
                GameObject toast = Object.FindObjectOfType<ToastUI>().toastObject;
                // Traced with one-second toasts: the first refusal shows from 0 to 1; this click
                // at 0.5 queues and shows from 1 to 2; the click at 1.5 queues until 2; at 2.2 it
                // still shows, and after one more second (3.2) it has gone.
                session.Run("click BuySkill_Charisma", "wait 1", "click BuySkill_Charisma", "wait 0.7");
                Assert.True(toast.activeSelf);
                session.Run("wait 1");
                Assert.False(toast.activeSelf);
                // Connector took the other 100, leaving 50, which is below Charisma's price, so
                // every later click was refused.
                Assert.Equal(50f, Economy.GetCurrency());
            }
        }

        [Fact]
        public void AnUpgradeIsBoughtInOrderTurnsItsStageOnAndRaisesItsEventOncePerLevel()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                session.Run("press 1");
                // The balance is read after the key press so the upgrade checks compare against
                // whatever that press left.
                float money = Economy.GetCurrency();
                session.Run(OpenTablet.Concat(new[] { "click UpgradesTabButton", "wait 0.5" }).ToArray());

                Assert.Contains("[Info] Complete the previous upgrade first.", Screen(session, "click BuyUpgrade_CafeUpgrade2", "wait 0.5"));
                // A refused out-of-order upgrade leaves the balance unchanged.
                Assert.Equal(money, Economy.GetCurrency());

                session.Run("click BuyUpgrade_CafeUpgrade1", "wait 0.5");
                // Level 1 costs 200.
                Assert.Equal(money - 200f, Economy.GetCurrency());
                Assert.True(GameObject.Find("CafeStage1") != null);
                Assert.Null(GameObject.Find("CafeStage0"));
                Assert.Equal("1", Label("cafeLevel"));
                Assert.True(Achievement("FirstUpgrade").GetAchievementStatus());

                // Level 2 raises "cafe_upgrade" once more, not once for each level bought so far.
                session.Run("click BuyUpgrade_CafeUpgrade2", "wait 3");
                // Progress 2 after two levels shows one event per level bought.
                Assert.Equal(2, Achievement("Renovator").GetAchievementProgress());
                Assert.Equal("2", Label("cafeLevel"));
                Assert.True(GameObject.Find("CafeStage2") != null);

                // One achievement notice at a time: Renovator, earned while FirstUpgrade's shows, waits for it.
                string third = Screen(session, "click BuyUpgrade_CafeUpgrade3", "wait 0.2");
                Assert.True(Achievement("Renovator").GetAchievementStatus());
                Assert.DoesNotContain("[infoText] Renovator", third);
                Assert.Contains("[infoText] Renovator", Screen(session, "wait 1"));
            }
        }

        [Fact]
        public void AnAchievementEarnedInPlayIsAnnouncedAndItsTabListsItWithTheOthersProgress()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                string earned = Screen(session, "press 1", "wait 0.5");
                Assert.Contains("[infoText] Earner", earned);

                session.Run(OpenTablet.Concat(new[] { "click AchievementsButton", "wait 0.5" }).ToArray());
                CafeCanvas.AchUIItem[] rows = Object.FindObjectsOfType<CafeCanvas.AchUIItem>();
                CafeCanvas.AchUIItem earner = rows.First(r => r.recipeTitle.text == "Earner");
                Assert.True(earner.unLockedButton.activeSelf);
                // The earned row gets this orange tint with an alpha of 45/255.
                Assert.Equal(new Color(1f, 41f / 255f, 0f, 45f / 255f), earner.backgroundColor.color);
                // Unearned achievements still list their progress, here 0 of 10.
                Assert.Equal("0/10", rows.First(r => r.recipeTitle.text == "Espresso Shots").progressText.text);
                session.Run("click CloseAchievementsButton");
                Assert.False(MainSystemController.MainController.utilityController.isAchievementsPopupOpen);
            }
        }
    }
}
