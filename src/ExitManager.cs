/*
 * Quits on a second Escape press within the interval; the first press shows this object, which
 * hides again once the interval has passed.
 */
using UnityEngine;

public class ExitManager : MonoBehaviour
{
    [Header("Settings")]
    [SerializeField]
    private float interval = 2;

    private float lastExitTime;

    private void Awake()
    {
        Singleton<InputManager>.Instance.EventOnEscapeButton += OnEscapeButton;
        gameObject.SetActive(false);
    }

    private void OnEscapeButton()
    {
        if (!gameObject.activeInHierarchy)
        {
            gameObject.SetActive(true);
        }

        // E.g. with interval 2, presses at 10 s and 11.5 s are 1.5 s apart, so the app quits.
        if (Time.time - lastExitTime < interval)
        {
            Application.Quit();
        }

        lastExitTime = Time.time;
    }

    private void Update()
    {
        if (gameObject.activeInHierarchy && Time.time - lastExitTime > interval)
        {
            gameObject.SetActive(false);
        }
    }
}
