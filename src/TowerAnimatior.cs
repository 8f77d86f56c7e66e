/*
 * Drives a tower's motion through a small state machine. After StartAnimation it waits startDelay,
 * raises the tower from below ground while spinning it, then rotates it steadily. Independently of
 * the state, MoveDown lowers the tower after hits. During the rise it reports how many elements
 * have surfaced. Both motions share moveInterpolator and currentAnimationDuration, so a MoveDown
 * issued during the rise retargets that same interpolator.
 */
using System;
using UnityEngine;

public class TowerAnimatior : MonoBehaviour
{
	[Header("Settings")]
	[SerializeField] float startDelay;
	[SerializeField] float apperenceRotationSpeed = 90f;
	[SerializeField] float apeearenceSpeed = 2.0f;
	[SerializeField] float rotationSpeed = 30f;
	[SerializeField] float moveDownSpeed = 0.6f;

	SmoothFinishInterpolator<float> moveInterpolator = new SmoothFinishInterpolator<float>(Mathf.Lerp);
	SmoothFinishInterpolator<float> startRotationInterpolator = new SmoothFinishInterpolator<float>(Mathf.Lerp);
	Tower tower;
	Transform towerTransform;
	float currentAnimationDuration;
	float animationStartedTime;
	TowerAnimationState state;
	Interpolator<float> rotationInterpolator;
	bool isMoveDown;

	public event Action EventOnTowerBuildAnimationEnded;
	public event Action<int> EventOnTowerCountChanged;
	public event Action EventOnTowerMoveDownAnimationEnded;

	public void StartAnimation()
	{
		// The Tower is fetched on first use, and Update does nothing until this has run.
		if (tower == null)
		{
			tower = GetComponent<Tower>();
			towerTransform = tower.transform;
		}

		var height = tower.Height;

		animationStartedTime = Time.time;
		// The rise time grows with height. Example: height 8 at speed 2 takes 4 seconds.
		currentAnimationDuration = height / apeearenceSpeed;

		var finalTowerPos = towerTransform.position;
		finalTowerPos.y -= height + 0.002f; //Avoid Z-fighting with base
		// Interpolates from the sunken y back to the build y, and the tower is first moved down so
		// that it rises into place.
		moveInterpolator.Reuse(finalTowerPos.y, towerTransform.position.y, 0f);
		towerTransform.position = finalTowerPos;

		// The total spin is duration times degrees per second. Example: 4 seconds at 90 gives 360
		// degrees.
		startRotationInterpolator.Reuse(0f, currentAnimationDuration * apperenceRotationSpeed, 0f);

		state = TowerAnimationState.DELAY;
		isMoveDown = false;
	}

	public void MoveDown(float distance)
	{
		isMoveDown = true;
		// Example: 1.2 units at 0.6 per second take 2 seconds.
		currentAnimationDuration = distance  / moveDownSpeed;
		moveInterpolator.Reuse(transform.position.y, transform.position.y - distance, 0f);
	}

	void Update()
	{
		if (towerTransform == null) return;

		if (isMoveDown)
		{
			if (moveInterpolator.IsInterpolated)
			{
				isMoveDown = false;
				EventOnTowerMoveDownAnimationEnded?.Invoke();
			}
			else
			{
				var pos = transform.position;
				// Progress is fed each frame as the share of the duration that elapsed during that
				// frame.
				pos.y = moveInterpolator.Interpolate(Time.deltaTime / currentAnimationDuration);
				transform.position = pos;
			}
		}

		switch (state)
		{
			case TowerAnimationState.DELAY:
				{
					if (Time.time > animationStartedTime + startDelay)
					{
						state = TowerAnimationState.APPEARENCE;
					}
					break;
				}
			case TowerAnimationState.APPEARENCE:
				{
					// The counts implied by the rise's progress before and after this frame, so
					// the event fires only when another element has surfaced. Example: Count 40 at
					// 50 percent gives 20.
					var prevCount = (int)(tower.Count * moveInterpolator.Percent);

					var percent = Time.deltaTime / currentAnimationDuration; 
					//Apply position
					var pos = towerTransform.position;
					pos.y = moveInterpolator.Interpolate(percent);
					towerTransform.position = pos;

					//Apply rotation
					var eulerAngles = towerTransform.eulerAngles;
					// Only the y angle is overwritten, so any x and z tilt is kept.
					eulerAngles.y = startRotationInterpolator.Interpolate(percent);
					towerTransform.eulerAngles = eulerAngles;

					var newCount = (int)(tower.Count * moveInterpolator.Percent);
					if (prevCount != newCount) EventOnTowerCountChanged?.Invoke(newCount);

					// Once the rise ends, ROTATION takes over and keeps spinning from the current
					// angle.
					if (moveInterpolator.IsInterpolated)
					{
						state = TowerAnimationState.ROTATION;
						EventOnTowerBuildAnimationEnded?.Invoke();
					}
					break;
				}
			case TowerAnimationState.ROTATION:
				{
					towerTransform.Rotate(0, rotationSpeed * Time.deltaTime, 0);
					break;
				}
		}
	}
}
