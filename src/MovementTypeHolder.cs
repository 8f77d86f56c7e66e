/*
 * A serializable group of movement assets sharing one price, which MovementsManager filters
 * against a points budget.
 */
using UnityEngine;

[System.Serializable]
public class MovementTypeHolder
{
    [SerializeField]
    private Movement[] movements;

    [SerializeField]
    private int price;

    public Movement[] Movements
    {
        get
        {
            return movements;
        }
    }

    public int Price
    {
        get
        {
            return price;
        }
    }
}
