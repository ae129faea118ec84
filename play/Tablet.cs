// The cafe tablet as the scene and its prefabs hold it: the top tabs (1 supply, 2 shop, 3 decoration, 4 stock,
// 5 bills, 6 staff, 7 loans, 15 hiring), each shop tab with its category frames, item cards and its own basket,
// the bill and loan rows, and the screen on the counter that opens it.
using UnityEngine;
using UnityEngine.UI;

namespace Play
{
    /// <summary>
    /// Build lays out the tabs, the top buttons, each page's controller and the counter screen, and
    /// creates the card prefabs; ShopTabs is called later to give the shop pages their frames,
    /// cards and baskets.
    /// </summary>
    public static class Tablet
    {
        /// <summary>
        /// Tab indices used by this class; the staff page (6) and the hiring page (15) are written
        /// as literals in Staff.
        /// </summary>
        public const int SupplyTab = 1, ShopTab = 2, DecorationTab = 3, StockTab = 4, BillTab = 5, LoanTab = 7;

        public static void Build(CafeCanvasController tablet, Transform canvas)
        {
            // Sixteen tabs, indices 0 to 15, so the hiring page at 15 is the last one.
            tablet.tabs = new GameObject[16];
            for (int i = 0; i < tablet.tabs.Length; i++)
            {
                tablet.tabs[i] = SceneKit.New("Tab" + i, tablet.transform, false);
            }
            // The top buttons: each shows its tab, as their inspector calls do; the close button steps back.
            ButtonSelectionGroup top = tablet.gameObject.AddComponent<ButtonSelectionGroup>();
            // A name's position is the tab it opens, e.g. "ShopTabButton" at index 2 shows
            // tabs[2]; the nulls at 8 to 11 leave those tabs without a button, and the list stops
            // at 14.
            string[] names = { "HomeTabButton", "SupplyTabButton", "ShopTabButton", "DecorationTabButton", "StockTabButton", "BillTabButton", "StaffTabButton",
                "LoanTabButton", null, null, null, null, "CafeSkillsTabButton", "BaristaSkillsTabButton", "UpgradesTabButton" };
            System.Collections.Generic.List<SelectionButton> buttons = new System.Collections.Generic.List<SelectionButton>();
            for (int i = 0; i < names.Length; i++)
            {
                // Copied into a local so each lambda captures its own index; a C# for variable is
                // shared across iterations, so capturing i would make every button open tabs[15],
                // its value after the loop.
                int tab = i;
                if (names[i] != null)
                {
                    buttons.Add(Choice(names[i], tablet.transform, () =>
                    {
                        // All tabs are closed first so only the chosen one is left showing, and
                        // only then is the button index set to match.
                        tablet.CloseAllTabs();
                        tablet.tabs[tab].SetActive(true);
                        tablet.SetButtonIndex(tab);
                    }));
                }
            }
            // Only the named buttons are added, so the group has 11 entries and, from the ninth
            // on, its positions no longer match tab numbers: CafeSkillsTabButton sits at position
            // 8 but opens tab 12.
            top.buttonGroup = buttons.ToArray();
            SceneKit.Button("CloseTabletButton", tablet.transform, tablet.CloseCanvas);

            // Each page's controller goes on an object inside the tab chosen by the constants
            // above.
            GameScene.S<SupplyTabController>("SupplyTab", tablet.tabs[SupplyTab].transform);
            GameScene.S<ShopTabController>("ShopTab", tablet.tabs[ShopTab].transform);
            GameScene.S<DecorationTabController>("DecorationTab", tablet.tabs[DecorationTab].transform);
            StockUI(GameScene.S<StockUIController>("StockUI", tablet.tabs[StockTab].transform));
            Bills(GameScene.S<BillUIController>("BillUIController", tablet.tabs[BillTab].transform));
            Loans(GameScene.S<LoanTabUI>("LoanTabUI", tablet.tabs[LoanTab].transform));
            // ShopPrefabs fills s_shopCard and s_supplyCard here, so ShopTabs has to run after
            // Build, or its card prefab fields are left null.
            ShopPrefabs();

            // The screen on the counter that opens the tablet.
            CafeScreen screen = GameScene.Game(SceneKit.Add<CafeScreen>("CafeScreen"));
            screen.tag = "Interactable";
            screen.gameObject.layer = LayerMask.NameToLayer("Interactable");
            screen.gameObject.AddComponent<BoxCollider>();
            screen.transform.position = new Vector3(2.5f, 1.2f, -0.15f);
            // The collider is fetched back to size it after it was added above.
            screen.GetComponent<BoxCollider>().size = new Vector3(0.4f, 0.3f, 0.1f);
        }

        // Fills the three shop tabs once their data is set (Shop.Build): category frames and buttons, the card
        // prefab and a basket of their own, since each holds its own kind of order.
        public static void ShopTabs(ShopTabController shop, SupplyTabController supply, DecorationTabController decoration)
        {
            // The frame index is cast straight to ShopTabType, so EspressoMachines gets 0 and
            // Grinders gets 1.
            shop.tabFrames = Frames(shop.transform, out shop.selectionGroup, out shop.shopList, new[] { "EspressoMachines", "Grinders" },
                (f, i) => f.shopTabType = (ShopTabType)i);
            shop.uiItemPrefab = s_shopCard;
            // Here the index goes through a lookup array instead, e.g. frame 2, "Sauce", gets
            // SupplyTabType.syrup.
            supply.tabFrames = Frames(supply.transform, out supply.selectionGroup, out supply.shopList, new[] { "Coffee", "Food", "Sauce", "Cups" },
                (f, i) => f.supplyCategory = new[] { SupplyTabType.coffee, SupplyTabType.food, SupplyTabType.syrup, SupplyTabType.cups }[i]);
            supply.uiItemPrefab = s_supplyCard;
            decoration.tabFrames = Frames(decoration.transform, out decoration.selectionGroup, out decoration.shopList, new[] { "Chairs" },
                (f, i) => f.decorationTabType = (DecorationTabType)i);
            // Decoration shares the equipment card prefab.
            decoration.uiItemPrefab = s_shopCard;
        }

        /// <summary>
        /// Set by ShopPrefabs and read by ShopTabs.
        /// </summary>
        static GameObject s_shopCard, s_supplyCard;

        /// <summary>
        /// Returns one frame per category name and hands back, through the out parameters, the
        /// category button group and the tab's own basket.
        /// </summary>
        static TabFrame[] Frames(Transform tab, out ButtonSelectionGroup group, out ShopList list, string[] categories, System.Action<TabFrame, int> kind)
        {
            group = tab.gameObject.AddComponent<ButtonSelectionGroup>();
            group.buttonGroup = new SelectionButton[categories.Length];
            TabFrame[] frames = new TabFrame[categories.Length];
            for (int i = 0; i < categories.Length; i++)
            {
                TabFrame frame = SceneKit.Add<TabFrame>(categories[i] + "Frame", tab, false);
                frame.tabContentBox = SceneKit.New("Content", frame.transform).transform;
                // The caller's callback sets the frame's category from its position.
                kind(frame, i);
                frames[i] = frame;
                // frame is declared inside the loop, so each click shows its own frame; frames is
                // captured by reference and is fully filled by the time anyone can click.
                group.buttonGroup[i] = Choice(categories[i] + "Button", tab, () =>
                {
                    foreach (TabFrame f in frames)
                    {
                        f.gameObject.SetActive(false);
                    }
                    frame.gameObject.SetActive(true);
                });
            }

            // The basket: a badge with the count, a popup with the rows, the total and the order button.
            list = GameScene.Game(SceneKit.Add<ShopList>("ShopList", tab));
            // The basket button only toggles the popup; the badge with its count sits beside it.
            SceneKit.Button("BasketButton", tab, list.TogglePopup);
            list.indicatorObject = SceneKit.New("BasketBadge", tab, false);
            list.listCount = SceneKit.Label("BasketCount", list.indicatorObject.transform);
            list.shopListPopup = SceneKit.New("BasketPopup", tab, false);
            list.contentBox = SceneKit.New("BasketContent", list.shopListPopup.transform).transform;
            list.totalPrice = SceneKit.Label("BasketTotal", list.shopListPopup.transform);
            list.storageCapacity = SceneKit.Label("BasketStorage", list.shopListPopup.transform);
            // Ordering is wired to the basket itself, so each tab's order goes through its own
            // list.
            list.orderButton = SceneKit.Button("OrderButton", list.shopListPopup.transform, list.CompleteOrder);
            // The row prefab the basket adds for each item ordered.
            list.shopListPrefab = SceneKit.Prefab("ShopItem", go =>
            {
                // Added first so the row is laid out as a UI element.
                go.AddComponent<RectTransform>();
                ShopItem row = go.AddComponent<ShopItem>();
                row.title = SceneKit.Label("BasketItemName", go.transform);
                row.amount = SceneKit.Label("BasketItemAmount", go.transform);
                row.price = SceneKit.Label("BasketItemPrice", go.transform);
                SceneKit.Button("IncreaseButton", go.transform, row.IncreaseButtonFunction);
                SceneKit.Button("DecreaseButton", go.transform, row.DecreaseButtonFunction);
                SceneKit.Button("RemoveButton", go.transform, row.RemoveButtonFunction);
                SceneKit.Wire(row);
            });
            return frames;
        }

        // The item cards: equipment and decoration (ShopUIItem) and supplies (SupplyUIItem), each with one
        // requirement row the code clones as needed.
        static void ShopPrefabs()
        {
            // Shared by the shop and decoration tabs, as ShopTabs assigns it.
            s_shopCard = SceneKit.Prefab("ShopUIItem", go =>
            {
                go.AddComponent<RectTransform>();
                ShopUIItem card = go.AddComponent<ShopUIItem>();
                card.name = SceneKit.Label("ItemName", go.transform);
                card.price = SceneKit.Label("ItemPrice", go.transform);
                card.description = SceneKit.Label("ItemDescription", go.transform);
                card.buyButton = SceneKit.Button("BuyButton", go.transform, card.AddButton).gameObject;
                card.requirementsTab = SceneKit.New("Requirements", go.transform);
                // The list starts with exactly one row.
                card.requirementsUIObjects = new System.Collections.Generic.List<ShopUIItemRequirements> { Requirement(card.requirementsTab.transform) };
                SceneKit.Wire(card);
            });
            s_supplyCard = SceneKit.Prefab("SupplyUIItem", go =>
            {
                go.AddComponent<RectTransform>();
                SupplyUIItem card = go.AddComponent<SupplyUIItem>();
                card.name = SceneKit.Label("ItemName", go.transform);
                card.price = SceneKit.Label("ItemPrice", go.transform);
                // A supply card shows a stack count where the shop card shows a description.
                card.stackCount = SceneKit.Label("ItemStack", go.transform);
                card.buyButton = SceneKit.Button("BuyButton", go.transform, card.AddButton).gameObject;
                card.requirementsTab = SceneKit.New("Requirements", go.transform);
                card.requirementsUIObjects = new System.Collections.Generic.List<ShopUIItemRequirements> { Requirement(card.requirementsTab.transform) };
                SceneKit.Wire(card);
            });
        }

        static ShopUIItemRequirements Requirement(Transform parent)
        {
            // Built with the same false flag Staff uses for parts that stay hidden until needed.
            ShopUIItemRequirements row = SceneKit.Add<ShopUIItemRequirements>("Requirement", parent, false);
            row.title = SceneKit.Label("RequirementName", row.transform);
            row.achDisc = SceneKit.Label("RequirementDescription", row.transform);
            SceneKit.Wire(row);
            return row;
        }

        static void StockUI(StockUIController stock)
        {
            // An empty parent for the stock rows, with the volume label beside it.
            stock.stockListParent = SceneKit.New("StockList", stock.transform).transform;
            stock.volumeText = SceneKit.Label("StockVolume", stock.transform);
        }

        // A bill row: its name, due day and cost, the due-day slider, nine icons and the pay button.
        static void Bills(BillUIController bills)
        {
            bills.billContent = SceneKit.New("BillList", bills.transform).transform;
            // The row prefab for the bill list above.
            bills.billUI = SceneKit.Prefab("BillUIElement", go =>
            {
                go.AddComponent<RectTransform>();
                BillUIElement row = go.AddComponent<BillUIElement>();
                row.billName = SceneKit.Label("BillName", go.transform);
                row.amount = SceneKit.Label("BillDue", go.transform);
                row.billIconList = new Sprite[9];
                for (int i = 0; i < row.billIconList.Length; i++)
                {
                    row.billIconList[i] = new Sprite();
                }
                SceneKit.Button("PayBillButton", go.transform, row.PayBill);
                SceneKit.Wire(row);
            });
        }

        // Three loan rows, the second and third offered from popularity level 2 and 3, and the total debt.
        static void Loans(LoanTabUI loans)
        {
            loans.totalDept = SceneKit.Label("TotalDebt", loans.transform);
            // Three rows, each with loanIndex equal to its position 0 to 2 in UiItems.
            loans.UiItems = new LoanUIItem[3];
            for (int i = 0; i < loans.UiItems.Length; i++)
            {
                LoanUIItem row = GameScene.Game(SceneKit.Add<LoanUIItem>("Loan" + i, loans.transform));
                row.loanIndex = i;
                row.amount = SceneKit.Label("LoanAmount" + i, row.transform);
                row.cooldownText = SceneKit.Label("LoanDays" + i, row.transform);
                // Each row's button calls GetLoan on that same row.
                row.loanButton = SceneKit.Button("GetLoanButton" + i, row.transform, row.GetLoan).gameObject;
                loans.UiItems[i] = row;
            }
        }

        // A button with its selection mark, as a tab group holds it; the click runs the given calls.
        static SelectionButton Choice(string name, Transform parent, UnityEngine.Events.UnityAction onClick)
        {
            Ricimi.CleanButton button = SceneKit.Add<Ricimi.CleanButton>(name, parent);
            // The listener is added at runtime, not as a persistent inspector call.
            button.onClick.AddListener(onClick);
            SelectionButton choice = button.gameObject.AddComponent<SelectionButton>();
            choice._button = button;
            // The selection mark is a child of the button.
            choice.indicator = SceneKit.New("Selected", button.transform, false);
            return choice;
        }
    }
}
