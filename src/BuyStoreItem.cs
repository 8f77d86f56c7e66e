/*
 * Store item bought for a price: a locked click opens the buy pop-up with that price.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "BuyStoreItem", menuName = "StoreItems/BuyStoreItem")]
public class BuyStoreItem : StoreItem
{
    [SerializeField]
    private int price;
    public override bool CanBeUnlocked => IsUnlocked || isUnlocked;

    public override void HandleLockedClick(StoreManager store)
    {
        store.ShowBuyPopUp(price);
    }
}
