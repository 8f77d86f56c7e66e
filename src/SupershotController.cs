/*
 * Shows a row of icons for charged supershots and follows whichever player is current. Awake binds
 * to the game's player and rebinds when the store's active item changes. Start builds one icon per
 * supershot colour, sized from the player at that moment, then hides the panel until the first
 * charge. lastIcon tracks how many icons may be lit, so disabling hides only those below it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SupershotController : MonoBehaviour
{
    [Header("References")]
    [SerializeField] private LayoutGroup ballIconsLayout;
    [SerializeField] private Image ballsIconPrefab;
    private Image[] icons;

    private PlayerShooting player;

    private PlayerShooting Player
    {
        set
        {
            // Unsubscribing the old player first stops a replaced player from still driving these
            // icons; on the first assignment there is no old player.
            if (player != null)
            {
                player.EventOnSuperShotHasReached -= OnSuperShotHasReached;
                player.EventOnSuperShotDisabled -= OnSuperShotDisabled;
                player.EventOnSuperShot -= OnSuperShot;
            }
            value.EventOnSuperShotHasReached += OnSuperShotHasReached;
            value.EventOnSuperShotDisabled += OnSuperShotDisabled;
            value.EventOnSuperShot += OnSuperShot;
            player = value;
        }
    }
    private int lastIcon = -1;

    private void Awake()
    {
        Player = Singleton<Game>.Instance.Player.PlayerShooting;
        Singleton<StoreManager>.Instance.EventOnActiveItemChanged += (i) =>
        {
            Player = i.Player.PlayerShooting;
        };
    }

    private void Start()
    {
        //ball icons
        PlayerShooting playerShooting = Singleton<Game>.Instance.Player.PlayerShooting;
        icons = new Image[playerShooting.SupershotColors.Length];
        for (int i = 0; i < icons.Length; i++)
        {
            icons[i] = Instantiate(ballsIconPrefab);
            icons[i].transform.SetParent(ballIconsLayout.transform, false);
            icons[i].transform.GetChild(0).GetComponentInChildren<Image>().color = playerShooting.SupershotColors[i];
        }
        gameObject.SetActive(false);
    }

    private void OnSuperShotDisabled()
    {
        for (int i = 0; i < lastIcon; i++)
            if (icons[i].gameObject.activeSelf) icons[i].gameObject.SetActive(false);
        gameObject.SetActive(false);
    }
    private void OnSuperShotHasReached(int index)
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        icons[index].gameObject.SetActive(true);
        // Example: charges at 0, 1 and 2 leave lastIcon at 3; a supershot at 2 hides icon 2 and
        // sets it to 2, so disabling then hides icons 0 and 1.
        lastIcon = index + 1;
    }
    private void OnSuperShot(int index)
    {
        lastIcon = index;
        icons[index].gameObject.SetActive(false);
    }

}
