using Play;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class PropsTests
    {
        static PickupManager Hands => MainSystemController.MainController.pickupManager;
        static UIOverlayController Overlay => MainSystemController.MainController._gameUIController._OverlayController;

        [Fact]
        public void AimingAtAPropInReachShowsItAndEUsesIt()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                session.Run("look MilkCarton", "wait 0.1");
                Assert.True(Overlay.overlayItem.activeInHierarchy);
                Assert.Equal("Milk Carton", Overlay.itemName.text);
                Assert.Equal("- Milk 1000.0 ml", Overlay.contentText.text);
                // Looking away hides it in the frame the view leaves it (un-highlighting no longer shows it again).
                session.Run("look CounterTop", "wait 0.03");
                Assert.False(Overlay.overlayItem.activeSelf);

                // A cup holder hands out a cup of its size from the stock bought for the cafe.
                MainSystemController.MainController.warehouseController.AddItem(new WarehouseItem(Props.Item("grandecup"), 3));
                session.Run("look CupHolderGrande", "press e", "wait 0.5");
                Assert.Equal(Props.Item("grandecup"), Hands.GetPickedItem().correspodingItem);
                Assert.Equal(2, MainSystemController.MainController.warehouseController.GetItemCount(Props.Item("grandecup")));

                // Out of reach nothing shows.
                session.Run("hold s 3", "look MilkCarton", "wait 0.1");
                Assert.False(Overlay.overlayItem.activeInHierarchy);
            }
        }

        [Fact]
        public void HoldingRPicksAnItemUpAndEPlacesItWhereItsGhostStands()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                GameObject cup = GameObject.Find("Cup");
                session.Run("look Cup", "hold r 0.5");
                Assert.Equal(cup, Hands.GetPickedItem().gameObject);
                BuildingGhost ghost = Hands.dummyPlaceObject;
                Assert.True(ghost.gameObject.activeInHierarchy);

                // Where the ghost collides it is tinted and placing is refused; Z turns it.
                session.Run("look MilkCarton", "wait 0.1", "press e", "hold z 0.5");
                Assert.Equal(ghost.cantPlaceMat, ghost.GetComponent<MeshRenderer>().materials[0]);
                Assert.Equal(cup, Hands.GetPickedItem().gameObject);
                Assert.NotEqual(0f, ghost.transform.eulerAngles.y);

                session.Run("look CounterTop", "wait 0.1");
                Vector3 spot = ghost.transform.position;
                session.Run("press e", "wait 0.5");
                Assert.Null(Hands.GetPickedItem());
                Assert.False(ghost.gameObject.activeInHierarchy);
                Assert.True(Vector3.Distance(spot, cup.transform.position) < 0.01f);
                Assert.Equal(0.9f, cup.transform.position.y, 2);

                // The shelf moves too (its Awake does the base work): picked up and put down again.
                Transform shelf = GameObject.Find("Shelf").transform;
                session.Run("look Shelf", "hold r 0.5", "look BackCounterTop", "wait 0.1", "press e", "wait 0.5");
                Assert.Null(Hands.GetPickedItem());
                Assert.True(Vector3.Distance(GameObject.Find("BackCounterTop").transform.position, shelf.position) < 0.01f);

                // Put on the shelf, the cup leaves the hand and the ghost goes with it.
                session.Run("look Cup", "hold r 0.5", "look Shelf", "wait 0.1", "press e", "wait 0.5");
                Assert.Null(Hands.GetPickedItem());
                Assert.False(ghost.gameObject.activeInHierarchy);
                Assert.Same(shelf, cup.transform.parent.parent);
            }
        }

        [Fact]
        public void EscStoresTheHeldItemAndTheInventoryHandsItBackToPlace()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                InventoryItem chair = Props.Item("chair");
                InventoryManager inventory = MainSystemController.MainController._inventoryManager;
                session.Run("look Chair", "hold r 0.5", "press escape", "wait 0.5");
                Assert.True(Hands.GetPickedItem() == null);
                Assert.Equal(1, inventory.getItemCount(chair));
                Assert.Null(GameObject.Find("Chair"));

                session.Run("press tab", "wait 0.5", "click InventoryUIItem(Clone)", "wait 0.5");
                Assert.Equal(chair, Hands.GetPickedItem().correspodingItem);
                Assert.Equal(0, inventory.getItemCount(chair));
                Assert.False(MainSystemController.MainController.utilityController.isInventoryOpen);
                // In build mode the view picks out nothing to use.
                session.Run("look MilkCarton", "wait 0.1");
                Assert.False(Overlay.overlayItem.activeSelf);

                // Placed, the building item spawns its prefab where the ghost stands.
                session.Run("look ChairSpot", "wait 0.1", "press e", "wait 0.5");
                Assert.True(Hands.GetPickedItem() == null);
                Chair placed = Object.FindObjectOfType<Chair>();
                Assert.True(Vector3.Distance(GameObject.Find("ChairSpot").transform.position, placed.transform.position) < 0.01f);

                // The shelf goes to the Shelves tab and comes back out the same way, placed on the counter through its ghost.
                Vector3 counter = GameObject.Find("BackCounterTop").transform.position;
                session.Run("look Shelf", "hold r 0.5", "press escape", "wait 0.5", "press tab", "wait 0.5", "click InventoryTabButton2",
                    "click InventoryUIItem(Clone)", "wait 0.5");
                Assert.Equal(Props.Item("wall_shelf"), Hands.GetPickedItem().correspodingItem);
                session.Run("look BackCounterTop", "wait 0.1", "press e", "wait 0.5");
                Assert.True(Hands.GetPickedItem() == null);
                Assert.True(Vector3.Distance(counter, GameObject.Find("WallShelf(Clone)").transform.position) < 0.01f);
            }
        }

        [Fact]
        public void HoldingRPoursFromTheHeldContainerAndTheFaucetNeverRunsDry()
        {
            using (Session session = new Session())
            {
                System.IO.StringWriter screen = new System.IO.StringWriter();
                Host.Output = screen;
                session.Run(Session.NewCafe);
                Container carton = GameObject.Find("MilkCarton").GetComponent<Container>();
                Container cup = GameObject.Find("Cup").GetComponent<Container>();
                // The faucet fills the cup with water at 10 a second and keeps its own.
                session.Run("look Cup", "hold r 0.5", "look Faucet", "wait 0.1", "hold r 1");
                float water = cup.GetCupTotalAmount();
                Assert.InRange(water, 9f, 10.5f);
                Assert.Equal(1000f, GameObject.Find("Faucet").GetComponent<Container>().GetCupTotalAmount());
                session.Run("look CounterTop", "wait 0.1", "press e", "wait 0.5");

                // The milk carton pours into the cup; the pour panel shows both amounts.
                session.Run("look MilkCarton", "hold r 0.5", "look Cup", "wait 0.1", "hold r 1");
                Assert.InRange(cup.GetCupTotalAmount() - water, 9f, 10.5f);
                Assert.Equal(1000f, carton.GetCupTotalAmount() + cup.GetCupTotalAmount() - water, 2);
                Assert.Equal(cup.GetCupTotalAmount().ToString("F1") + " / 250 ml", Overlay.targetAmountText.text);
                Assert.Equal(carton.GetCupTotalAmount().ToString("F1") + " / 1000 ml", Overlay.pickedAmountText.text);

                // Shift pours five times as fast, Ctrl fifteen times slower; a full cup takes no more.
                float before = cup.GetCupTotalAmount();
                session.Run("hold r+leftShift 1");
                Assert.InRange(cup.GetCupTotalAmount() - before, 47f, 51f);
                before = cup.GetCupTotalAmount();
                session.Run("hold r+leftCtrl 1");
                Assert.InRange(cup.GetCupTotalAmount() - before, 0.5f, 0.75f);
                session.Run("hold r+leftShift 5");
                Assert.Equal(250f, cup.GetCupTotalAmount(), 2);
                Assert.Equal(1000f, carton.GetCupTotalAmount() + cup.GetCupTotalAmount() - water, 2);
                Assert.Contains("[Info] The cup is full.", screen.ToString());

                // The carton takes no water: the faucet refuses it.
                session.Run("look Faucet", "wait 0.1");
                Assert.True(Overlay.fillNotPossibleButton.activeSelf);
                session.Run("hold r 1");
                Assert.Single(carton.fillList);
                Host.Output = System.IO.TextWriter.Null;
            }
        }

        [Fact]
        public void TheToolWheelHandsOwnedToolsAndTheMarkerWearsDownWritingOnACup()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                UtilityController tools = MainSystemController.MainController.utilityController;
                session.Run("press space", "wait 0.5");
                Assert.True(GameObject.Find("RadialMainUI") != null);
                session.Run("click BroomButton", "wait 0.5");
                Assert.True(tools.broomObject.activeSelf);
                Assert.Null(GameObject.Find("RadialMainUI"));
                // Space with a tool in hand puts it away.
                session.Run("press space", "wait 0.5");
                Assert.False(tools.broomObject.activeSelf);

                // A tool not owned is refused with its toast and the wheel stays open; ESC closes it.
                System.IO.StringWriter screen = new System.IO.StringWriter();
                Host.Output = screen;
                session.Run("press space", "wait 0.5", "click PaintRollerButton", "wait 0.5");
                Host.Output = System.IO.TextWriter.Null;
                Assert.Contains("[Info] This action is not available right now.", screen.ToString());
                Assert.False(tools.paintRollerObject.activeSelf);
                session.Run("press escape", "wait 0.5");
                Assert.Null(GameObject.Find("RadialMainUI"));

                // With a cup in hand the wheel offers the marker; it writes while E is held and wears down.
                session.Run("look Cup", "hold r 0.5", "press space", "wait 0.5", "click MarkerButton", "wait 0.5");
                Assert.True(tools.markerObject.activeSelf);
                float durability = tools.markerDuration;
                session.Run("hold e 1");
                Assert.InRange(durability - tools.markerDuration, 14f, 20f);
                // Space accepts the name: the marker goes away and the cup is back in the hand.
                session.Run("press space", "wait 0.5");
                Assert.False(tools._isMarkerModeActive);
                Assert.Equal("Cup", Hands.GetPickedItem().name);
            }
        }

        [Fact]
        public void EOnAChairSeatsThePlayerAndEOrEscStandsThemUp()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                UtilityController state = MainSystemController.MainController.utilityController;
                PlayerController body = MainSystemController.MainController._animationController._Controller;
                Transform player = GameObject.FindWithTag("Player").transform;
                Vector3 start = player.position;
                session.Run("look Chair", "press e", "wait 1.5");
                Assert.True(state.isPlayerSitting);
                Assert.True(Vector3.Distance(GameObject.Find("Chair").transform.position, player.position) < 0.5f);
                Assert.True(Overlay.chairGetUpButton.activeInHierarchy);
                // Seated, the player does not crouch.
                session.Run("press c", "wait 0.5");
                Assert.Equal(Status.idle, body.status);

                // E stands up, back where the player stood; the same chair seats again only after a moment.
                session.Run("press e", "wait 0.8", "look Chair", "press e", "wait 0.1");
                Assert.False(state.isPlayerSitting);
                Assert.True(Vector3.Distance(start, player.position) < 0.05f);
                session.Run("wait 0.5", "press e", "wait 1.5");
                Assert.True(state.isPlayerSitting);
                session.Run("press escape", "wait 1");
                Assert.False(state.isPlayerSitting);
            }
        }

        [Fact]
        public void PlacedPropsTheirContentsAndStoredItemsComeBackAfterSaveAndLoad()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                session.Run("look Cup", "hold r 0.5", "look Faucet", "wait 0.1", "hold r 1", "look CounterTop", "wait 0.1", "press e", "wait 0.5");
                session.Run("look Chair", "hold r 0.5", "press escape", "wait 0.5");
                float water = GameObject.Find("Cup").GetComponent<Container>().GetCupTotalAmount();
                // The tutorial's end saves in slot 1.
                session.PlayTheTutorial();

                session.Restart();
                session.Run("wait 1", "click SinglePlayerButton", "wait 1", "click LoadGameButton", "wait 1", "click LoadSlot1", "wait 3");
                Container cup = System.Array.Find(Object.FindObjectsOfType<Container>(), c => c.correspodingItem == Props.Item("tallcup"));
                Assert.True(Vector3.Distance(GameObject.Find("CounterTop").transform.position, cup.transform.position) < 0.01f);
                Assert.Equal(water, cup.GetCupTotalAmount(), 2);
                Assert.Equal(Props.Item("water"), cup.fillList[0].GetFillInventoryItem());
                Assert.Equal(1, MainSystemController.MainController._inventoryManager.getItemCount(Props.Item("chair")));
                Assert.Null(Object.FindObjectOfType<Chair>());
            }
        }
    }
}
