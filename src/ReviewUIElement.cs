/*
 * Fills one review row: lights the first rate stars, prints the score, and picks a localized text
 * from the Reviews table keyed positive_review_N or negative_review_N. The index is drawn from the
 * ReviewSystem's pool and re-rolled until it differs from the last one used for that polarity.
 * ReviewSystem then stores the new index.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;

public class ReviewUIElement : MonoBehaviour
{
    public TMP_Text reviewText, ratingText;
    public Image[] ratingStars;

    public int reviewPoint;

    public void SetComment(int rate, bool isPositive)
    {
        reviewPoint = rate;

        // Only turns stars on, so the rest keep their prefab color; rate must not exceed the
        // number of stars.
        for (int i = 0; i < reviewPoint; i++)
        {
            ratingStars[i].color = Color.yellow;
        }

        ratingText.text = rate.ToString(); 

        if (isPositive)
        {
            string commentKey = "";
            // Random.Range gives 0 to poolLength−1, so with a pool of 10 the keys run from
            // positive_review_1 to positive_review_10.
            var textId = UnityEngine.Random.Range(0, MainSystemController.MainController.reviewSystem.poolLength);
            while (textId == MainSystemController.MainController.reviewSystem.lastSelectedPositiveCommentId)
            {
                textId = UnityEngine.Random.Range(0, MainSystemController.MainController.reviewSystem.poolLength);
            }
            MainSystemController.MainController.reviewSystem.lastSelectedPositiveCommentId = textId;

            commentKey = "positive_review_" + (textId + 1);

            // The lookup may already be finished; otherwise the text is set from the Completed
            // callback.
            var nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("Reviews", commentKey);
            if (nameOp.IsDone)
            {
                reviewText.text = nameOp.Result;
            }
            else
            {
                nameOp.Completed += (o) => {
                    reviewText.text = nameOp.Result;
                };
            }
        }
        else
        {
            string commentKey = "";
            var textId = UnityEngine.Random.Range(0, MainSystemController.MainController.reviewSystem.poolLength);
            while (textId == MainSystemController.MainController.reviewSystem.lastSelectedNegativeCommentId)
            {
                textId = UnityEngine.Random.Range(0, MainSystemController.MainController.reviewSystem.poolLength);
            }
            MainSystemController.MainController.reviewSystem.lastSelectedNegativeCommentId = textId;

            commentKey = "negative_review_" + (textId + 1);

            var nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("Reviews", commentKey);
            if (nameOp.IsDone)
            {
                reviewText.text = nameOp.Result;
            }
            else
            {
                nameOp.Completed += (o) => {
                    reviewText.text = nameOp.Result;
                };
            }
        }
    }
}
