/*
 * Collects the events of every IInput and passes them on only when the GameState allows. State
 * changes come from level, bullet, final-menu and tower-build events that are subscribed in Awake.
 * Inputs are subscribed later, in Start, so the inputs array must hold at least one element.
 * isShooting tracks whether a shot is held, and isFirstIsland decides whether the next finished
 * tower opens the menu or resumes play.
 */
using UnityEngine;

public class InputManager : Singleton<InputManager>
{
    [SerializeField]
    private IInput[] inputs;

    /// <summary>
    /// Set on press and cleared on release or forced stop, so StopShooting raises
    /// EventOnEndShooting only for a shot that is still held.
    /// </summary>
    private bool isShooting;

    public event System.Action EventOnMenu;
    public event System.Action EventOnEndShooting;
    public event System.Action EventOnStartShooting;
    public event System.Action EventOnRestartGame;
    public event System.Action EventOnContinueGame;
    public event System.Action EventOnSuperShot;
    public event System.Action EventOnOpenSettings;
    public event System.Action EventOnEscapeButton;
    public event System.Action EventOnStartGame;

    /// <summary>
    /// When set, this handler takes Escape in place of EventOnEscapeButton.
    /// </summary>
    public IEscapeButtonHandler EscapeHandler { get; set; }

    private GameState currentState;
    public GameState CurrentState
    {
        get { return currentState; }
    }

    protected override void Awake()
    {
        base.Awake();
        // Island transitions and bullets hitting a wall both switch to TRANSITION and end any held
        // shot. The final screen is reached when the last bullet is destroyed or the level is
        // completed.
        Level.Instance.EventOnStartIslandTransition += StopShootingStateToTransition;
        FinalMenuController.Instance.EventOnResumeGame += StateToGameplay;
        BulletsManager.Instance.EventOnBulletHitWall += StopShootingStateToTransition;
        BulletsManager.Instance.EventOnLastBulletDestroyed += StateToFinalScreen;
        Level.Instance.EventOnTowerChanged += OnTowerChanged;
        Level.Instance.EventOnLevelCompleted += StateToFinalScreen;
    }

    /// <summary>
    /// Moves the build-finished subscription from the old tower to the new one, so only the current
    /// tower changes state. newTower must not be null.
    /// </summary>
    void OnTowerChanged(Tower formerTower, Tower newTower)
    {
        if (formerTower != null)
        {
            formerTower.Animator.EventOnTowerBuildAnimationEnded -= OnTowerBuilt;
        }
        newTower.Animator.EventOnTowerBuildAnimationEnded += OnTowerBuilt;
    }

    void Start()
    {
        foreach (var input in inputs)
        {
            input.EventOnPlayerEndShooting += TriggerOnPlayerEndShooting;
            input.EventOnPlayerStartShooting += TriggerOnPlayerStartShooting;
            input.EventOnMenu += TriggerOnMenu;
            input.EventOnRestartGame += TriggerOnRestartGame;
            input.EventOnContinueGame += TriggerOnContinueGame;
            input.EventOnSuperShot += TriggerOnSuperShot;
            input.EventOnOpenSettings += TriggerOnOpenSettings;
        }
        // Every input raises Escape from the same key, so it is heard from one input only.
        inputs[0].EventOnEscapeButton += HandleEscapeButton;
    }

    void StateToFinalScreen()
    {
        currentState = GameState.FINAL_SCREEN;
    }

    void StateToGameplay()
    {
        currentState = GameState.GAMEPLAY;
    }

    /// <summary>
    /// The first tower built after launch, restart or continue shows the menu; later towers return
    /// to play.
    /// </summary>
    void OnTowerBuilt()
    {
        if (isFirstIsland)
        {
            currentState = GameState.MENU;
            isFirstIsland = false;
        }
        else
        {
            currentState = GameState.GAMEPLAY;
        }
    }

    /// <summary>
    /// Escape has an effect only in MENU.
    /// </summary>
    private void HandleEscapeButton()
    {
        if (currentState == GameState.MENU)
        {
            if (EscapeHandler != null)
            {
                EscapeHandler.OnEscape();
            }
            else
            {
                EventOnEscapeButton?.Invoke();
            }
        }
    }

    private void TriggerOnOpenSettings()
    {
        if (currentState == GameState.MENU && EventOnOpenSettings != null)
        {
            EventOnOpenSettings();
        }
    }

    private void TriggerOnRestartGame()
    {
        // This flag is set before the state check, so a restart press in any state makes the next
        // tower open the menu.
        isFirstIsland = true;

        // Level.Instance.OnRestartGame runs only when EventOnRestartGame has a listener.
        if (currentState == GameState.FINAL_SCREEN && EventOnRestartGame != null)
        {
            EventOnRestartGame();
            Level.Instance.OnRestartGame();
        }
    }

    private void TriggerOnMenu()
    {
        if (currentState == GameState.FINAL_SCREEN)
        {
            // For example, CurrentLevel 3 with MaxLevel 5 continues to the next level, while
            // reaching MaxLevel restarts instead. EventOnMenu is raised in both cases.
            if (Game.Instance.CurrentLevel < Game.Instance.MaxLevel)
            {
                TriggerOnContinueGame();
            }
            else
            {
                TriggerOnRestartGame();
                
            }
            if (EventOnMenu != null)
            {
                EventOnMenu();
            }
        }
    }

    private void TriggerOnPlayerStartShooting()
    {
        isShooting = true;

        // A press in MENU starts the game and switches to GAMEPLAY. The check below then also
        // passes, so the same press starts shooting.
        if (currentState == GameState.MENU)
        {
            currentState = GameState.GAMEPLAY;
            if (EventOnStartGame != null)
            {
                EventOnStartGame();
            }
        }

        if (currentState == GameState.GAMEPLAY)
        {
            if (EventOnStartShooting != null)
            {
                EventOnStartShooting();
            }
        }
    }
    
    private void TriggerOnPlayerEndShooting()
    {
        isShooting = false;
        if (currentState == GameState.GAMEPLAY)
        {
            if (EventOnEndShooting != null)
            {
                EventOnEndShooting();
            }
        }
    }

    /// <summary>
    /// Like restart, this flags the next tower to open the menu before the state check, and
    /// Game.Instance.OnContinueGame needs a listener on EventOnContinueGame.
    /// </summary>
    private void TriggerOnContinueGame()
    {

        isFirstIsland = true;
        if (currentState == GameState.FINAL_SCREEN && EventOnContinueGame != null)
        {
            EventOnContinueGame();
            Game.Instance.OnContinueGame();
        }
    }

    private void StopShootingStateToTransition()
    {
        currentState = GameState.TRANSITION;
        StopShooting();
    }

    /// <summary>
    /// Raises EventOnEndShooting only if a shot is held, so a shot that has already ended is not
    /// reported again.
    /// </summary>
    private void StopShooting()
    {
        if (isShooting)
        {
            isShooting = false;
            if (EventOnEndShooting != null)
            {
                EventOnEndShooting();
            }
        }
    }

    /// <summary>
    /// Starts true so the first tower built at launch puts the game in MENU.
    /// </summary>
    private bool isFirstIsland = true;

    private void TriggerOnSuperShot()
    {
        // Ends a held shot in any state before the super shot, which is raised only during
        // GAMEPLAY.
        StopShooting();
        if (currentState == GameState.GAMEPLAY)
        {
            if (EventOnSuperShot != null)
            {
                EventOnSuperShot();
            }
        }
    }
}
