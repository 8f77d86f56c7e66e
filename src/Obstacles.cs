/*
 * Fills rows of walls from a difficulty budget and rotates the active rows. Enable spends points
 * based on the current level. Activating a row costs points plus a random movement's price, and
 * each further wall costs putWallPoints. Filling stops when the budget is spent, overall occupancy
 * reaches its limit or no row can take a wall. Rows rotate only after the rise animation ends,
 * stop when a bullet hits a wall and restart on resume. Disable lowers the obstacle and resets the
 * rows once it is hidden.
 */
using Ext;
using UnityEngine;

public class Obstacles : Singleton<Obstacles>
{
    [SerializeField] WallsLine[] wallRows;
    [SerializeField] ObstacleAnimator animator;
    [Header("Settings")]
    [SerializeField] int putWallPoints = 10;
    [SerializeField] int activateAnotherRowPoints = 20;
    [SerializeField, Range(0, 1)] float maxRowOccupancy = 0.5f;
    [SerializeField] float maxOverallOccupancy = 1;
    [SerializeField, Range(0, 1)] float randomness = 0.5f;

    bool isRotating;

    public WallsLine[] WallsRows { get { return wallRows; } }

    protected override void Awake()
    {
        base.Awake();
        Singleton<BulletsManager>.Instance.EventOnBulletHitWall += OnBulletHitWall;
        Singleton<InputManager>.Instance.EventOnRestartGame += OnReset;
        Singleton<ColorThemeManager>.Instance.EventOnColorThemeChanged += OnColorThemeChanged;
        Singleton<FinalMenuController>.Instance.EventOnResumeGame += OnResumeGame;
    }

    private void Start()
    {
        // The MaxOccupancy setter turns this fraction into an arc length, using each row's own
        // circumference.
        foreach (WallsLine row in wallRows)
            row.MaxOccupancy = maxRowOccupancy;
    }

    /// <summary>
    /// Adds up the fractions filled in active rows, so with several rows the sum can pass 1. It is
    /// compared with maxOverallOccupancy.
    /// </summary>
    private float OverallOccupancy()
    {
        float result = 0;
        foreach (WallsLine row in wallRows)
            if (row.Active)
                result += row.NormalizedOccupancy;
        return result;
    }

    public void Enable(Vector3 position)
    {
        int lvl = Singleton<Game>.Instance.CurrentLevel;
        // Up to randomness times the level is added at random. Example: level 10, randomness 0.5
        // and a draw of 0.6 give 10 + 3 = 13.
        lvl += (int)(UnityEngine.Random.value * randomness * lvl);
        bool isFirst = true;

        while (lvl > 0)
        {
            float overallOccupancy = OverallOccupancy();
            if (overallOccupancy >= maxOverallOccupancy)
                break;
            // Each candidate row is offered the remaining overall capacity. A row that accepts
            // keeps a chosen wall ready for PutNextWall, and -1 means no row can take one.
            int index = wallRows.GetRandomByParameter((WallsLine r) => r.CanPutWall(maxOverallOccupancy - overallOccupancy));
            if (index == -1)
                break;
            WallsLine row = wallRows[index];
            if (!row.Active)
            {
                // The first row activated costs putWallPoints and later ones cost
                // activateAnotherRowPoints. Example: from 13, a first row leaves 3, which then
                // limits the movement choice.
                if (isFirst)
                {
                    isFirst = false;
                    lvl -= putWallPoints;
                }
                else
                    lvl -= activateAnotherRowPoints;
                row.Active = true;
                int price;
                // The remaining budget is passed in and the movement's price is subtracted. The
                // budget may drop below zero, which ends the loop.
                row.Movement = Singleton<MovementsManager>.Instance.GetRandomMovement(lvl, out price);
                lvl -= price;
            }
            else
                lvl -= putWallPoints;
            row.PutNextWall(Singleton<ColorThemeManager>.Instance.CurrentTheme.obstaclesColor);
        }
        transform.position = position;

        // Rotation starts only when the rise finishes.
        animator.EnableAnimation(() => isRotating = true);
    }

    public void Disable()
    {
        isRotating = false;
        // Rows are cleared only after the fall completes. The restart event calls OnReset
        // directly.
        animator.DisableAnimation(OnReset);
    }

    private void OnReset()
    {
        foreach (WallsLine row in wallRows)
        {
            if (row.Active)
            {
                row.OnReset();
                row.Active = false;
            }
        }
    }

    private void Update()
    {
        if (isRotating)
            foreach (WallsLine row in wallRows)
                if (row.Active)
                    row.Upd();
    }

    private void OnColorThemeChanged(ColorTheme theme)
    {
        foreach (WallsLine row in wallRows)
            row.OnColorThemeChanged(theme.obstaclesColor);
    }

    private void OnBulletHitWall()
    {
        isRotating = false;
    }

    private void OnResumeGame()
    {
        isRotating = true;
    }
}
