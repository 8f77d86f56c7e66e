/*
 * Met once enough whole days have passed since the first run; TimeSpan.Days truncates, so 2 days
 * 23 hours counts as 2.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "Achievement", menuName = "StoreItems/AchieveStoreItem/TimeAchievement")]
public class TimeAchievement : Achievement
{
    public override bool IsAchieved => (DateTime.Now - Singleton<PlayerStats>.Instance.FirstRunDate).Days >= treshold;
    public override string Info => string.Format("PLAY THE GAME FOR {0} DAYS", treshold);
    public override string Stats => string.Format("{0}/{1}", (DateTime.Now - Singleton<PlayerStats>.Instance
        .FirstRunDate).Days, treshold);
}
