// The game's data assets the scene refers to, with only the entries the jobs use.
using System.Collections.Generic;
using System.Reflection;
using AchievementSystem;
using UnityEngine;

namespace Play
{
    public static class GameData
    {
        // Character skills by identifier, one asset each, shared by the player prefab and the skill controller.
        static readonly Dictionary<string, Skill> s_characterSkills = new Dictionary<string, Skill>();

        // Cafe skills in the order the code indexes them: prices 0-1, cargo time 2-3, popularity 4-5,
        // dirt 6-7, customers 8-9, electricity 10-11, capacity 12-13 (unread), service 14-15,
        // staff 16-17 (unread), tips 18-19, discounts 20-21, ventilation 22-23.
        static readonly string[] CafeSkillIds =
        {
            "Price", "Price2", "Cargo", "Cargo2", "Popularity", "Popularity2", "Cleanliness", "Cleanliness2",
            "Customer", "Customer2", "Electricity", "Electricity2", "Capacity", "Capacity2", "Service", "Service2",
            "Staff", "Staff2", "Tip", "Tip2", "Discount", "Discount2", "Ventilation", "Ventilation2"
        };

        static readonly string[] CharacterSkillIds =
        {
            "Charisma", "Charisma2", "Connector", "Connector2", "Manager", "Manager2",
            "Fighter", "Fighter2", "Professional", "Professional2"
        };

        static Skill[] s_cafeSkills;
        static Achievement[] s_achievements;

        // Drops the assets, so a new boot starts from fresh ones.
        public static void Clear()
        {
            s_characterSkills.Clear();
            s_cafeSkills = null;
            s_achievements = null;
        }

        public static Skill[] CafeSkills()
        {
            if (s_cafeSkills == null)
            {
                s_cafeSkills = new Skill[CafeSkillIds.Length];
                for (int i = 0; i < s_cafeSkills.Length; i++)
                {
                    s_cafeSkills[i] = NewSkill(CafeSkillIds[i], Skill.SkillType.DecreasePercent);
                }
            }
            return s_cafeSkills;
        }

        // An achievement for every event the game raises, by asset name, event and goal; the first is
        // the tutorial's, which saving counts.
        static readonly (string name, string eventName, int goal)[] AchievementTable =
        {
            ("TutorialComplete", "tutorial_complete", 1), ("FirstUpgrade", "cafe_upgrade", 1), ("Renovator", "cafe_upgrade", 3),
            ("AllUpgrades", "all_upgrades_completed", 1), ("Warehouse", "warehouse_upgrade_complete", 1),
            ("FirstFloor", "first_floor_unlock", 1), ("Roof", "roof_unlock", 1), ("GoodService", "positive_order_deliver", 10),
            ("Seller", "item_sold", 1), ("Grinder", "grind_completed", 5), ("MilkFrother", "milk_frothered", 5),
            ("Cleaner", "clean_item", 10), ("DayOne", "day_one", 1), ("WeekOne", "week_one", 1), ("MonthOne", "month_one", 1),
            ("NewRecipe", "recipe_unlocked", 1), ("Earner", "money_earned", 1000), ("Espresso", "espresso_shot", 10),
            ("Fighter", "customer_beat", 1), ("Delivery", "cargo_delivered", 1), ("HotDrinks", "hot_drink_serve", 10),
            ("ColdDrinks", "cold_drink_serve", 10)
        };

        public static Achievement[] Achievements()
        {
            if (s_achievements == null)
            {
                s_achievements = new Achievement[AchievementTable.Length];
                for (int i = 0; i < s_achievements.Length; i++)
                {
                    Achievement achievement = ScriptableObject.CreateInstance<Achievement>();
                    (achievement.name, achievement.progressEventName, achievement.goal) = AchievementTable[i];
                    s_achievements[i] = achievement;
                }
            }
            return s_achievements;
        }

        public static Skill[] CharacterSkills()
        {
            Skill[] skills = new Skill[CharacterSkillIds.Length];
            for (int i = 0; i < skills.Length; i++)
            {
                skills[i] = CharacterSkill(CharacterSkillIds[i]);
            }
            return skills;
        }

        public static Skill CharacterSkill(string id)
        {
            if (!s_characterSkills.TryGetValue(id, out Skill skill))
            {
                skill = NewSkill(id, Skill.SkillType.IncreasePercent);
                s_characterSkills[id] = skill;
            }
            return skill;
        }

        // The tutorial, the chain a new game starts: a node a step, each run through the hooks on QuestTriggerMethods
        // by name (start, completion). The tablet, the shop's two stages (beans on the supply tab, then the espresso
        // machine, which the tutorial's own order brings with beans and a cup), the delivery unpacked, the power
        // back on after the preparation, an espresso, the cafe opened, the first guest served, and the save.
        // Tasks: (type, goal, event name or item identifier).
        public static List<QuestSystem.Quest> Quests()
        {
            QuestSystem.Quest chain = ScriptableObject.CreateInstance<QuestSystem.Quest>();
            chain.name = "Quest_1";
            chain.questID = 1;
            chain.questName = "quest_1";
            chain.questDescription = "";
            chain.questNodes = new List<QuestSystem.QuestNodeData>
            {
                Node("TutorialStart", "", Task(QuestSystem.questType.custom, 1, "cafe_computer_use")),
                Node("ShopStageOneStart", "ShopStageOneEnd", Task(QuestSystem.questType.buy, 1, "coffee_beans_brasil_standard")),
                Node("ShopStageTwoStart", "ShopStageTwoEnd", Task(QuestSystem.questType.buy, 1, "espressomachine_1")),
                Node("", "", Task(QuestSystem.questType.custom, 2, "cargo_delivered")),
                Node("PlaceCargoItems", "PreparationEndMethod", Task(QuestSystem.questType.custom, 1, "cargo_box_delivered"),
                    Task(QuestSystem.questType.custom, 1, "warehouse_box_placed")),
                Node("", "", Task(QuestSystem.questType.custom, 1, "fuse_activated")),
                Node("TriggerFillTutorial", "", Task(QuestSystem.questType.custom, 1, "espresso_machine_run_end")),
                Node("TutorialCompletionMethod", "", Task(QuestSystem.questType.custom, 1, "cafe_opened")),
                Node("DeliverOrder", "SaveTheGameTutorial", Task(QuestSystem.questType.custom, 1, "order_delivered")),
                Node("EnableSave", "", Task(QuestSystem.questType.custom, 1, "game_saved"))
            };
            for (int n = 0; n < chain.questNodes.Count; n++)
            {
                chain.questNodes[n].title = "quest_1_node_" + (n + 1);
                for (int t = 0; t < chain.questNodes[n].completionTasks.Count; t++)
                {
                    chain.questNodes[n].completionTasks[t].taskName = "quest_1_node_" + (n + 1) + "_task_" + (t + 1);
                }
            }
            // The espresso step lights the espresso machines.
            chain.questNodes[6].completionTasks[0].glowItems.Add(new QuestSystem.GlowItem
            {
                interactableItem = Object.FindObjectOfType<SaveSystem>().GetInventoryItemByIdn("espressomachine_1"),
                type = interactableType.default_
            });
            return new List<QuestSystem.Quest> { chain };
        }

        static QuestSystem.QuestNodeData Node(string start, string completion, params QuestSystem.QuestTask[] tasks)
        {
            return new QuestSystem.QuestNodeData
            {
                completionTasks = new List<QuestSystem.QuestTask>(tasks),
                startMethodTrigger = start,
                completionMethodTrigger = completion,
                reward = new QuestSystem.QuestReward()
            };
        }

        // A buy task's item is found by identifier once the items are made (the chain is read when a game starts).
        static QuestSystem.QuestTask Task(QuestSystem.questType type, int goal, string name)
        {
            bool bought = type == QuestSystem.questType.buy;
            return new QuestSystem.QuestTask
            {
                taskDescription = "",
                type = type,
                goal = goal,
                taskItem = bought ? new List<InventoryItem> { Object.FindObjectOfType<SaveSystem>().GetInventoryItemByIdn(name) } : new List<InventoryItem>(),
                eventName = bought ? "" : name,
                glowItems = new List<QuestSystem.GlowItem>(),
                completionMethodTrigger = ""
            };
        }

        // The cafe's upgrade stage: its levels in order, each dearer than the last.
        public static UpgradeSystem.UpgradeStage CafeUpgradeStage(int levels)
        {
            UpgradeSystem.UpgradeStage stage = ScriptableObject.CreateInstance<UpgradeSystem.UpgradeStage>();
            stage.name = stage.unlockID = "CafeUpgrade";
            stage.upgradeLevels = new UpgradeSystem.UpgradeStageLevel[levels];
            for (int i = 0; i < levels; i++)
            {
                stage.upgradeLevels[i] = new UpgradeSystem.UpgradeStageLevel { lvl = i + 1, price = 200f * (i + 1) };
            }
            return stage;
        }

        // The day-night tables, one entry per hour, and a plain preset.
        public static void Lights(LightManager lights)
        {
            const int hours = 24;
            lights.SkyBox_ExposuresData = new float[hours];
            lights.SkyBox_RotationData = new float[hours];
            lights.Sunlight_AngleData = new Vector3[hours];
            lights.Sunlight_IntensityData = new float[hours];
            lights.SunlightPaintable_IntensityData = new float[hours];
            for (int h = 0; h < hours; h++)
            {
                // Daylight from 6 to 20, the sun's elevation following the hour.
                bool day = h >= 6 && h < 20;
                lights.SkyBox_ExposuresData[h] = day ? 1f : 0.2f;
                lights.SkyBox_RotationData[h] = h * 15f;
                lights.Sunlight_AngleData[h] = new Vector3((h - 6) * 180f / 14f, 170f, 0f);
                lights.Sunlight_IntensityData[h] = day ? 1.5f : 0.1f;
                lights.SunlightPaintable_IntensityData[h] = day ? 1f : 0.1f;
            }
            LightPreset preset = ScriptableObject.CreateInstance<LightPreset>();
            preset.name = "DayNight";
            preset.AmbientColour = DayGradient();
            preset.DirectionalColour = DayGradient();
            preset.FogColour = DayGradient();
            preset.SkyboxExposure = DayGradient();
            preset.AmbientSky = DayGradient();
            preset.AmbientEquator = DayGradient();
            preset.AmbientGround = DayGradient();
            preset.FencesTintColor = DayGradient();
            typeof(LightManager).GetField("DayNightPreset", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(lights, preset);
            typeof(LightManager).GetField("LampPreset", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(lights, preset);
            Light sun = SceneKit.Add<Light>("Directional Light", lights.transform);
            sun.type = LightType.Directional;
            typeof(LightManager).GetField("DirectionalLight", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(lights, sun);
        }

        // Dark at midnight, white at noon.
        static Gradient DayGradient()
        {
            Gradient gradient = new Gradient();
            gradient.SetKeys(
                new[] { new GradientColorKey(Color.black, 0f), new GradientColorKey(Color.white, 0.5f), new GradientColorKey(Color.black, 1f) },
                new[] { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) });
            return gradient;
        }

        static Skill NewSkill(string id, Skill.SkillType type)
        {
            Skill skill = ScriptableObject.CreateInstance<Skill>();
            skill.name = id;
            skill.skillIdentifier = id;
            skill.skillName = id;
            skill.skillType = type;
            skill.value = 10f;
            skill.price = 100f;
            skill.requiredLevel = 1;
            return skill;
        }
    }
}
