/*
 * Checks reachability at most once per frame and raises EventOnInternetEnabled when the network
 * goes from unreachable to reachable.
 */
using System;
using UnityEngine;

public class InternetManager : Singleton<InternetManager>
{
	public event Action EventOnInternetEnabled;

	public bool IsAvailable
	{
		get
		{
			// Keyed on Time.frameCount, so every read within a frame shares one query; the
			// starting value of -1 forces a query on the first read.
			if (checkFrame != Time.frameCount)
			{
				checkFrame = Time.frameCount;
				isAvailable = Application.internetReachability != NetworkReachability.NotReachable;
			}

			return isAvailable;
		}
	}

	private int checkFrame = -1;
	private bool lastFrameIsAvailable = false;
	private bool isAvailable;

	void Update()
	{
		// lastFrameIsAvailable starts false, so if the network is reachable at the first Update
		// the event fires then.
		if (lastFrameIsAvailable == false && IsAvailable == true && EventOnInternetEnabled != null)
		{
			EventOnInternetEnabled();
			Debug.Log("interned has been enabled");
		}

		lastFrameIsAvailable = IsAvailable;
	}
}
