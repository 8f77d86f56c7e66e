/*
 * Fades a full-screen image between two colors in response to game events. It fades in when the
 * last bullet is destroyed or a level is completed, and fades out when the game continues,
 * restarts or resumes. Update advances the fade each frame and, when it finishes, raises
 * EventOnFadedIn, or deactivates the object and raises EventOnFadedOut after a fade-out.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BackgroundController : Singleton<BackgroundController>
{
    [SerializeField]
    private float time = 0.5f;

    [Header("References")]
    [SerializeField]
    private Image image;

    [Header("Settings")]
    [SerializeField]
    private Color startColor;

    [SerializeField]
    private Color endColor;

    private bool isFadeOutInterpolation;
    private ColorInterpolator colorInterpolator = new ColorInterpolator(Color.Lerp);
    private Transform startParent;
    private int startSibling;

    public Action EventOnFadedOut;
    public Action EventOnFadedIn;

    protected override void Awake()
    {
        base.Awake();

        Singleton<BulletsManager>.Instance.EventOnLastBulletDestroyed += FadeIn;
        Singleton<Level>.Instance.EventOnLevelCompleted += FadeIn;
        Singleton<InputManager>.Instance.EventOnContinueGame += FadeOut;
        Singleton<InputManager>.Instance.EventOnRestartGame += FadeOut;
        Singleton<FinalMenuController>.Instance.EventOnResumeGame += FadeOut;
        gameObject.SetActive(false);
    }

    private void Start()
    {
        // Awake deactivates the object, so Start runs only when it first becomes active, and the
        // parent and sibling index recorded then are what ResetParent restores.
        startParent = transform.parent;
        startSibling = transform.GetSiblingIndex();
    }

    private void Update()
    {
        if (!colorInterpolator.IsInterpolated)
        {
            // Passes the share of the fade duration spent this frame, e.g. 0.02 s / 0.5 s = 0.04.
            image.color = colorInterpolator.Interpolate(Time.deltaTime / time);
            if (colorInterpolator.IsInterpolated)
            {
                if (isFadeOutInterpolation)
                {
                    gameObject.SetActive(false);
                    EventOnFadedOut?.Invoke();
                }
                else
                {
                    EventOnFadedIn?.Invoke();
                }
            }
        }
    }

    public void FadeIn()
    {
        isFadeOutInterpolation = false;
        gameObject.SetActive(true);
        colorInterpolator.FadeIn(startColor, endColor);
    }

    public void FadeOut()
    {
        isFadeOutInterpolation = true;
        colorInterpolator.FadeOut(startColor, endColor);
    }

    public void SetParent(Transform newParent)
    {
        transform.SetParent(newParent);
    }

    public void ResetParent()
    {
        transform.SetParent(startParent);
        transform.SetSiblingIndex(startSibling);
    }
}
