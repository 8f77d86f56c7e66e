/*
 * Met once the current level reaches the threshold; Stats shows progress, e.g. level 3 with
 * threshold 10 gives "3/10".
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Achievement", menuName = "StoreItems/AchieveStoreItem/LevelAchievement")]
public class LevelAchievement : Achievement
{
    public override bool IsAchieved => Singleton<Game>.Instance.CurrentLevel >= treshold;
    public override string Info => string.Format("COMPLETE {0} LEVELS", treshold);
    public override string Stats => string.Format("{0}/{1}", Singleton<Game>.Instance.CurrentLevel, treshold);
}
