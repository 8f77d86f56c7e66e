/*
 * Base for singleton screens that open by being enabled and close through escape. Opening fades
 * the background in, makes this view the escape handler and raises EventOnViewOpened. OnEscape
 * runs the close hook, fades out, deactivates, releases escape and raises EventOnViewClosed.
 */
using System;
using UnityEngine;

public abstract class View<T> : Singleton<T>, IEscapeButtonHandler where T : View<T>
{
    public event Action EventOnViewOpened;
    public event Action EventOnViewClosed;

    private bool isInitialized;

    private void Start()
    {
        Initialize();
        gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        // Unity runs the first OnEnable before Start, so that call counts as load-time activation
        // rather than an opening; Start then initializes and hides the view.
        if (!isInitialized)
        {
            isInitialized = true;
            return;
        }

        OnOpened();
        Singleton<BackgroundController>.Instance.FadeIn();
        Singleton<InputManager>.Instance.EscapeHandler = this;
        EventOnViewOpened?.Invoke();
    }

    public virtual void OnEscape()
    {
        OnClosed();
        Singleton<BackgroundController>.Instance.FadeOut();
        gameObject.SetActive(false);
        Singleton<InputManager>.Instance.EscapeHandler = null;
        EventOnViewClosed?.Invoke();
    }

    protected virtual void OnOpened() { }
    protected virtual void OnClosed() { }
    protected abstract void Initialize();
}
