/*
 * Recolours a button's image and text. Setting InOn to true applies the on colours, and false
 * restores the colours they had when InOn was first set.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleButton : MonoBehaviour
{
    [Header("Settings")]
    [SerializeField] private Color isOnImageColor = new Color32(255, 255, 255, 215);
    [SerializeField] private Color isOnTextColor = new Color32(0, 0, 0, 175);

    [Header("References")]
    [SerializeField] private Graphic image;
    [SerializeField] private Graphic text;
    private Color imageStartColor;
    private Color textStartColor;
    private bool isInitialized;

    public bool InOn
    {
        set
        {
            // The starting colours are captured on the first set, before anything overwrites them,
            // even when that first value is true.
            if (!isInitialized) Initialize();

            if (value)
            {
                image.color = isOnImageColor;
                text.color = isOnTextColor;
            }
            else
            {
                image.color = imageStartColor;
                text.color = textStartColor;
            }
        }
    }
    protected void Initialize()
    {
        imageStartColor = image.color;
        textStartColor = text.color;
        isInitialized = true;
    }
}
