/*
 * Desktop input: a left mouse press and release start and end shooting. Releasing R, C, S, M or O
 * raises restart, continue, super shot, menu or settings. Escape comes from the base class.
 */
using System;
using UnityEngine;

public class KeyboardInput : IInput
{
	public override event Action EventOnPlayerEndShooting;
	public override event Action EventOnPlayerStartShooting;
	public override event Action EventOnMenu;
	public override event Action EventOnRestartGame;
	public override event Action EventOnContinueGame;
	public override event Action EventOnSuperShot;
	public override event Action EventOnOpenSettings;

	protected override void Update()
	{
		// Without this call Escape would not be raised.
		base.Update();
		if (Input.GetMouseButtonDown(0))
		{
			if (EventOnPlayerStartShooting != null)
			{
				EventOnPlayerStartShooting();
			}
		}

		// If a press and release fall in the same frame, start is raised before end.
		if (Input.GetMouseButtonUp(0))
		{
			if (EventOnPlayerEndShooting != null)
			{
				EventOnPlayerEndShooting();
			}
		}

		// Keys act on release, so holding a key raises its event once.
		if (Input.GetKeyUp(KeyCode.R))
		{
			if (EventOnRestartGame != null)
			{
				EventOnRestartGame();
			}
		}

		if (Input.GetKeyUp(KeyCode.C))
		{
			if (EventOnContinueGame != null)
			{
				EventOnContinueGame();
			}
		}

		if (Input.GetKeyUp(KeyCode.S))
		{
			if (EventOnSuperShot != null)
			{
				EventOnSuperShot();
			}
		}

		if (Input.GetKeyUp(KeyCode.M))
		{
			if (EventOnMenu != null)
			{
				EventOnMenu();
			}
		}

		if (Input.GetKeyUp(KeyCode.O))
		{
			if(EventOnOpenSettings != null)
			{
				EventOnOpenSettings();
			}
		}
	}
}
