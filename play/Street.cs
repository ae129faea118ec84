// The cafe's front and its street, built in code as the scene file would hold them: the open/close
// sign by the door, the doors, the pavement where passers-by come and go, the car park with its gate.
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Play
{
    public static class Street
    {
        public static void Build()
        {
            Transform street = SceneKit.New("Street").transform;

            // The sign hangs by the front door, within reach of the player's start.
            OpenCloseSign sign = Object.FindObjectOfType<OpenCloseSign>();
            sign.transform.SetParent(street, false);
            sign.transform.position = new Vector3(1.5f, 1.6f, -3f);
            Interactable(sign.gameObject, new Vector3(0.8f, 0.5f, 0.1f));

            // The day's bills: a row per bill with its name, due days, amount and pay button.
            // (The least the day change needs until the tablet's bill page lands.)
            Object.FindObjectOfType<BillUIController>().billUI = SceneKit.Prefab("BillUIElement", go =>
            {
                go.AddComponent<RectTransform>();
                BillUIElement row = go.AddComponent<BillUIElement>();
                row.billIconList = new Sprite[9];
                SceneKit.Button("PayBillButton", go.transform, row.PayBill);
                SceneKit.Wire(row);
            });
        }

        // What the player's view can point at: a solid collider on the interactable layer.
        static void Interactable(GameObject go, Vector3 size)
        {
            go.tag = "Interactable";
            go.layer = LayerMask.NameToLayer("Interactable");
            go.AddComponent<BoxCollider>().size = size;
        }
    }
}
