// Staff as the scene and prefabs hold them: the hiring pool's profiles, the barista and cleaner prefabs,
// the barista lines' order stands, and the tablet's staff (6) and hiring (15) pages.
using StaffAI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Play
{
    /// <summary>
    /// Two public entry points share the helpers below: Build sets up the StaffManager's profiles,
    /// prefabs and spawn points plus the two queue stands, and BuildTabs fills the tablet's staff
    /// and hiring pages.
    /// </summary>
    public static class Staff
    {
        // One profile per experience, indexed as saves refer to them: salary per day and task time.
        static readonly int[] Salaries = { 40, 70, 120 };

        public static void Build(StaffManager staff)
        {
            // A fresh list is assigned, so any profiles already on the manager are replaced rather
            // than added to.
            staff.StaffPropertySets = new System.Collections.Generic.List<StaffPropertySet>();
            // One profile per entry of Salaries, so three here; the loop index becomes both index
            // and experience by cast, e.g. i = 2 gives the experience enum's value 2 and a salary
            // of 120.
            for (int i = 0; i < Salaries.Length; i++)
            {
                StaffPropertySet set = ScriptableObject.CreateInstance<StaffPropertySet>();
                set.name = "Staff_" + (StaffPropertySet.StaffExperience)i;
                set.index = i;
                set.Experience = (StaffPropertySet.StaffExperience)i;
                set.salary = Salaries[i];
                // Every profile gets the same task time of 1, so here experience changes only the
                // salary.
                set.taskTime = 1f;
                staff.StaffPropertySets.Add(set);
            }
            // Both prefabs come from Person, so the cleaner carries the same components as the
            // barista.
            GameObject barista = Person("Barista");
            GameObject cleaner = Person("Cleaner");
            // One prefab fills both the male and female arrays, so whichever array the manager
            // draws from, it gets the same object.
            staff.MaleStaffPrefabs = new[] { barista };
            staff.FemaleStaffPrefabs = new[] { barista };
            staff.MaleCleanerPrefabs = new[] { cleaner };
            staff.FemaleCleanerPrefabs = new[] { cleaner };
            // A single spawn point, at index 0, positioned on the next line.
            staff.SpawnPoints = new[] { SceneKit.New("StaffDoor", staff.transform).transform };
            // Set after parenting, so this is a world position, not an offset from the manager.
            staff.SpawnPoints[0].position = new Vector3(-4f, 0f, 2f);
            staff.cleanerSpawnPoint = SceneKit.New("CleanerRest", staff.transform).transform;
            staff.cleanerSpawnPoint.position = new Vector3(-4f, 0f, 4f);

            // The barista lines' order stands: a stand opens the tablet on the staff page.
            CustomerManager customers = Object.FindObjectOfType<CustomerManager>();
            // Queues are asked for by the numbers 1 and 2 through GetQueue, one stand per queue.
            for (int q = 1; q <= 2; q++)
            {
                GameObject pc = customers.GetQueue(q).cafePC;
                // A local position, so it is an offset from the stand's parent.
                pc.transform.localPosition = new Vector3(0f, 1f, -1.5f);
                // Tag, layer and collider together make the stand something the player's view can
                // point at, as Street's Solid does for the sign.
                pc.tag = "Interactable";
                pc.layer = LayerMask.NameToLayer("Interactable");
                pc.AddComponent<BoxCollider>();
                CafeScreen stand = pc.AddComponent<CafeScreen>();
                // This flag sets these stands apart from the counter screen Tablet.Build makes,
                // which leaves it unset.
                stand.isExternalPosStand = true;
                stand.screenClosedAnimation = SceneKit.New("ScreenClosed", pc.transform);
                stand.itemFront = SceneKit.New("Front", pc.transform).transform;
                // The item front sits 1 below and 0.8 toward -z from the stand's own origin.
                stand.itemFront.localPosition = new Vector3(0f, -1f, -0.8f);
                // Wire is called only after every field above is assigned, the order every builder
                // here keeps.
                SceneKit.Wire(stand);
            }
        }

        // A staff member: walks by agent, works at the line's stand, shows a status over the head.
        static GameObject Person(string name)
        {
            // SceneKit.Prefab takes the name and a callback that fills in the new object.
            return SceneKit.Prefab(name, go =>
            {
                // The same tag goes on both prefabs Person makes, the cleaner included.
                go.tag = "Barista";
                go.AddComponent<UnityEngine.AI.NavMeshAgent>();
                go.AddComponent<Animator>();
                go.AddComponent<CapsuleCollider>();
                go.AddComponent<IKControl>();
                go.AddComponent<DamageHandler>()._charType = CharType.barista;
                BaristaAnimationController animation = go.AddComponent<BaristaAnimationController>();
                // A two-slot array left at 0 and 0, where Street's customers get 10 and 20.
                animation.trashThrowTimer = new float[2];
                Barista person = go.AddComponent<Barista>();
                person.isBarista = true;
                BaristaHeadCanvas head = SceneKit.Add<BaristaHeadCanvas>("HeadCanvas", go.transform);
                head.canvas = head.gameObject.AddComponent<Canvas>();
                head.statusText = SceneKit.Label(name + "Status", head.transform);
                person.baristaCanvas = head;
                // Three suits, children named WorkSuit0 to WorkSuit2.
                person.workSuits = new GameObject[3];
                for (int i = 0; i < person.workSuits.Length; i++)
                {
                    person.workSuits[i] = SceneKit.New("WorkSuit" + i, go.transform, false);
                }
                StaffAIController ai = go.AddComponent<StaffAIController>();
                // baristaController is a non-public instance field, so it is set by reflection; if
                // it is renamed, GetField returns null and SetValue throws a
                // NullReferenceException while the prefab is built.
                typeof(StaffAIController).GetField("baristaController", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(ai, person);
                // Head, animation and person are wired in that order, each after its own fields
                // are set.
                SceneKit.Wire(head);
                SceneKit.Wire(animation);
                SceneKit.Wire(person);
            });
        }

        // The staff page (tab 6): two barista slots and the cleaner's; the hiring page (tab 15): three candidates.
        public static void BuildTabs(CafeCanvasController tablet)
        {
            // Index 6 of the 16 tabs Tablet.Build creates, so Tablet.Build must already have run.
            GameObject page = tablet.tabs[6];
            StaffHiringTabController tab = SceneKit.Singleton(page.AddComponent<StaffHiringTabController>());
            // Slot indices are 1 and 2 for the baristas and 0 for the cleaner; the out arguments
            // fill the page-level locked and open objects for each slot.
            tab.baristaStaff1 = Slot(page.transform, "Barista1", 1, StaffType.Barista, out tab.barista1LockedObject, out tab.barista1UnlockedObject);
            tab.baristaStaff2 = Slot(page.transform, "Barista2", 2, StaffType.Barista, out tab.barista2LockedObject, out tab.barista2UnlockedObject);
            tab.cleanerStaff = Slot(page.transform, "Cleaner", 0, StaffType.Cleaner, out tab.cleanerLockedObject, out tab.cleanerUnlockedObject);
            tab.baristaHire_1_LockedScreen = SceneKit.New("BaristaHire1LockedScreen", page.transform, false);
            tab.baristaHire_2_LockedScreen = SceneKit.New("BaristaHire2LockedScreen", page.transform, false);
            // The tablet's menu buttons for its home page and this one.
            tab.nonSelectionButton = tablet.transform.Find("HomeTabButton").GetComponent<SelectionButton>();
            // Found by the names Tablet.Build gives its top buttons; if one is renamed there, Find
            // returns null and GetComponent throws.
            tab.selectionButton = tablet.transform.Find("StaffTabButton").GetComponent<SelectionButton>();

            // Tab 15 gets no top button, since Tablet.Build's names list ends at index 14.
            EmployeeHiringTabController hiring = tablet.tabs[15].AddComponent<EmployeeHiringTabController>();
            hiring.baristaStaffUIElements = new BaristaStaffUIElement[3];
            for (int i = 0; i < hiring.baristaStaffUIElements.Length; i++)
            {
                BaristaStaffUIElement card = Card(tablet.tabs[15].transform, "Candidate" + i);
                // Each candidate's hire button calls HireStaff on its own card.
                SceneKit.Button("HireCandidate" + i, card.transform, card.HireStaff);
                hiring.baristaStaffUIElements[i] = card;
            }
        }

        // A staff slot: locked, open (with the hire button) and the hired person's card (with dismiss).
        static StaffUIItem Slot(Transform page, string name, int index, StaffType type, out GameObject locked, out GameObject open)
        {
            // The page-level pair returned through the out parameters; the open one holds the hire
            // button.
            locked = SceneKit.New(name + "Locked", page);
            open = SceneKit.New(name + "Open", page, false);
            StaffUIItem slot = SceneKit.Add<StaffUIItem>(name + "Slot", page);
            slot.staffIndex = index;
            slot.staffType = type;
            // The slot's own locked and open objects, separate from the page-level pair above.
            slot.lockedObject = SceneKit.New("SlotLocked", slot.transform, false);
            slot.unlockedObject = SceneKit.New("SlotOpen", slot.transform, false);
            SceneKit.Button("Hire" + name, open.transform, slot.HireStaff);
            // Named from the slot, e.g. "Barista1" gives a card named Barista1Card.
            slot.staffUIElement = Card(slot.transform, name);
            // Hidden until someone is hired.
            slot.staffUIElement.gameObject.SetActive(false);
            // The dismiss button is a child of the card, so it shows only while the card does.
            SceneKit.Button("Dismiss" + name, slot.staffUIElement.transform, slot.DismissStaff);
            return slot;
        }

        // A person's card: name, experience, daily wage, performance and the lock over it.
        static BaristaStaffUIElement Card(Transform parent, string name)
        {
            // Every child is named from the same prefix, e.g. "Candidate0" gives Candidate0Name,
            // Candidate0Experience, Candidate0Wage and so on.
            BaristaStaffUIElement card = SceneKit.Add<BaristaStaffUIElement>(name + "Card", parent);
            card.staffName = SceneKit.Label(name + "Name", card.transform);
            card.staffExperience = SceneKit.Label(name + "Experience", card.transform);
            card.dailySalary = SceneKit.Label(name + "Wage", card.transform);
            card.performance = SceneKit.Label(name + "Performance", card.transform);
            // Both images are made, one for each staff type.
            card.staffImageBarista = SceneKit.Add<Image>(name + "BaristaImage", card.transform);
            card.staffImageCleaner = SceneKit.Add<Image>(name + "CleanerImage", card.transform);
            card.lockObject = SceneKit.New(name + "Lock", card.transform, false);
            // The CanvasGroup must be on the card before CardLock is added: if the lock object is
            // active, Unity calls OnEnable during AddComponent, and it reads the card's
            // CanvasGroup at once.
            card.gameObject.AddComponent<CanvasGroup>();
            card.lockObject.AddComponent<CardLock>();
            return card;
        }

        // The lock lies over its card: while it shows, the card's buttons take no clicks.
        class CardLock : MonoBehaviour
        {
            /// <summary>
            /// The parent is the card, because Card creates the lock object directly under it.
            /// </summary>
            void OnEnable()
            {
                transform.parent.GetComponent<CanvasGroup>().blocksRaycasts = false;
            }

            void OnDisable()
            {
                // Restores true, which is the CanvasGroup's default.
                transform.parent.GetComponent<CanvasGroup>().blocksRaycasts = true;
            }
        }
    }
}
