/*
 * Keeps the level's islands and bridges and moves the player's carrier through them. The carrier's
 * trip-completed event activates the next island. That island's cleared event then either carries
 * the carrier over the next bridge or raises level completion, so play advances by these two
 * handlers taking turns. currentIslandIndex is -1 before the first island is reached.
 * LevelGenerator fills the two lists, and they are reused across levels: entries beyond the
 * current length are hidden, not removed.
 */
using System.Collections.Generic;
using GameReward;
using UnityEngine;

public class Level : Singleton<Level>
{
    #region VARIABLES
    List<Island> islands = new List<Island>();
    private Carrier carrier;
    private int currentIslandIndex;
    private Tower tower;
    private Island currentIsland;
    #endregion

    #region PROPERTIES
    private Carrier Carrier
    {
        get { return carrier; }
        // Moves the trip subscription from the old carrier to the new one, so only one carrier
        // drives ActivateNextIsland.
        set
        {
            if (carrier != null)
                carrier.EventOnTripCompleted -= ActivateNextIsland;
            value.EventOnTripCompleted += ActivateNextIsland;
            carrier = value;
        }
    }

    public List<Island> Islands { get { return islands; } }

    public List<PoolableMonoBehaviour> Bridges { get; } = new List<PoolableMonoBehaviour>();

    public Tower Tower
    {
        get { return tower; }
        set
        {
            // Listeners get the old and the new tower before the field changes.
            if (EventOnTowerChanged != null)
                EventOnTowerChanged(tower, value);
            tower = value;
        }
    }

    public Island CurrentIsland
    {
        get { return currentIsland; }
        // Only the current island's cleared event is subscribed; the previous island is unhooked
        // first.
        private set
        {
            if (currentIsland != null)
                currentIsland.EventOnIslandCleared -= MoveToNextIsland;
            if (value != null)
                value.EventOnIslandCleared += MoveToNextIsland;
            currentIsland = value;
        }
    }

    public bool ItsNotLastIsland
    {
        // False when the list ends or the next island is inactive, so hidden islands past the
        // level length count as the end.
        get { return currentIslandIndex + 1 < islands.Count && islands[currentIslandIndex + 1].gameObject.activeSelf; }
    }
    #endregion

    #region EVENTS
    public event System.Action EventOnStartIslandTransition, EventOnEndIslandTransition;
    public event System.Action<Tower, Tower> EventOnTowerChanged;
    public event System.Action EventOnLevelCompleted;
    public event System.Action<int> EventOnIslandCleared;
    #endregion

    #region METHODS
    protected override void Awake()
    {
        base.Awake();
        Singleton<ColorThemeManager>.Instance.EventOnColorThemeChanged += OnColorThemeChanged;
        // The carrier follows the active store item, which re-wires the trip event through the
        // Carrier setter.
        Singleton<StoreManager>.Instance.EventOnActiveItemChanged += i => Carrier = i.Player.Carrier;
        Carrier = Singleton<Game>.Instance.Player.Carrier;
    }

    public void OnContinueGame(int levelLength)
    {
        // The index is saved before OnReset sets it to -1.
        int lastIndex = currentIslandIndex;
        OnReset();
        // OnNextLevel runs on the islands reached so far, stopping early at an inactive one.
        for (int i = 0; i <= lastIndex && islands[i].gameObject.activeSelf; ++i)
            islands[i].OnNextLevel();
        // The first levelLength island and bridge pairs are shown and the rest hidden. Islands and
        // Bridges are indexed together, so they must stay the same length.
        for (int i = 0; i < islands.Count; ++i)
        {
            if (i < levelLength)
            {
                if (!islands[i].gameObject.activeSelf)
                {
                    islands[i].gameObject.SetActive(true);
                    Bridges[i].gameObject.SetActive(true);
                }
            }
            else
            {
                if (islands[i].gameObject.activeSelf)
                {
                    islands[i].gameObject.SetActive(false);
                    Bridges[i].gameObject.SetActive(false);
                }
            }
        }
    }

    private void OnReset()
    {
        if (currentIslandIndex != -1)
        {
            // Closes the island in progress, restores its reward and clears the subscription.
            // Doing nothing when the index is already -1 makes repeat calls harmless.
            islands[currentIslandIndex].Deactivate();
            islands[currentIslandIndex].ResetReward();
            currentIslandIndex = -1;
            CurrentIsland = null;
        }
    }

    public void OnStartGame()
    {
        currentIslandIndex = -1;
        // The carrier heads to the first bridge. Its trip-completed event then calls
        // ActivateNextIsland, which raises the index from -1 to 0.
        Carrier.Move(Bridges[0].transform.GetSurfacePosition());
        if (EventOnStartIslandTransition != null)
            EventOnStartIslandTransition();
    }

    private void ActivateNextIsland()
    {
        ++currentIslandIndex;
        // The second argument is true only for the first island.
        islands[currentIslandIndex].Activate(Tower, currentIslandIndex == 0);
        CurrentIsland = islands[currentIslandIndex];
        if (EventOnEndIslandTransition != null)
            EventOnEndIslandTransition();
    }

    /// <summary>
    /// Called by the current island's cleared event with that island's reward.
    /// </summary>
    private void MoveToNextIsland(int islandReward)
    {
        if (ItsNotLastIsland)
        {
            if (currentIslandIndex != -1)
                islands[currentIslandIndex].Deactivate();

            // The index still points at the island just cleared, so the carrier passes over its
            // surface toward the next bridge. The index advances only when that trip completes.
            Carrier.Carry(Carrier.transform.position, islands[currentIslandIndex].transform.GetSurfacePosition(), Bridges[currentIslandIndex + 1].transform.GetSurfacePosition());
            if (EventOnStartIslandTransition != null)
                EventOnStartIslandTransition();
        }
        else
        {
            if (EventOnLevelCompleted != null)
                EventOnLevelCompleted();
        }
        // Raised in both branches, after the transition or completion event.
        if (EventOnIslandCleared != null)
            EventOnIslandCleared(islandReward);
    }

    public void OnRestartGame()
    {
        int lastIndex = currentIslandIndex;
        // Islands before the current one are reset while the index is still valid. OnReset then
        // closes the current island, and after that the current island gets its own OnReset.
        for (int i = 0; i < lastIndex && islands[i].gameObject.activeSelf; ++i)
            islands[i].OnReset();
        OnReset();
        islands[lastIndex].OnReset();
        OnStartGame();
    }

    private void OnColorThemeChanged(ColorTheme theme)
    {
        // The tower is repainted with the theme's odd and even colours.
        tower.Paint(theme.oddColor, theme.evenColor);
    }
    #endregion
}
