/*
 * Main menu panel: hidden when the game starts and shown again on the menu input.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuController : Singleton<MenuController>
{
    [SerializeField]
    private Button disableAdsButton;

    protected override void Awake()
    {
        base.Awake();
        Singleton<InputManager>.Instance.EventOnStartGame += OnStartGame;
        Singleton<InputManager>.Instance.EventOnMenu += OnMenu;
    }

    private void OnStartGame()
    {
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }

    private void OnMenu()
    {
        gameObject.SetActive(true);
    }

    private void OnEnable()
    {
    }
}
