/*
 * Fills one achievement row's icon, title, progress text and slider, and hooks the row's two
 * handlers to the achievement's completion and progress events.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class AchievementUIItem : MonoBehaviour
{
    public Image icon;
    public TMP_Text title;
    public TMP_Text description;
    public TMP_Text progress;
    public Slider progressSlider;


    [Header("Achievement Status")]
    public GameObject progressTab;
    public GameObject completionTab;


    public void Initialize(AchievementSystem.Achievement achievement)
    {
        icon.sprite = achievement.achievementImage;
        title.text = achievement.name;
        progress.text = "1";
        progressSlider.maxValue = 10;
        progressSlider.value = 5;

        // Each call to Initialize adds these handlers again, so initializing twice with one
        // achievement makes each event call each handler twice; the subscription also keeps this
        // item referenced by the achievement.
        achievement.OnAchievementCompleted += OnAchievementCompleted;
        achievement.OnAchievementProgressUpdated += OnAchievementProgressUpdated;
    }

    private void OnAchievementCompleted(AchievementSystem.Achievement achievement)
    {
    }

    private void OnAchievementProgressUpdated(AchievementSystem.Achievement achievement)
    {
    }
}
