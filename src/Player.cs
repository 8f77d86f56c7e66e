/*
 * Holds a player's start pose and restores it. Start records the Carrier's position and rotation
 * unless CurrentPose was assigned first. Restarting or continuing the game moves the Carrier, not
 * this transform, back to that pose and then raises EventOnPlayerReseted.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Carrier))]
[RequireComponent(typeof(PlayerShooting))]
public class Player : MonoBehaviour
{
	[SerializeField]
	private PlayerShooting playerShooting;

	[SerializeField]
	private Carrier carrier;

	private bool wasStartPoseSaved;

	private Pose startPose;

	public Carrier Carrier
	{
		get
		{
			return carrier;
		}
	}

	public Pose StartPose
	{
		get
		{
			return startPose;
		}
		set
		{
			startPose = value;
		}
	}

	public Pose CurrentPose
	{
		get
		{
			return new Pose(transform.position, transform.rotation);
		}
		set
		{
			transform.SetPositionAndRotation(value.position, value.rotation);
			// Assigning the pose before Start makes Start skip capturing the carrier, which leaves
			// StartPose as it was assigned.
			wasStartPoseSaved = true;
		}
	}

	public PlayerShooting PlayerShooting
	{
		get
		{
			return playerShooting;
		}
	}

	public event Action EventOnPlayerReseted;

	protected void Awake()
	{
		Singleton<InputManager>.Instance.EventOnRestartGame += OnReset;
		Singleton<InputManager>.Instance.EventOnContinueGame += OnReset;
	}

	private void Start()
	{
		if (!wasStartPoseSaved)
		{
			startPose.position = carrier.transform.position;
			startPose.rotation = carrier.transform.rotation;
		}
	}

	private void OnReset()
	{
		carrier.transform.position = startPose.position;
		carrier.transform.rotation = startPose.rotation;
		if (EventOnPlayerReseted != null)
		{
			EventOnPlayerReseted();
		}
	}
}
