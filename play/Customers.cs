// The customers' part of the game scene, as its scene file and prefabs would hold it: the customer
// prefabs (index 11 the tutorial guest), the order list rows, the tray, its bell and a tip box at the
// left end of the coffee bar, the review rows and stars, the checkout signs. Guests sit on the chairs the
// props place and drink from the props' cups; the litter they drop is the environment's dirt.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Play
{
    public static class Customers
    {
        // Runs after the scene's wiring pass, so the scene's single instances are there to be found.
        public static void Build(Transform canvas)
        {
            CustomerManager manager = Object.FindObjectOfType<CustomerManager>();
            GameObject male = CustomerPrefab("Customer", true);
            GameObject female = CustomerPrefab("CustomerFemale", false);
            manager.customerPrefab = new GameObject[12];
            for (int i = 0; i < 11; i++)
            {
                manager.customerPrefab[i] = i % 2 == 0 ? male : female;
            }
            manager.customerPrefab[11] = CustomerPrefab("TutorialCustomer", true);
            // Each line's checkout sign stands beside its front place, named by its line.
            for (int q = 0; q < 3; q++)
            {
                CheckoutSign sign = manager.GetQueue(q).checkoutSign;
                sign.name = "CheckoutSign" + q;
                sign.transform.localPosition = new Vector3(1f, 1f, 0f);
                Wire(sign, interactableType.default_, sign.transform.position);
            }
            // Guests come in by the street door and leave by the other.
            manager.spawnPos.position = new Vector3(-3f, 0f, 14f);
            manager.exitPos.position = new Vector3(3f, 0f, 14f);

            BuildCups(Object.FindObjectOfType<CafeController>());
            BuildTrayAndBell(Object.FindObjectOfType<OrderTray>(), Object.FindObjectOfType<TriggerButton>());
            Wire(SceneKit.Add<TipBox>("TipBox"), interactableType.tipbox, new Vector3(-2.3f, 0.95f, 2.5f));

            OrderListController orders = Object.FindObjectOfType<OrderListController>();
            orders.orderUIPrefab = SceneKit.Prefab("OrderUIItem", go =>
            {
                go.AddComponent<RectTransform>();
                SceneKit.Wire(go.AddComponent<OrderUIItem>());
            });

            ReviewSystem reviews = Object.FindObjectOfType<ReviewSystem>();
            reviews.positiveReviewPrefab = ReviewPrefab("PositiveReview");
            reviews.negativeReviewPrefab = ReviewPrefab("NegativeReview");
            reviews.overallReviewRatingStars = Stars(reviews.transform);
            SceneKit.Button("BuyFakeReviewButton", reviews.transform, reviews.BuyFakeReview);

            // The sound lists (the guests' voices, the door bell...) with blank clips, three each.
            SoundSystem sounds = Object.FindObjectOfType<SoundSystem>();
            foreach (FieldInfo f in typeof(SoundSystem).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (f.FieldType == typeof(AudioClip[]) && (f.GetValue(sounds) == null || ((AudioClip[])f.GetValue(sounds)).Length == 0))
                {
                    f.SetValue(sounds, new[] { Clip(f.Name), Clip(f.Name), Clip(f.Name) });
                }
            }
        }

        // A guest: body collider, agent, animator, the character scripts, a head canvas for the order
        // bubble and grumbles, and a mood icon per Satisfaction value.
        static GameObject CustomerPrefab(string name, bool isMale)
        {
            return SceneKit.Prefab(name, go =>
            {
                go.tag = "Customer";
                CapsuleCollider body = go.AddComponent<CapsuleCollider>();
                body.height = 1.8f;
                body.radius = 0.3f;
                body.center = new Vector3(0f, 0.9f, 0f);
                go.AddComponent<NavMeshAgent>();
                go.AddComponent<Animator>();
                go.AddComponent<IKControl>();
                DamageHandler damage = go.AddComponent<DamageHandler>();
                damage._charType = CharType.customer;
                damage.isGenderMale = isMale;

                SatisfactionSystem moods = go.AddComponent<SatisfactionSystem>();
                moods.satisfactionCanvas = SceneKit.Add<Canvas>("SatisfactionCanvas", go.transform, false);
                moods.satisfactions = new GameObject[System.Enum.GetValues(typeof(Satisfaction)).Length];
                for (int i = 0; i < moods.satisfactions.Length; i++)
                {
                    moods.satisfactions[i] = SceneKit.New(((Satisfaction)i).ToString(), moods.satisfactionCanvas.transform, false);
                }

                CustomerAnimationController animation = go.AddComponent<CustomerAnimationController>();
                animation.MainCollider = body;
                animation.footPrintsTimer = new[] { 10f, 20f };
                animation.trashThrowTimer = new[] { 10f, 20f };
                animation.customerCigarette = SceneKit.New("Cigarette", go.transform, false);

                Customer customer = go.AddComponent<Customer>();
                customer._type = interactableType.Customer;
                customer.orderCanvas = SceneKit.Add<Canvas>("HeadCanvas", go.transform, false);
                customer.orderCanvas.transform.localPosition = new Vector3(0f, 2.2f, 0f);
                CustomerHeadCanvas head = customer.orderCanvas.gameObject.AddComponent<CustomerHeadCanvas>();
                head.randomGrumbleSprites = new[] { new Sprite() };
                foreach (Component c in new Component[] { damage, moods, animation, customer, head })
                {
                    SceneKit.Wire(c);
                }
            });
        }

        // The tutorial guest's fixed order, a short espresso (the cups are the props', play/Props.cs).
        static void BuildCups(CafeController cafe)
        {
            cafe.tutorialOrder = new CustomerOrder();
            cafe.tutorialOrder.AddToCoffeeList(new CoffeeOrder(cafe.GetRecipeByKey("coffee_espresso"), CupSize.shortCup));
        }

        // The tray holds three items; the bell serves what is on it.
        static void BuildTrayAndBell(OrderTray tray, TriggerButton bell)
        {
            Wire(tray, interactableType.ServiceTray, new Vector3(-2.8f, 0.95f, 2.5f));
            tray.itemSlots = new ItemStorageSlot[3];
            for (int i = 0; i < tray.itemSlots.Length; i++)
            {
                tray.itemSlots[i] = SceneKit.Add<ItemStorageSlot>("TraySlot" + i, tray.transform);
                tray.itemSlots[i].transform.localPosition = new Vector3(0.15f * (i - 1), 0.05f, 0f);
            }
            // A storage shelf of the spawn manager's, with a fixed id, so the save keeps what stands on it.
            tray.itemID = 1;
            Object.FindObjectOfType<SpawnManager>().storageShelf.Add(tray);
            bell.gameObject.AddComponent<AudioSource>();
            Wire(bell, interactableType.ServiceBell, new Vector3(-3.35f, 0.95f, 2.5f));
        }

        // A placed interactable: collider, tag, type and place, and its references wired.
        static void Wire(InteractableItem item, interactableType type, Vector3 position)
        {
            item.gameObject.tag = "Interactable";
            if (item.GetComponent<Collider>() == null)
            {
                item.gameObject.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.3f, 0.4f);
            }
            item._type = type;
            item.transform.position = position;
            SceneKit.Wire(item);
        }

        static GameObject ReviewPrefab(string name)
        {
            return SceneKit.Prefab(name, go =>
            {
                go.AddComponent<RectTransform>();
                ReviewUIElement review = go.AddComponent<ReviewUIElement>();
                review.ratingStars = Stars(go.transform);
                SceneKit.Wire(review);
            });
        }

        static Image[] Stars(Transform parent)
        {
            Image[] stars = new Image[5];
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i] = SceneKit.Add<Image>("Star" + i, parent);
            }
            return stars;
        }

        static AudioClip Clip(string name)
        {
            return AudioClip.Create(name, 44100, 1, 44100, false);
        }
    }
}
