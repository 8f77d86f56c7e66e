/*
 * Parents a set of transforms to the current player when an island transition ends, and detaches
 * them on player reset, putting them back at the poses recorded at the first transition. A change
 * of store item moves the reset subscription to the new player and reparents any attached
 * followers to it.
 */
using UnityEngine;

public class PlayerFollowers : MonoBehaviour
{
	[SerializeField]
	private Transform[] followers;

	private bool isFollowingPlayer;

	private Pose[] followerPoses;

	private Player player;

	private Player Player
	{
		get
		{
			return player;
		}
		set
		{
			// Unsubscribing the old player means only the current player's reset moves the
			// followers.
			if (player != null)
			{
				player.EventOnPlayerReseted -= OnReset;
			}
			value.EventOnPlayerReseted += OnReset;
			player = value;
		}
	}

	private void Start()
	{
		Singleton<Level>.Instance.EventOnEndIslandTransition += OnIslandTransitionEnded;
		Singleton<StoreManager>.Instance.EventOnActiveItemChanged += OnPlayerChanged;
		Player = Singleton<Game>.Instance.Player;
	}

	public void OnReset()
	{
		isFollowingPlayer = false;
		for (int i = 0; i < followers.Length; i++)
		{
			Transform follower = followers[i];
			follower.SetParent(null);
			follower.position = followerPoses[i].position;
			follower.rotation = followerPoses[i].rotation;
		}
	}

	public void OnIslandTransitionEnded()
	{
		// Repeated transition ends while already attached do nothing.
		if (isFollowingPlayer)
		{
			return;
		}
		isFollowingPlayer = true;
		// Poses are captured only once, so every reset returns the followers to where they stood
		// before the first transition.
		bool isFirstTransition = followerPoses == null;
		if (isFirstTransition)
		{
			followerPoses = new Pose[followers.Length];
		}
		for (int i = 0; i < followers.Length; i++)
		{
			Transform follower = followers[i];
			if (isFirstTransition)
			{
				followerPoses[i].position = follower.position;
				followerPoses[i].rotation = follower.rotation;
			}
			follower.SetParent(Player.transform);
		}
	}

	private void OnPlayerChanged(StoreItem item)
	{
		Player = item.Player;
		// Followers not following stay where they are, until the next transition parents them.
		for (int i = 0; isFollowingPlayer && i < followers.Length; i++)
		{
			followers[i].SetParent(Player.transform, false);
		}
	}
}
