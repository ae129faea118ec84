using UnityEngine;
using Xunit;

namespace Tests
{
    public class Machines2Tests
    {
        static PickupManager Hands => MainSystemController.MainController.pickupManager;

        static bool Shown(string info) => System.Array.Exists(Object.FindObjectsOfType<InfoUIObject>(), i => i.infoText.text == info);

        [Fact]
        public void AnEmptyCupHolderRefusesACup()
        {
            using (Session session = new Session())
            {
                session.Run(Session.NewCafe);
                session.Run("look CupHolderShort", "press e", "wait 0.5");
                Assert.True(Shown("Not enough stock."));
                Assert.Null(Hands.GetPickedItem());
            }
        }
    }
}
