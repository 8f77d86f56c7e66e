/*
 * Picks a pooled movement from a group whose price fits a points budget. Start caches the lowest
 * group price.
 */
using UnityEngine;

public class MovementsManager : Singleton<MovementsManager>
{
    [SerializeField]
    private MovementTypeHolder[] movements;

    private int minPrice;

    private void Start()
    {
        for (int i = 0; i < movements.Length; i++)
        {
            if (i == 0 || movements[i].Price < minPrice)
            {
                minPrice = movements[i].Price;
            }
        }
    }

    public Movement GetRandomMovement(int points, out int price)
    {
        if (points < minPrice)
        {
            // This lifts the budget so the cheapest group passes the filter. With prices 5 and 8,
            // points 2 becomes 5.
            points = minPrice;
        }

        int index = movements.GetRandomByParameter((holder) => holder.Price <= points);

        price = movements[index].Price;

        return movements[index].Movements.GetRandom().GetInstance();
    }
}
