/*
 * Shows a satisfaction icon and can turn it into a review. The enum value indexes satisfactions,
 * so the enum order must match the array order.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class SatisfactionSystem : MonoBehaviour
{
    public GameObject[] satisfactions;
    public Canvas satisfactionCanvas;

    /// <summary>
    /// Starts the coroutine so callers don't need to.
    /// </summary>
    public void PlaySatisfaction(Satisfaction s, bool isCommenting = true)
    {
        StartCoroutine(PlaySatisfactionNum(s, isCommenting));
    }

    public IEnumerator PlaySatisfactionNum(Satisfaction s, bool isCommenting = true)
    {
        satisfactionCanvas.gameObject.SetActive(true);
        satisfactions[(int)s].SetActive(true);
        satisfactions[(int)s].transform.localScale = Vector3.zero;

        satisfactions[(int)s].transform.DOScale(Vector3.one, .25f);

        // Each level maps to a review score range, with the upper bound excluded: veryBad gives 0,
        // bad 0–1, natural 2–3 with a coin-flip polarity, happy 3–4 and excellent 4–5.
        if (s == Satisfaction.veryBad)
        {
            if (isCommenting)
                MainSystemController.MainController.reviewSystem.WriteReview(false, 0);
        }
        else if (s == Satisfaction.bad)
        {
            if (isCommenting)
                MainSystemController.MainController.reviewSystem.WriteReview(false, UnityEngine.Random.Range(0, 2));
        }
        else if (s == Satisfaction.natural)
        {
            bool whichType = true;
            if (UnityEngine.Random.Range(0, 2) == 0)
                whichType = true;
            else
                whichType = false;

            if (isCommenting)
                MainSystemController.MainController.reviewSystem.WriteReview(whichType, UnityEngine.Random.Range(2, 4));
        }
        else if (s == Satisfaction.happy)
        {
            if (isCommenting)
                MainSystemController.MainController.reviewSystem.WriteReview(true, UnityEngine.Random.Range(3, 5));
        }
        else if (s == Satisfaction.excellent)
        {
            if (isCommenting)
                MainSystemController.MainController.reviewSystem.WriteReview(true, UnityEngine.Random.Range(4, 6));
        }

        // The icon stays up for 2.5 s, shrinks over 0.5 s, then is hidden, while the canvas stays
        // active.
        yield return new WaitForSeconds(2.5f);

        satisfactions[(int)s].transform.DOScale(Vector3.zero, .5f);

        yield return new WaitForSeconds(0.5f);

        satisfactions[(int)s].SetActive(false);

        yield return null;
    }
}
