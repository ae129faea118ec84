/*
 * Keeps the café's review list and its summary panel. Two parallel lists hold each review's
 * polarity and score, and a third holds the spawned ReviewUIElement rows. Initialize rebuilds rows
 * from saved scores, WriteReview appends a new review, and BuyFakeReview spends 50 currency for a
 * positive review behind a cooldown. After each change, UpdateReviewSystem averages the scores,
 * animates the fill bar, sets a localized status word and lights a number of summary stars.
 * GetReviewList returns the scores, for example for saving.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;

public class ReviewSystem : MonoBehaviour
{
    public GameObject reviewContent;

    public TMP_Text overallReviewScoreTopText, overallReviewPercentSumText, overallReviewStatusSumText;
    public Image overallReviewSumSlider;
    public Image[] overallReviewRatingStars;

    public GameObject positiveReviewPrefab, negativeReviewPrefab;

    public string[] positiveReviews, negativeReviews;
    /// <summary>
    /// Number of localized review texts per polarity that ReviewUIElement picks from; Awake sets it
    /// to 10, overriding any Inspector value.
    /// </summary>
    public int poolLength;

    /// <summary>
    /// Last text index used for each polarity, so two reviews of the same kind in a row never
    /// repeat a text.
    /// </summary>
    [HideInInspector] public int lastSelectedPositiveCommentId, lastSelectedNegativeCommentId;

    List<bool> _reviewTypeList = new List<bool>();
    List<int> _reviewIndexList = new List<int>();
    List<ReviewUIElement> _review = new List<ReviewUIElement>();

    bool fakeReviewAvailability = true;
    /// <summary>
    /// Cooldown state: the seconds left and the cooldown length, which FakeReviewAvailabilityNum
    /// counts down once per second.
    /// </summary>
    float fakeReviewBoughtLeftTimer, fakeReviewBoughtTreshold = 60;
    private Tween overallSliderTween;

    private void Awake()
    {
        poolLength = 10;
    }

    private void Start()
    {

    }

    /// <summary>
    /// Scores above 2 count as positive, so 3, 4 and 5 spawn positive rows and 0, 1 and 2 spawn
    /// negative ones. Rows are written with isInitializing so they don't re-add themselves to the
    /// lists or show a toast, and the summary is refreshed once at the end.
    /// </summary>
    public void Initialize(List<int> reviewIndexList)
    {
        _reviewIndexList = reviewIndexList;

        foreach (int r in _reviewIndexList)
        {
            if (r > 2)
                _reviewTypeList.Add(true);
            else
                _reviewTypeList.Add(false);
        }

        for (int i = 0; i < _reviewTypeList.Count; i++)
        {
            WriteReview(_reviewTypeList[i], _reviewIndexList[i], true);
        }

        UpdateReviewSystem();
    }

    public int[] GetReviewList()
    {
        return _reviewIndexList.ToArray();
    }

    /// <summary>
    /// Spawns the row under reviewContent. When not initializing, it also records the review,
    /// refreshes the summary and shows a 5-second toast.
    /// </summary>
    public void WriteReview(bool isPositive, int ratingScore, bool isInitializing = false)
    {
        GameObject newComment = Instantiate(isPositive ? positiveReviewPrefab : negativeReviewPrefab, reviewContent.transform);
        ReviewUIElement comment = newComment.GetComponent<ReviewUIElement>();
        comment.SetComment(ratingScore, isPositive);

        _review.Add(comment);

        if (!isInitializing)
        {
            _reviewTypeList.Add(isPositive);
            _reviewIndexList.Add(ratingScore);

            UpdateReviewSystem();

            ToastMessageSystem.SendInfoWithTranslation("UI Text", "NewCommentAdded", 5, true);
        }
    }

    public void BuyFakeReview()
    {
        if (!MainSystemController.MainController.cafeController.isTutorialCompleted)
        {
            ToastMessageSystem.SendInfoWithTranslation("UI Text", "CompleteTutorialFirst", 1, false, true);
            return;
        }
            
        if (fakeReviewAvailability)
        {
            // Nothing happens if SpendCurrency(50) refuses, and the cooldown only starts after a
            // successful purchase.
            if (TorviRa.Economy.SpendCurrency(50))
            {

                GameObject newComment = Instantiate(positiveReviewPrefab, reviewContent.transform);
                ReviewUIElement comment = newComment.GetComponent<ReviewUIElement>();
                // Integer Random.Range excludes the upper bound, so the score is 3, 4 or 5.
                int score = UnityEngine.Random.Range(3, 6);
                comment.SetComment(score, true);

                _reviewIndexList.Add(score);
                _review.Add(comment);

                UpdateReviewSystem();

                // The coroutine is started by name, so that method must keep its name.
                StartCoroutine("FakeReviewAvailabilityNum");
            }
        }
        else
        {
            // While the cooldown runs, the remaining seconds are shown as two digits, for example
            // "07 Sec.".
            ToastMessageSystem.SendInfoWithTranslation("UI Text", "Refreshing", 5, false, true, false, true, fakeReviewBoughtLeftTimer.ToString("00") + " Sec. ");
        }
    }

    /// <summary>
    /// The average score is scaled to a percentage by multiplying by 20. For scores 5, 4 and 3, the
    /// average is 4.0, giving "%80", a fill target of 0.8 and the Excellent band. The bands are
    /// below 25 Bad, 25–54 Average, 55–74 Good and 75–105 Excellent.
    /// </summary>
    public void UpdateReviewSystem()
    {
        float valueSum = 0;
        for (int i = 0; i < _reviewIndexList.Count; i++)
        {
            valueSum = valueSum + _reviewIndexList[i];
        }

        if (_reviewIndexList.Count >= 1)
        {
            float avg = valueSum / _reviewIndexList.Count;

            overallReviewScoreTopText.text = avg.ToString("0.0");
            overallReviewPercentSumText.text = "%" + (avg * 20).ToString("00");

            int badPercentTreshold = 25;
            int averagePercentTreshold = 55;
            int goodPercentTreshold = 75;

            int avgResult = 0;
            avgResult = (int)(avg * 20);
            // The bar restarts from empty and fills over 2 s; killing the old tween first keeps
            // two fills from overlapping.
            overallSliderTween.Kill();

            overallReviewSumSlider.fillAmount = 0;
            overallSliderTween = overallReviewSumSlider.DOFillAmount(avgResult / 100f, 2).SetEase(Ease.OutQuad);

            if (avgResult < badPercentTreshold)
            {
                var nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "Bad");
                if (nameOp.IsDone)
                {
                    overallReviewStatusSumText.text = nameOp.Result;
                }
                else
                {
                    nameOp.Completed += (o) => {
                        overallReviewStatusSumText.text = nameOp.Result;
                    };
                }
                // Star counts are random within each band: 0–2 for Bad, 2–3 for Average and 3–4
                // for Good.
                SetReviewSumStars(UnityEngine.Random.Range(0, 3));
            }
            else if (avgResult >= badPercentTreshold && avgResult < averagePercentTreshold)
            {
                var nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "Average");
                if (nameOp.IsDone)
                {
                    overallReviewStatusSumText.text = nameOp.Result;
                }
                else
                {
                    nameOp.Completed += (o) => {
                        overallReviewStatusSumText.text = nameOp.Result;
                    };
                }
                SetReviewSumStars(UnityEngine.Random.Range(2, 4));
            }
            else if (avgResult >= averagePercentTreshold && avgResult < goodPercentTreshold)
            {
                var nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "Good");
                if (nameOp.IsDone)
                {
                    overallReviewStatusSumText.text = nameOp.Result;
                }
                else
                {
                    nameOp.Completed += (o) => {
                        overallReviewStatusSumText.text = nameOp.Result;
                    };
                }
                SetReviewSumStars(UnityEngine.Random.Range(3, 5));
            }
            else if (avgResult >= goodPercentTreshold && avgResult <= 100 + 5)
            {
                var nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "Excellent");
                if (nameOp.IsDone)
                {
                    overallReviewStatusSumText.text = nameOp.Result;
                }
                else
                {
                    nameOp.Completed += (o) => {
                        overallReviewStatusSumText.text = nameOp.Result;
                    };
                }
                int percentTreshold2 = 90;
                // Inside Excellent, 76–90 gives 4 or 5 stars and anything above 90 gives all five.
                if (avgResult > goodPercentTreshold && avgResult <= percentTreshold2)
                {
                    SetReviewSumStars(UnityEngine.Random.Range(4, 6));
                }
                else if (avgResult > percentTreshold2)
                {
                    SetReviewSumStars(5);
                }
            }
        }
        else
        {
            // With no reviews, the bar fills completely while the status text and stars are left
            // as they were.
            overallSliderTween.Kill();
            overallReviewSumSlider.fillAmount = 0;
            overallSliderTween = overallReviewSumSlider.DOFillAmount(1, 2).SetEase(Ease.OutQuad);
        }
    }

    /// <summary>
    /// Whites out every star, then colors the first val stars yellow; val must not exceed the star
    /// array length.
    /// </summary>
    void SetReviewSumStars(int val)
    {
        for (int i = 0; i < overallReviewRatingStars.Length; i++)
        {
            overallReviewRatingStars[i].color = Color.white;
        }

        for (int i = 0; i < val; i++)
        {
            overallReviewRatingStars[i].color = Color.yellow;
        }
    }

    /// <summary>
    /// Blocks purchases for fakeReviewBoughtTreshold seconds, lowering the visible timer once per
    /// second (60 down to 0), then allows buying again.
    /// </summary>
    IEnumerator FakeReviewAvailabilityNum()
    {
        fakeReviewAvailability = false;

        fakeReviewBoughtLeftTimer = fakeReviewBoughtTreshold;
        for (int i = 0; i < fakeReviewBoughtTreshold; i++)
        {
            yield return new WaitForSeconds(1);

            fakeReviewBoughtLeftTimer--;
        }
        fakeReviewAvailability = true;
    }
}
