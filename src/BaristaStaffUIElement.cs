/*
 * Fills one staff card from a StaffData and shows it, either in the hire list or in the current
 * staff list. InitializeHire and InitializeStaff store the button callback and then call
 * Initialize. Initialize writes the name, salary and experience label and percent, picks the
 * barista or cleaner portrait, colours the stars and tweens the performance bar. The experience
 * level drives the stars, the percent and both labels, through GetExperiencePercent,
 * GetExperienceText and SetReviewSumStars. HireStaff and DismissStaff pass the stored StaffData
 * back through the matching callback.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.UI;
using StaffAI;
using UnityEngine.Localization.Tables;
using UnityEngine.Rendering;

public class BaristaStaffUIElement : MonoBehaviour
{
	public Image[] baristaPerformanceRatingStars;

	public Image baristaPerformanceSlider;

	public TMP_Text baristaPerformanceTopText;

	public TMP_Text baristaPerformanceSumText;

	public TMP_Text staffName;

	public TMP_Text staffExperience;

	public Image staffImageCleaner;

	public Image staffImageBarista;

	public TMP_Text dailySalary;

	public TMP_Text performance;

	private StaffData _staffData;

	private Action<StaffData> OnDismissStaff;

	private Action<StaffData> OnHireStaff;

	public Tween baritaSliderTween;

	public GameObject lockObject;

	public void Initialize(StaffData staffData)
	{
		_staffData = staffData;
		staffName.text = staffData.StaffName;
		// A localized lookup may finish at once. When IsDone is already true the text is set now;
		// otherwise the Completed handler fills it once the table has loaded. Every lookup below
		// uses the same pattern.
		AsyncOperationHandle<string> nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", GetExperienceText(staffData));
		if (nameOp.IsDone)
		{
			staffExperience.text = nameOp.Result;
		}
		else
		{
			nameOp.Completed += delegate
			{
				staffExperience.text = nameOp.Result;
			};
		}
		dailySalary.text = "$" + staffData.StaffPropertySet.salary;
		// The percent sign comes before the number, so a Novice card reads "%25".
		performance.text = "%" + GetExperiencePercent(staffData);
		if (staffData.StaffType == StaffType.Barista)
		{
			staffImageCleaner.gameObject.SetActive(value: false);
			staffImageBarista.gameObject.SetActive(value: true);
		}
		else
		{
			staffImageCleaner.gameObject.SetActive(value: true);
			staffImageBarista.gameObject.SetActive(value: false);
		}
		SetReviewSumStars(staffData);
		if (baristaPerformanceSlider != null)
		{
			// The bar restarts at zero and the earlier tween is killed, so re-initializing a
			// reused card leaves no old fill animation running. The new tween grows to percent /
			// 100 over 2 seconds with OutQuad easing, for example to 0.5 for Intermediate.
			baristaPerformanceSlider.fillAmount = 0f;
			baritaSliderTween.Kill();
			baritaSliderTween = baristaPerformanceSlider.DOFillAmount(GetExperiencePercent(staffData) / 100f, 2f).SetEase(Ease.OutQuad);
			if (baristaPerformanceTopText != null)
			{
				baristaPerformanceTopText.text = performance.text;
			}
			if (baristaPerformanceSumText != null)
			{
				// The bands are: below 25 Bad, 25 to under 55 Average, 55 to under 75 Good, and
				// Excellent otherwise. Traced through GetExperiencePercent, Novice (25) and
				// Intermediate (50) both show Average, and Expert (100) shows Excellent.
				if (GetExperiencePercent(staffData) < 25f)
				{
					AsyncOperationHandle<string> nameOp2 = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "Bad");
					if (nameOp2.IsDone)
					{
						baristaPerformanceSumText.text = nameOp2.Result;
					}
					else
					{
						nameOp2.Completed += delegate
						{
							baristaPerformanceSumText.text = nameOp2.Result;
						};
					}
				}
				else if (GetExperiencePercent(staffData) >= 25f && GetExperiencePercent(staffData) < 55f)
				{
					AsyncOperationHandle<string> nameOp3 = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "Average");
					if (nameOp3.IsDone)
					{
						baristaPerformanceSumText.text = nameOp3.Result;
					}
					else
					{
						nameOp3.Completed += delegate
						{
							baristaPerformanceSumText.text = nameOp3.Result;
						};
					}
				}
				else if (GetExperiencePercent(staffData) >= 55f && GetExperiencePercent(staffData) < 75f)
				{
					AsyncOperationHandle<string> nameOp4 = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "Good");
					if (nameOp4.IsDone)
					{
						baristaPerformanceSumText.text = nameOp4.Result;
					}
					else
					{
						nameOp4.Completed += delegate
						{
							baristaPerformanceSumText.text = nameOp4.Result;
						};
					}
				}
				else
				{
					AsyncOperationHandle<string> nameOp5 = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "Excellent");
					if (nameOp5.IsDone)
					{
						baristaPerformanceSumText.text = nameOp5.Result;
					}
					else
					{
						nameOp5.Completed += delegate
						{
							baristaPerformanceSumText.text = nameOp5.Result;
						};
					}
				}
			}
		}
		base.gameObject.SetActive(value: true);
	}

	public void InitializeHire(StaffData staffData, Action<StaffData> onHireStaff)
	{
		// Only the hire callback is set here, so OnDismissStaff keeps any value stored earlier on
		// this card.
		OnHireStaff = onHireStaff;
		Initialize(staffData);
	}

	public void InitializeStaff(StaffData staffData, Action<StaffData> onDismissStaff)
	{
		// Only the dismiss callback is set here, so OnHireStaff keeps its earlier value.
		OnDismissStaff = onDismissStaff;
		Initialize(staffData);
	}

	public void HireStaff()
	{
		// Does nothing when no hire callback has been stored.
		OnHireStaff?.Invoke(_staffData);
	}

	public void DismissStaff()
	{
		OnDismissStaff?.Invoke(_staffData);
		// The toast and the sound play even when no dismiss callback was stored.
		ToastMessageSystem.SendInfoWithTranslation("UI Text", "StaffDismissed", 5f, true, true, false, true, "- ");
		MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("MaleCustomerSatisfactionNegative", 1f);
	}

	private void SetReviewSumStars(StaffData staffData)
	{
		// A card with no star images skips the rating entirely.
		if (baristaPerformanceRatingStars.Length == 0)
		{
			return;
		}
		// Novice lights one star, Intermediate three and Expert five; any other level leaves every
		// star white.
		int num = 0;
		if (staffData.StaffPropertySet.Experience == StaffPropertySet.StaffExperience.Novice)
		{
			num = 1;
		}
		else if (staffData.StaffPropertySet.Experience == StaffPropertySet.StaffExperience.Intermediate)
		{
			num = 3;

		}
		else if (staffData.StaffPropertySet.Experience == StaffPropertySet.StaffExperience.Expert)
		{
			num = 5;
		}
		// Every star is reset to white first, so a card reused for a lower level does not keep
		// earlier yellow stars.
		for (int i = 0; i < baristaPerformanceRatingStars.Length; i++)
		{
			baristaPerformanceRatingStars[i].color = Color.white;
		}
		for (int j = 0; j < num; j++)
		{
			baristaPerformanceRatingStars[j].color = Color.yellow;
		}
	}

	private float GetExperiencePercent(StaffData staffData)
	{
		if (staffData.StaffPropertySet.Experience == StaffPropertySet.StaffExperience.Novice)
		{
			return 25f;
		}
		if (staffData.StaffPropertySet.Experience == StaffPropertySet.StaffExperience.Intermediate)
		{
			return 50f;
		}
		if (staffData.StaffPropertySet.Experience == StaffPropertySet.StaffExperience.Expert)
		{
			return 100f;
		}
		// Any level other than the three listed falls back to 50, the same as Intermediate.
		return 50f;
	}

	private string GetExperienceText(StaffData staffData)
	{
		// The returned strings are keys into the "UI Text" table, not display text; an unknown
		// level maps to "Semi-Pro".
		if (staffData.StaffPropertySet.Experience == StaffPropertySet.StaffExperience.Novice)
		{
			return "Amateur";
		}
		if (staffData.StaffPropertySet.Experience == StaffPropertySet.StaffExperience.Intermediate)
		{
			return "Semi-Pro";
		}
		if (staffData.StaffPropertySet.Experience == StaffPropertySet.StaffExperience.Expert)
		{
			return "Professional";
		}
		return "Semi-Pro";
	}
}
