/*
 * A pooled island that holds a tower and a reward. The Tower and Reward setters move event
 * subscriptions to the new object. Activate places the tower and obstacles at the island's top.
 * When the tower is destroyed during play, the obstacles are disabled, and after the tower's
 * move-down animation the reward is dropped onto the island. Deactivate, OnReset and ResetReward
 * read reward without a null check, so Reward must be set before they run.
 */
using System;
using UnityEngine;

public class Island : PoolableMonoBehaviour
{
	public event Action<int> EventOnIslandCleared;

	/// <summary>
	/// Records that OnTowerDestroyed already disabled the obstacles, so Deactivate does not disable
	/// them again.
	/// </summary>
	private bool isObstanclesDeactivated;

	private Tower tower;
	public Tower Tower
	{
		get { return tower; }
		// Unsubscribes the old tower from both events but subscribes the new one only to
		// destruction; OnTowerDestroyed adds the move-down handler later.
		set
		{
			if (tower != null)
			{
				tower.Animator.EventOnTowerMoveDownAnimationEnded -= OnTowerMoveDownAnimationEnded;
				tower.EventOnTowerDestroyed -= OnTowerDestroyed;
			}
			if (value != null)
			{
				value.EventOnTowerDestroyed += OnTowerDestroyed;
			}
			tower = value;
		}
	}

	private GameReward.Reward reward;
	public GameReward.Reward Reward
	{
		get => reward;
		set
		{
			if (reward != null)
			{
				reward.EventOnOpened -= OnRewardOpened;
			}
			if (value != null)
			{
				value.EventOnOpened += OnRewardOpened;
			}
			reward = value;
		}
	}

	private void OnRewardOpened()
	{
		if (EventOnIslandCleared != null)
		{
			// Reports the reward's Amount when the reward is opened.
			EventOnIslandCleared(reward.Amount);
		}
	}

	private void OnTowerMoveDownAnimationEnded()
	{
		ResetReward();
		// Detaches itself after one run, so each destruction resets the reward once.
		tower.Animator.EventOnTowerMoveDownAnimationEnded -= OnTowerMoveDownAnimationEnded;
	}

	private void OnTowerDestroyed()
	{
		// Outside GAMEPLAY the obstacles stay enabled, and Deactivate disables them later.
		if (InputManager.Instance.CurrentState == GameState.GAMEPLAY)
		{
			isObstanclesDeactivated = true;
			Obstacles.Instance.Disable();
		}
		tower.Animator.EventOnTowerMoveDownAnimationEnded += OnTowerMoveDownAnimationEnded;
	}

	public void Activate(Tower tower, bool build)
	{
		isObstanclesDeactivated = false;
		Tower = tower;
		// The surface position is the top of the island and is shared by the particles, the tower
		// and the obstacles.
		var position = transform.GetSurfacePosition();
		var towerCount = TowerManager.Instance.GetRandomTowerCount();
		TowerAppearenceParticlesManager.Instance.Play(position);
		// build chooses between Build and Rebuild. Either receives a random tower count and the
		// current Reward.
		if (build)
		{
			tower.Build(position, towerCount, Reward);
		}
		else
		{
			tower.Rebuild(position, towerCount, Reward);
		}
    
    Obstacles.Instance.Enable(position);
	}

	public void Deactivate()
	{
		if (isObstanclesDeactivated == false)
		{
			Obstacles.Instance.Disable();
		}

		if (tower != null)
		{
			tower.Disable();
			Tower = null;
		}

		// Moves the reward back to the island's top only while it still has a parent.
		if (reward.transform.parent != null)
		{
			ResetReward();
		}
	}

	public void OnReset()
	{
		reward.OnGet();
	}

	public void OnNextLevel()
	{
		// Returns the reward to its pool, and the setter with null removes the OnRewardOpened
		// subscription.
		reward.Pool();
		Reward = null;
	}

	public void ResetReward()
	{
		reward.transform.SetParent(null);
		// Unparents the reward so it stays on the island's surface position.
		reward.transform.position = transform.GetSurfacePosition();
	}
}
