/*
 * Base class for input sources. Its Update raises the shared Escape event when the key is
 * released. Subclasses declare the other events and raise them from their own input, and they must
 * call base.Update so Escape still works.
 */
using System;
using UnityEngine;

public abstract class IInput : MonoBehaviour
{
	/// <summary>
	/// The only event that is not abstract, because every source handles Escape the same way.
	/// </summary>
	public event Action EventOnEscapeButton;
	public abstract event Action EventOnPlayerEndShooting;
	public abstract event Action EventOnPlayerStartShooting;
	public abstract event Action EventOnMenu;
	public abstract event Action EventOnRestartGame;
	public abstract event Action EventOnContinueGame;
	public abstract event Action EventOnSuperShot;
	public abstract event Action EventOnOpenSettings;

	protected virtual void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			if (EventOnEscapeButton != null)
			{
				EventOnEscapeButton();
			}
		}
	}
}
