/*
 * Offer to continue a failed round, either for 50 rubies or by watching a rewarded video;
 * declining raises EventOnNotContinueGame. Each time the view is shown, each button is enabled
 * only if its option is available at that moment.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SecondChanceView : MonoBehaviour
{
    public const int secondChanceRubyPrice = 50;

    [Header("Buttons")]
    [SerializeField]
    private Button rubyButton;
    [SerializeField]
    private Button videoButton;

    public event Action EventOnContinueGameForRubies;
    public event Action EventOnNotContinueGame;

    public bool IsReady { get { return Singleton<RubyCounter>.Instance.Count >= secondChanceRubyPrice || Singleton<RewardedVideoShower>.Instance.HasVideo; } }

    private void OnEnable()
    {
        rubyButton.interactable = Singleton<RubyCounter>.Instance.Count >= secondChanceRubyPrice;
        videoButton.interactable = Singleton<RewardedVideoShower>.Instance.HasVideo;
    }

    public void ButtonListenerVideo()
    {
        Singleton<RewardedVideoShower>.Instance.Show(RewardType.SecondChance);
    }

    public void ButtonListenerRuby()
    {
        // The ruby button is interactable only if the balance covered the price when the view was
        // shown.
        Singleton<RubyCounter>.Instance.Count -= secondChanceRubyPrice;
        EventOnContinueGameForRubies?.Invoke();
    }

    public void NoButtonListener()
    {
        EventOnNotContinueGame?.Invoke();
    }
}
