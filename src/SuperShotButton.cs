/*
 * On-screen super-shot button with two modes. In SUPERSHOT, the default, pressing it raises
 * EventOnSupershot; in VIDEO it is tinted, shows a video icon and plays an extra-supershot
 * rewarded video when pressed. It enters VIDEO when the game starts with a video available, or
 * when a video loads while the player has no super shot. It switches to SUPERSHOT when the tracked
 * shooting component reports index 0 reached. It hides when a skipped video leaves none, or when
 * the super shot ends outside gameplay or with no video.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SuperShotButton : Singleton<SuperShotButton>
{
    [Header("Refereces")]
    [SerializeField]
    private Image[] imagesToTint;

    [SerializeField]
    private GameObject videoIcon;

    [Header("Settings")]
    [SerializeField]
    private Color inactiveTint;

    private Color[] imagesStartColors;
    private State state;
    private PlayerShooting player;
    private bool playerHasSuperShot;

    public event Action EventOnSupershot;

    protected override void Awake()
    {
        base.Awake();
        Singleton<InputManager>.Instance.EventOnStartGame += OnStartGame;
        Singleton<InputManager>.Instance.EventOnSuperShot += OnSuperShot;

        Singleton<RewardedVideoShower>.Instance.EventOnVideoLoaded += OnRewardedVideoLoaded;
        Singleton<RewardedVideoShower>.Instance.EventOnExtraSupershotVideoSkipped += OnVideoSkipped;

        // Rebinds to the shooting component of the newly active store item's player.
        Singleton<StoreManager>.Instance.EventOnActiveItemChanged += (StoreItem i) => Player = i.Player.PlayerShooting;
        Player = Singleton<Game>.Instance.Player.PlayerShooting;
    }

    private void Start()
    {
        // Caches the original colors so SetTint can scale them; a white tint restores them.
        imagesStartColors = new Color[imagesToTint.Length];
        for (int i = 0; i < imagesStartColors.Length; i++)
        {
            imagesStartColors[i] = imagesToTint[i].color;
        }
        gameObject.SetActive(false);
    }

    private void OnStartGame()
    {
        if (Singleton<RewardedVideoShower>.Instance.HasVideo)
        {
            CheckAndEnableVideoButton();
        }
    }

    private void OnSuperShot()
    {
        switch (state)
        {
            case State.SUPERSHOT:
                EventOnSupershot?.Invoke();
                break;
            case State.VIDEO:
                Singleton<RewardedVideoShower>.Instance.Show(RewardType.ExtraSupershot);
                break;
        }
    }

    private void OnVideoSkipped()
    {
        if (!Singleton<RewardedVideoShower>.Instance.HasVideo)
        {
            gameObject.SetActive(false);
        }
    }

    private void OnRewardedVideoLoaded()
    {
        if (!playerHasSuperShot)
        {
            CheckAndEnableVideoButton();
        }
    }

    private void OnPlayerHasReachedSuperShot(int index)
    {
        // Other indices are ignored.
        if (index == 0)
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }

            playerHasSuperShot = true;

            if (state == State.VIDEO)
            {
                state = State.SUPERSHOT;
                videoIcon.SetActive(false);
                SetTint(Color.white);
            }
        }
    }

    private void OnPlayerSuperShotDisabled()
    {
        playerHasSuperShot = false;

        if(Singleton<InputManager>.Instance.CurrentState == GameState.GAMEPLAY 
            && Singleton<RewardedVideoShower>.Instance.HasVideo)
        {
            EnableVideoButton();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    private void SetTint(Color tint)
    {
        for (int i = 0; i < imagesToTint.Length; i++)
        {
            // Multiplies component by component, e.g. a start color of (1, 0.5, 0.5, 1) with a
            // tint of (0.5, 0.5, 0.5, 1) gives (0.5, 0.25, 0.25, 1).
            imagesToTint[i].color = imagesStartColors[i] * tint;
        }
    }

    private void CheckAndEnableVideoButton()
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        // Leaves an existing VIDEO state untouched; because the state starts as SUPERSHOT, the
        // first call applies the video look.
        if (state != State.VIDEO)
        {
            EnableVideoButton();
        }
    }

    private void EnableVideoButton()
    {
        state = State.VIDEO;
        SetTint(inactiveTint);
        videoIcon.SetActive(true);
    }

    /// <summary>
    /// Moves both subscriptions from the previous shooting component to the new one, so events from
    /// a replaced player no longer reach this button.
    /// </summary>
    private PlayerShooting Player { set
        {
            if(player != null)
            {
                player.EventOnSuperShotHasReached -= OnPlayerHasReachedSuperShot;
                player.EventOnSuperShotDisabled -= OnPlayerSuperShotDisabled;
            }
            value.EventOnSuperShotHasReached += OnPlayerHasReachedSuperShot;
            value.EventOnSuperShotDisabled += OnPlayerSuperShotDisabled;
            player = value;
        } }

    private enum State
    {
        SUPERSHOT, VIDEO
    }
}
