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
    }
}
