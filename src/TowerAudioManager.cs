/*
 * Plays rising impact sounds. Each bullet hit plays the clip at the current index and then moves
 * the index forward by the hit's power, capped at the last clip. After resetIndexDelay seconds
 * without a hit, the sequence restarts at the first clip.
 */
using UnityEngine;

public class TowerAudioManager : MonoBehaviour
{
	[Header("Settings")]
	[SerializeField] float resetIndexDelay = 0.5f;

	[Header("Audio clips")]
	[SerializeField] AudioClip[] impactClips;
	int nextClipIndex;
	float lastShotTime;

	void Awake()
	{
		Singleton<BulletsManager>.Instance.EventOnBulletHitTower += (p) => 
		{
			OnShot(impactClips[nextClipIndex], p);
		};
	}

	void OnShot(AudioClip clip, int power)
	{
		Singleton<AudioManager>.Instance.Play(clip);

		//Adding count of bullets that reached tower
		nextClipIndex += power;
		if (nextClipIndex >= impactClips.Length)
		{
			// Example: 5 clips, index 3 and power 4 give 7, which is capped to 4.
			nextClipIndex = impactClips.Length - 1;
		}

		lastShotTime = Time.time;
	}

	void Update()
	{
		if (nextClipIndex > 0 && lastShotTime + resetIndexDelay < Time.time)
		{
			nextClipIndex = 0;
		}
	}
}
