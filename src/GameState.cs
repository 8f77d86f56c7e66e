/// <summary>
/// The top-level modes the game can be in, including transitions.
/// </summary>
public enum GameState
{
    MENU,
    GAMEPLAY,
    FINAL_SCREEN,
    TRANSITION
}
