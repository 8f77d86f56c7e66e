/*
 * Base asset for a store entry with a pooled player and an image. IsUnlocked holds when the
 * serialized flag is set or when the PlayerPrefs key named after the asset is 1; setting it writes
 * only that key.
 */
using UnityEngine;

public abstract class StoreItem : ScriptableObject
{
    [SerializeField]
    private int playerIndex;
    [SerializeField]
    private Sprite image;
    [SerializeField]
    protected bool isUnlocked;

    public abstract bool CanBeUnlocked { get; }
    public Player Player { get => Singleton<PlayerPool>.Instance.Get(playerIndex); }
    public Sprite Image { get => image; }
    public virtual bool IsUnlocked { get => isUnlocked || PlayerPrefs.GetInt(this.name, 0) == 1;
        set => PlayerPrefs.SetInt(this.name, value ? 1 : 0); }

    public abstract void HandleLockedClick(StoreManager store);
}
