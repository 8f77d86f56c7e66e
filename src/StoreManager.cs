/*
 * Runs the store screen. It fills the slots from the item list, keeps the chosen item index in
 * PlayerPrefs and announces changes through EventOnActiveItemChanged. Clicking an unlocked slot
 * selects it; a locked one is remembered and passed to the item's own locked-click handling.
 * BuyBtn charges selectedPrice from the last ShowBuyPopUp and activates selectedItem from the last
 * locked click. Each return to the menu auto-unlocks items whose conditions now hold and raises an
 * alert that opening the store clears.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class StoreManager : View<StoreManager>
{
    public event Action<StoreItem> EventOnActiveItemChanged;
    [Header("Achievement pop up")]
    [SerializeField] private GameObject achievementPopUp;
    [SerializeField] private Text txtAchievementInfo;
    [SerializeField] private Text txtAchievementStats;
    [Header("Buy pop up")]
    [SerializeField] private GameObject priceInfoView;
    [SerializeField] private GameObject priceInfoViewButton;
    [SerializeField] private Text txtPrice;
    [Header("References")]
    [SerializeField] private StoreSlot[] slots;
    [SerializeField] private StoreItem[] items;
    [SerializeField] private Transform activeSlotIndicator;
    [SerializeField] private GameObject itemUnlockedAlert;
    [SerializeField] private Transform backgroundPopUpHolder;
    private GameObject activePopUp;
    private int selectedPrice;
    private int selectedItem = -1;
    public const string ACTIVE_ITEM = "activeItem";

    public int ActiveItemIndex
    {
        // Defaults to 0 when nothing is saved, so the first item starts active.
        get { return PlayerPrefs.GetInt(ACTIVE_ITEM, 0); }
        private set
        {
            // Saving, moving the indicator and raising the event happen together here, while the
            // placement in Initialize skips the event.
            PlayerPrefs.SetInt(ACTIVE_ITEM, value);
            SetActiveSlot(value);
            EventOnActiveItemChanged?.Invoke(items[value]);
        }
    }
    public StoreItem ActiveItem
    {
        get { return items[ActiveItemIndex]; }
    }


    protected override void Awake()
    {
        base.Awake();
        // The unlock check reruns every time the menu is entered, not only at startup.
        Singleton<InputManager>.Instance.EventOnMenu += OnGoToMenu;
    }

    protected override void Initialize()
    {
        // Bounded by the shorter array, so surplus slots receive no item.
        for (int i = 0; i < slots.Length && i < items.Length; i++)
        {
            slots[i].Item = items[i];
        }
        SetActiveSlot(ActiveItemIndex);
        OnGoToMenu();
    }

    private void SetActiveSlot(int index)
    {
        // SetParent keeps the world position, so the local position is reset to centre the
        // indicator; as the first sibling it draws behind the slot's other children.
        activeSlotIndicator.SetParent(slots[index].transform);
        activeSlotIndicator.transform.localPosition = Vector3.zero;
        activeSlotIndicator.SetAsFirstSibling();
    }
    public void OnSlotClick(int index)
    {
        // Clicking the slot that is already active does nothing.
        if (index != ActiveItemIndex)
        {
            StoreItem storeItem = items[index];
            if (storeItem.IsUnlocked)
            {
                ActiveItemIndex = index;
            }
            else
            {
                // Remembered for BuyBtn, which reads it after the pop-up.
                selectedItem = index;
                storeItem.HandleLockedClick(this);
            }
        }
    }

    public void ShowAchiveablePopUp(string info, string stats)
    {
        Singleton<BackgroundController>.Instance.SetParent(backgroundPopUpHolder);
        achievementPopUp.SetActive(true);
        txtAchievementInfo.text = info;
        txtAchievementStats.text = stats;
        activePopUp = achievementPopUp;
        Singleton<BackgroundController>.Instance.SetParent(backgroundPopUpHolder);
    }

    public void ShowBuyPopUp(int price)
    {
        priceInfoView.SetActive(true);
        // The buy button shows only when the player can afford the item: with 40 rubies and a
        // price of 50 it stays hidden, and at 50 it appears.
        priceInfoViewButton.SetActive(Singleton<RubyCounter>.Instance.Count >= price);
        selectedPrice = price;
        txtPrice.text = price.ToString();
        activePopUp = priceInfoView;
    }

    public void BuyBtn()
    {
        StoreItem storeItem = items[selectedItem];
        Singleton<RubyCounter>.Instance.Count -= selectedPrice;
        // The change event fires here, before the item is marked unlocked on the next line.
        ActiveItemIndex = selectedItem;
        storeItem.IsUnlocked = true;
        DisableViews();
    }

    private void DisableViews()
    {
        priceInfoView.SetActive(false);
        achievementPopUp.SetActive(false);
        activePopUp = null;
    }

    protected override void OnOpened()
    {
        base.OnOpened();
        if (itemUnlockedAlert.activeSelf)
        {
            itemUnlockedAlert.SetActive(false);
        }
    }

    private void OnGoToMenu()
    {
        for (int i = 0; i < slots.Length; i++)
        {
            StoreItem item = items[i];
            // Items not yet unlocked whose conditions now hold are unlocked without purchase, and
            // their slot is shown as available.
            if (item.IsUnlocked == false && item.CanBeUnlocked)
            {
                if (!itemUnlockedAlert.activeSelf)
                {
                    itemUnlockedAlert.SetActive(true);
                }
                slots[i].Avaliable = true;
                item.IsUnlocked = true;
            }
        }
    }

    /// <summary>
    /// Back first closes an open pop up and restores the background; only with none
    /// open does the store itself close.
    /// </summary>
    public override void OnEscape()
    {
        if (activePopUp)
        {
            activePopUp.SetActive(false);
            activePopUp = null;
            Singleton<BackgroundController>.Instance.ResetParent();
        }
        else
        {
            base.OnEscape();
        }
    }
}
