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

                // A cup holder hands out a cup of its size from the stock bought for the cafe.
                MainSystemController.MainController.warehouseController.AddItem(new WarehouseItem(Props.Item("cup_grande"), 3));
                session.Run("look CupHolderGrande", "press e", "wait 0.5");
                Assert.Equal(Props.Item("cup_grande"), Hands.GetPickedItem().correspodingItem);
                Assert.Equal(2, MainSystemController.MainController.warehouseController.GetItemCount(Props.Item("cup_grande")));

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

                // Placed, the building item spawns its prefab where the ghost stands.
                session.Run("look ChairSpot", "wait 0.1", "press e", "wait 0.5");
                Assert.True(Hands.GetPickedItem() == null);
                Chair placed = Object.FindObjectOfType<Chair>();
                Assert.True(Vector3.Distance(GameObject.Find("ChairSpot").transform.position, placed.transform.position) < 0.01f);
            }
        }
    }
}
