using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class CustomerHeadCanvas : MonoBehaviour
{
    public GameObject electricityConsumingObj;

    public GameObject orderObj;
    public TMP_Text orderText;
    public Image orderImage;

    public GameObject grumbledObj;
    public Image grumbledImage;
    public Sprite[] randomGrumbleSprites;
    



    public void UpdateCanvas(CharType c, string actionType = "", CustomerOrder order = null)
    {
        // Switch off all first
        electricityConsumingObj.SetActive(false);
        orderObj.SetActive(false);
        grumbledObj.SetActive(false);


        //NON CUSTOMER
        if (c == CharType.nonCustomer)
        {
            electricityConsumingObj.SetActive(true);
            return;
        }


        //CUSTOMER
        if (c == CharType.customer)
        {
            if (actionType == "Order")
            {
                orderObj.SetActive(true);
            }

            else if (actionType == "Grumble")
            {
                grumbledObj.SetActive(true);
                // The int overload of Random.Range excludes the upper bound, so the index runs
                // from 0 to Length-1. The array needs at least one sprite.
                grumbledImage.sprite = randomGrumbleSprites[Random.Range(0, randomGrumbleSprites.Length)];

                
                // This gives 0, 1 or 2, each picking one tint: red, orange or yellow. For example,
                // 250/255 is about 0.98.
                int intensityNum = Random.Range(0, 3);
                if (intensityNum == 0)
                    grumbledImage.color = new Vector4(250f / 255f, 56f / 255f, 18f / 255f, 1f);

                else if (intensityNum == 1)
                    grumbledImage.color = new Vector4(250f / 255f, 147f / 255f, 18f / 255f, 1f);

                else if (intensityNum == 2)
                    grumbledImage.color = new Vector4(250f / 255f, 245f / 255f, 18f / 255f, 1f);
            }
        }
    }


    public void DisableCanvas()
    {
        electricityConsumingObj.SetActive(false);

        orderObj.SetActive(false);
        grumbledObj.SetActive(false);
    }
}
