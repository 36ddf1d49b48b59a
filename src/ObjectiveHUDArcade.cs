/*
 * Shows how many planes remain for an arcade objective. InitDisplay binds to an
 * ObjectiveCheckerArcade and registers the sprite as a collection target, and UpdateDisplay syncs
 * from the checker. UpdateStep counts down locally between syncs and switches to the success image
 * at zero.
 */
using TMPro;
using UnityEngine;

public class ObjectiveHUDArcade : MonoBehaviour, IObjectiveHUD
{
	public tk2dSprite displaySprite;

	public TextMeshPro textInfomation;

	public GameObject successImage;

	private Objective objective;

	private ObjectiveCheckerArcade objectiveChecker;

	/// <summary>
	/// Local countdown that each UpdateDisplay resets, so UpdateStep can move ahead of the checker
	/// between syncs.
	/// </summary>
	private int HUDCounter;

	public void InitDisplay(IObjectiveChecker objectiveChecker)
	{
		this.objectiveChecker = objectiveChecker as ObjectiveCheckerArcade;
		objective = this.objectiveChecker.objective;
		GameplayController.instance.mapController.collectionPositions.Add(displaySprite.transform);
	}

	public void UpdateDisplay(bool inGoalPopup = false)
	{
		// The goal popup shows the total plane count rather than the remaining count.
		if (inGoalPopup)
		{
			textInfomation.text = objectiveChecker.totalPlaneCount.ToString();
			return;
		}
		if (objectiveChecker.remainPlaneCount == 0)
		{
			successImage.SetActive(true);
			textInfomation.gameObject.SetActive(false);
		}
		textInfomation.SetText("x{0}", objectiveChecker.remainPlaneCount);
		HUDCounter = objectiveChecker.remainPlaneCount;
	}

	public void UpdateStep()
	{
		HUDCounter--;
		if (HUDCounter == 0)
		{
			successImage.SetActive(true);
			textInfomation.gameObject.SetActive(false);
		}
		textInfomation.SetText("x{0}", HUDCounter);
	}
}
