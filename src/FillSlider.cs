/*
 * Wraps a UI Slider together with its background, fill image, arrow and label. Callers use it to
 * set sprites, fill color, range and value, and to mirror the layout for a flipped side. Awake
 * replaces _slider with the Slider on the same object, so one must be present there.
 */
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FillSlider : MonoBehaviour
{
    public Slider _slider;
    public Image sliderBGImage;
    public Image BG;
    public Image sliderFillImage;
    public Image contentIndicatorArrow;
    public TMP_Text contentText;
    public RectTransform contentMain;
    public bool fillUIFlipped;
    public void SetImage(Sprite bgImage,Sprite fillImage)
    {
        sliderBGImage.sprite = bgImage;
        sliderFillImage.sprite = fillImage;
    }

    void Awake()
    {
        _slider = GetComponent<Slider>();  
    }

    public void SetImageColor(Color32 color)
    {
        sliderFillImage.color = color;
    }

    public void SetSliderMaxValue(float value)
    {
        _slider.maxValue = value;
    }
    public void SetSliderValue(float value)
    {
        _slider.value = value;
    }

    /// <summary>
    /// Only true changes anything; false leaves the layout as it is and does not undo an earlier
    /// flip. A second true call negates contentMain's x again, while the arrow and text positions
    /// are set to the same fixed values.
    /// </summary>
    public void SetFlip(bool isFlipped)
    {
        if (isFlipped == true)
        {
            fillUIFlipped = true;
            BG.transform.localScale = new Vector3(1, 1, 1);
            BG.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector2(-14.27f, 0f);
            // Multiplying by (-1, 1) mirrors the x offset, so an anchoredPosition of (30, 5)
            // becomes (-30, 5).
            contentMain.anchoredPosition *= new Vector3(-1, 1);
            contentIndicatorArrow.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
            contentIndicatorArrow.gameObject.GetComponent<RectTransform>().anchoredPosition *= new Vector3(-1, 1);

            contentIndicatorArrow.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(-140.8f, 0f);
            contentText.alignment = TextAlignmentOptions.Left;
            contentText.gameObject.GetComponent<RectTransform>().anchoredPosition = new Vector3(-5f, 0f);
        }
    }
}
