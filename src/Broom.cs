/*
 * Drives the held broom. While the interaction action is held and no menu or popup is open, it
 * swings at most once per second, plays a punch tween, a sound and dust, and spends one point of
 * broomDuration. When durability has reached zero, a press instead calls Action_Broom, clears the
 * broom and shows a toast. The box collider is enabled only for defaultBroomTime after a swing,
 * and any garbage it touches in that window is cleaned through DirtItem.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;
using UnityEngine.ResourceManagement.AsyncOperations;
using UnityEngine.Rendering;

public class Broom : MonoBehaviour
{
	private Vector3 broomStartPos;

	private BoxCollider _boxCollider;

	public GameObject dustParticle;

	public bool isBroomCleaning;

	private float lastCleanTime;

	private Tween t1;

	/// <summary>
	/// Length of one swing and of the window in which the collider can clean: 1.5 seconds, or 0.75
	/// once the Professional skill is unlocked.
	/// </summary>
	private float defaultBroomTime = 1.5f;

	private void Awake()
	{
		broomStartPos = base.transform.localPosition;
		_boxCollider = GetComponent<BoxCollider>();
	}
	private void Update()
	{
		if (MainSystemController.MainController._animationController._playerMovement.Professional.isUnlocked)
		{
			defaultBroomTime = 0.75f;
		}
		// Holding the button repeats swings through the 1-second gate, and any press within 0.1
		// seconds of the last radial menu activation is ignored.
		if (MainSystemController.MainController._gameUIController._playerInput.actions.FindAction("Interaction").IsPressed() && !MainSystemController.MainController.interactionController.inGamePauseMenuOpenStatement && !MainSystemController.MainController.utilityController._isRadialMenuActive && !MainSystemController.MainController.utilityController.isInventoryOpen && !MainSystemController.MainController.utilityController.isCoffeeRecipesDetailPopupOpen && !MainSystemController.MainController.utilityController.isAchievementsPopupOpen && !MainSystemController.MainController.utilityController.isCoffeeRecipesPopupOpen && !MainSystemController.MainController.utilityController.isSleepSavePopupOpen && !MainSystemController.MainController.utilityController.isShelfPopupOpen && !MainSystemController.MainController.utilityController.isTabletEnable && (Time.time - lastCleanTime > 1.0f) && (Time.time - MainSystemController.MainController._gameUIController._radialMenuController.lastRadialActivationTime >= 0.1f))
		{
			if (MainSystemController.MainController.utilityController.broomDuration <= 0f)
			{
				MainSystemController.MainController.utilityController.Action_Broom(MainSystemController.MainController.utilityController.isGotBroom);
				MainSystemController.MainController.utilityController.isGotBroom = false;
				MainSystemController.MainController.utilityController.broomDuration = 0f;
				AsyncOperationHandle<string> nameOp = LocalizationSettings.StringDatabase.GetLocalizedStringAsync("UI Text", "ItemDurationOver");
				if (nameOp.IsDone)
				{
					ToastMessageSystem.sendToastMessage(nameOp.Result, 2f, true);
				}
				else
				{
					nameOp.Completed += delegate
					{
						ToastMessageSystem.sendToastMessage(nameOp.Result, 2f, true);
					};
				}
				MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("BrokenUtilitySound", 1f);
			}
			else if (MainSystemController.MainController.utilityController.broomDuration > 0f)
			{
				if (_boxCollider.enabled == false)
				{
					_boxCollider.enabled = true;
				}
				isBroomCleaning = true;
				// Killing the old tween and snapping back to the start position keeps repeated
				// punches from drifting the broom away from its rest pose.
				t1.Kill();
				base.transform.localPosition = broomStartPos;
				t1 = base.transform.DOPunchPosition(new Vector3(0f, 0f, 0.625f), defaultBroomTime, 1);
				MainSystemController.MainController._animationController._Controller.playCustomSoundRPC("Broom", 1f);
				// The dust is parented only to take a position relative to the broom. It is then
				// detached with its world position kept, so it stays where the swing happened.
				GameObject obj = Object.Instantiate(dustParticle);
				obj.transform.SetParent(base.transform, worldPositionStays: true);
				obj.transform.localPosition = dustParticle.transform.localPosition;
				obj.transform.SetParent(null, worldPositionStays: true);
				obj.SetActive(value: true);
				lastCleanTime = Time.time;
				// Each swing costs exactly one point; the next press after the value reaches zero
				// takes the branch above.
				MainSystemController.MainController.utilityController.broomDuration--;
			}
		}
		// A swing at 10 s with the 1.5 s time keeps the collider on until 11.5 s, while the next
		// swing may start after 11 s and extend that window.
		if (lastCleanTime + defaultBroomTime <= Time.time)
		{
			isBroomCleaning = false;
			if (_boxCollider.enabled == true)
			{
				_boxCollider.enabled = false;
			}
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Garbage") && (bool)other.GetComponent<DirtItem>() && other.GetComponent<DirtItem>()._type == interactableType.garbage)
		{
			if (MainSystemController.MainController._animationController._playerMovement.Professional2.isUnlocked)
			{
				other.GetComponent<DirtItem>().CleanDirt(true);
			}
			else
			{
				other.GetComponent<DirtItem>().CleanDirt(false);
			}
		}
	}
}
