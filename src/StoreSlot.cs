/*
 * A store grid cell. Assigning an item sets its sprite and availability. Availability reorders the
 * background child: it moves first, behind the other children, when the item is available, and
 * last, covering them, when it is locked.
 */
using UnityEngine;
using UnityEngine.UI;
public class StoreSlot : MonoBehaviour
{
    [Header("Reference")]
    [SerializeField] private Image image;
    [SerializeField] private Transform backgorund;

    public StoreItem Item
    {
        set
        {
            image.sprite = value.Image;
            Avaliable = value.IsUnlocked;
        }
    }

    private bool avaliable;
    public bool Avaliable
    {
        get { return avaliable; }
        set
        {
            avaliable = value;
            if (avaliable)
            {
                backgorund.SetAsFirstSibling();
            }
            else
            {
                backgorund.SetAsLastSibling();
            }
        }
    }

}
