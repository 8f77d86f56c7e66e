/*
 * Store item unlocked through an achievement: it becomes unlockable once the achievement is met,
 * and a locked click shows the achievement's goal and progress.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AchieveStoreItem", menuName = "StoreItems/AchieveStoreItem")]
public class AchieveStoreItem : StoreItem
{
    [SerializeField]
    private Achievement achievement;

    public override bool CanBeUnlocked => achievement.IsAchieved || isUnlocked;

    public override void HandleLockedClick(StoreManager store)
    {
        store.ShowAchiveablePopUp(achievement.Info, achievement.Stats);
    }
}
