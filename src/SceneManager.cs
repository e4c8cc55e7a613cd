/*
 * Runs one playable scene: it gathers the actors, switches which one is controlled, and shows or
 * hides the on-screen controls in answer to events from menus, conversations, lifts, platforms and
 * level exits. Awake collects each Player-tagged object with an Actor component, and Start hands
 * every actor the ground mask and input. No UI request takes effect until the actor menu raises
 * its setup event. HandleActorMenuReady then stores the menu, activates the starting actor and
 * sets initialized. Leaving the level clears initialized again, so later UI requests are ignored
 * during the transition.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SceneManager : MonoBehaviour
{
    // availability of actors
    public static List<Actor.Name> availableActors;

    public KeyboardAndTouchInput input;
    public PauseMenuController pauseMenu;
    public SceneLoader sceneLoader;

    [Space(8)]
    public LayerMask whatIsGround;

    /// <summary>
    /// ParcoursNumber is stored as progress in Start after scaling by ten, for example 2.3 becomes
    /// 23. Zero or negative values store nothing.
    /// </summary>
    [Space(8)] 
    public float ParcoursNumber;
    public bool ForceTabletView;

    private IActorMenu actorMenu;

    // init status
    private bool initialized;
    /// <summary>
    /// Set while carrying forbids switching actors. EnableUI then keeps the actor buttons hidden
    /// even when the rest of the UI is shown.
    /// </summary>
    private bool isActorMenuBlocked;

    // event handling
    public static event Action<Actor> ActorChanged;

    // actor system
    private Dictionary<Actor.Name, Actor> actors;
    private Actor activeActor;

    [Space(8)]
    public Actor.Name activeActorName = Actor.Name.Melissa;

    [Space(8)]
    public int sortingOrderIndexInactive = 10;
    public int sortingOrderIndexActive = 11;

    [Space(8)]
    public bool hideControlsOnStart = true;
    public bool alwaysHideControls;
    private float speedFadeIn = 0.3f;
    private float speedFadeOut = 0.5f;

    /// <summary>
    /// Every write goes through alwaysHideControls, which forces input off whatever value is
    /// requested.
    /// </summary>
    public bool InputEnabled
    {
        get { return input.Enabled; }
        set
        {
            if (alwaysHideControls)
            {
                input.Enabled = false;
            }
            else
            {
                input.Enabled = value;
            }
        }
    }

    public Vector2 ActionButtonPos
    {
        get { return input.ActionButtonPos; }
    }

    void Awake()
    {
        // Missing references fail here instead of later, as null dereferences inside event
        // handlers.
        if (pauseMenu == null) { throw new Exception("Pause Menu not set in SceneManager!"); }
        if (input == null) { throw new Exception("Input not set in SceneManager!"); }

        GameObject[] actorObjects = GameObject.FindGameObjectsWithTag("Player");

        if (actorObjects.Length == 0)
        {
            throw new Exception("There must be at least one actor placed within the scene.");
        }

        actors = new Dictionary<Actor.Name, Actor>();
        // availableActors is static and rebuilt in each Awake, so it reflects the SceneManager
        // that woke last. ActorMenuController reads it to decide which buttons can be used.
        availableActors = new List<Actor.Name>();
        Actor actor;

        // Player-tagged objects without an Actor component are skipped. Two actors with the same
        // actorName make Add throw.
        for (int i = 0; i < actorObjects.Length; i++)
        {
            if (actor = actorObjects[i].GetComponent<Actor>())
            {
                actors.Add(actor.actorName, actor);
                availableActors.Add(actor.actorName);
            }
        }

        if (sceneLoader == null)
        {
            // Falls back to a SceneLoader on the same GameObject. If there is none, exit events
            // load nothing.
            sceneLoader = GetComponent<SceneLoader>();
        }

        if (ForceTabletView)
        {
            DeviceTypeConfig.ScreenSize = DeviceTypeConfig.ScreenSizeEnum.Large;
        }
	}

    void Start()
    {
        Actor currentActor;

        //Add environment infos to the characters
        foreach (KeyValuePair<Actor.Name, Actor> a in actors)
        {
            currentActor = a.Value;
            currentActor.SetWhatIsGround(whatIsGround);
            currentActor.SetInput(input);
            currentActor.SetToGround();
        }

        // PlayerProgress.SetProgress only raises the saved progress, but passing true overwrites
        // the current level each time.
        if (ParcoursNumber > 0)
        {
            PlayerProgress.SetProgress(ProgressConverter.ConvertForStorage(ParcoursNumber), true);
        }
    }

    void FixedUpdate()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// Runs after Awake, so actors is already filled when the carrying subscriptions below check
    /// which actors exist.
    /// </summary>
    void OnEnable()
    {
        ActorMenuController.SetupCompleteEvent += HandleActorMenuReady;
        ActorMenuController.ActorChangeEvent += ActivateActor;
        PauseMenuController.GamePauseEvent += HandleGamePauseEvent;
        PauseMenuController.GameResumeEvent += HandleGameResumeEvent;
        CameraFollow.CameraTargetChangeBegin += HandleCameraTargetChangeBegin;
        CameraFollow.CameraTargetChangeEnd += HandleCameraTargetChangeEnd;
        ConversationPanelController.ConversationBegin += HandleConversationBegin;
        ConversationPanelController.ConversationEnd += HandleConversationEnd;
        Trigger.ExitLevelEvent += HandleExitLevelEvent;
        Door.ExitLevel += HandleExitLevelEvent;
        LevelExitOnConversationCompletion.ExitLevel += HandleExitLevelEvent;
        CollectKeyOnEnter.KeyCollect += HandleKeyCollect;
        CollectKeyOnInteraction.KeyCollect += HandleKeyCollect;
        AaronAnimator.HidePlayerControlls += HandleHidePlayerControlls;
        LiftButton.SendLift += HandleLiftSend;
        LiftController.DoorsOpened += HandleLiftDoorsOpened;
        PlatformController.PlatformIdle += HandlePlateformIdle;
        PlatformController.PlatformReady += HandlePlatformReady;
        PlatformController.PlatformDeparted += HandlePlatformDeparted;
        FuseMapController.ShowControlls += HandleShowControlls;
        FuseMapController.HideControlls += HandleHideControlls;

        // Carrying blocks the actor menu only in scenes with Jan or Achim. OnDisable tests the
        // same condition, so the subscriptions are removed in pairs.
        if (IsActorAvailable(Actor.Name.Jan) || IsActorAvailable(Actor.Name.Achim))
        {
            TransportInteraction.StartCarrying += BlockActorMenu;
            TransportInteraction.StopCarrying += UnblockActorMenu;
        }
    }

    private void HandleHideControlls()
    {
        BlockPlayerInteraction();
    }

    private void HandleShowControlls()
    {
        UnblockPlayerInteraction();
    }

    private void HandleHidePlayerControlls()
    {
        BlockPlayerInteraction();
    }

    /// <summary>
    /// Interaction stays blocked from sending the lift until its doors open in
    /// HandleLiftDoorsOpened.
    /// </summary>
    private void HandleLiftSend(Lift.Floor floor, Lift.Direction direction)
    {
        BlockPlayerInteraction();
    }

    private void HandleLiftDoorsOpened()
    {
        UnblockPlayerInteraction();
    }

    private void HandlePlateformIdle()
    {
        UnblockPlayerInteraction();
    }

    /// <summary>
    /// A ready or a departed platform blocks interaction, and only PlatformIdle releases it.
    /// </summary>
    private void HandlePlatformReady(Transform pivot)
    {
        BlockPlayerInteraction();
    }

    private void HandlePlatformDeparted(Transform obj)
    {
        BlockPlayerInteraction();
    }

    void OnDisable()
    {
        ActorMenuController.SetupCompleteEvent -= HandleActorMenuReady;
        ActorMenuController.ActorChangeEvent -= ActivateActor;
        PauseMenuController.GamePauseEvent -= HandleGamePauseEvent;
        PauseMenuController.GameResumeEvent -= HandleGameResumeEvent;
        CameraFollow.CameraTargetChangeBegin -= HandleCameraTargetChangeBegin;
        CameraFollow.CameraTargetChangeEnd -= HandleCameraTargetChangeEnd;
        ConversationPanelController.ConversationBegin -= HandleConversationBegin;
        ConversationPanelController.ConversationEnd -= HandleConversationEnd;
        Trigger.ExitLevelEvent -= HandleExitLevelEvent;
        Door.ExitLevel -= HandleExitLevelEvent;
        LevelExitOnConversationCompletion.ExitLevel -= HandleExitLevelEvent;
        CollectKeyOnEnter.KeyCollect -= HandleKeyCollect;
        CollectKeyOnInteraction.KeyCollect -= HandleKeyCollect;
        AaronAnimator.HidePlayerControlls -= HandleHidePlayerControlls;
        LiftButton.SendLift -= HandleLiftSend;
        LiftController.DoorsOpened -= HandleLiftDoorsOpened;
        PlatformController.PlatformIdle -= HandlePlateformIdle;
        PlatformController.PlatformReady -= HandlePlatformReady;
        PlatformController.PlatformDeparted -= HandlePlatformDeparted;
        FuseMapController.ShowControlls -= HandleShowControlls;
        FuseMapController.HideControlls -= HandleHideControlls;

        if (IsActorAvailable(Actor.Name.Jan) || IsActorAvailable(Actor.Name.Achim))
        {
            TransportInteraction.StartCarrying -= BlockActorMenu;
            TransportInteraction.StopCarrying -= UnblockActorMenu;
        }
        // Collected keys are dropped when this manager is disabled, so they do not carry into the
        // next scene.
        ItemCache.Clear();
    }

    /// <summary>
    /// Raised from ActorMenuController.Start, and it throws if the starting actor is not in the
    /// scene. ActivateActor runs before initialized is set, so the EnableUI call after it is the
    /// first one that is not ignored.
    /// </summary>
    void HandleActorMenuReady(IActorMenu menu)
    {
        if (!IsActorAvailable(activeActorName))
        {
            throw new Exception("Active actor not available in this scene!");
        }

        actorMenu = menu;

        ActivateActor(activeActorName);

        initialized = true;

        if (hideControlsOnStart)
        {
            EnableUI(false, 0f);
        }
        else
        {
            EnableUI(true, speedFadeIn);
        }
    }

    void HandleGamePauseEvent()
    {
        EnableUI(false, 0f);
    }

    void HandleGameResumeEvent()
    {
        EnableUI(true, speedFadeIn);
    }

    void HandleCameraTargetChangeBegin()
    {
        EnableUI(false);
    }

    void HandleCameraTargetChangeEnd()
    {
        EnableUI(true);
    }

    void HandleConversationBegin(string key)
    {
        EnableUI(false, speedFadeOut);
    }

    void HandleConversationEnd(string key)
    {
        EnableUI(true, speedFadeIn);
    }

    /// <summary>
    /// EnableUI(false) runs while initialized is still true, so the controls really hide.
    /// Afterwards every EnableUI call returns early, so a pause or conversation ending during the
    /// load cannot bring the controls back.
    /// </summary>
    void HandleExitLevelEvent(string levelToLoad, float delay = 0f)
    {
        //Disable the controls
        EnableUI(false);
        initialized = false;
        if (sceneLoader)
        {
            sceneLoader.LoadLevel(levelToLoad, delay);
        }
    }

    void HandleKeyCollect(string key)
    {
        ItemCache.AddKey(key);
    }

    /// <summary>
    /// Relies on actorMenu having been set by HandleActorMenuReady.
    /// </summary>
    private void BlockActorMenu()
    {
        isActorMenuBlocked = true;
        actorMenu.SetActorButtonsVisibility(false);
    }

    private void UnblockActorMenu()
    {
        actorMenu.SetActorButtonsVisibility(true);
        isActorMenuBlocked = false;
    }

    /// <summary>
    /// InputEnabled is also set directly because EnableUI does nothing before initialization or
    /// after a level exit.
    /// </summary>
    public void BlockPlayerInteraction()
    {
        BlockActorMenu();
        EnableUI(false, 0f);
        InputEnabled = false;
    }

    public void UnblockPlayerInteraction()
    {
        UnblockActorMenu();
        EnableUI(true, 0f);
        InputEnabled = true;
    }

    /// <summary>
    /// Does nothing until HandleActorMenuReady has run, and alwaysHideControls overrides any
    /// request to show. speed goes to the input's show or hide call. The actor buttons and the
    /// pause button are only touched once the menu exists.
    /// </summary>
    public void EnableUI(bool enable, float speed = 0f)
    {
        if (!initialized) 
        {
            return;
        }

        enable = alwaysHideControls ? false : enable; 

        InputEnabled = enable;

        if (enable)
        {
            input.ShowController(speed);
        }
        else
        {
            input.HideController(speed);
        }

        if (actorMenu != null)
        {
            actorMenu.SetActorButtonsVisibility(isActorMenuBlocked ? false : enable);
            pauseMenu.ShowPauseButton(enable);
        }
    }

    /// <summary>
    /// Does nothing if the requested actor is already active or not in the scene. Otherwise the
    /// previous actor gets sortingOrderIndexInactive and the new one sortingOrderIndexActive (10
    /// and 11 by default). ActorChanged then lets the menu update its highlight, and the jump
    /// button is shown only for Jan.
    /// </summary>
    private void ActivateActor(Actor.Name name)
    {
        if (activeActor == null || name != activeActor.actorName)
        {
            if (IsActorAvailable(name))
            {
                if (activeActor != null)
                {
                    activeActor.Deactivate(sortingOrderIndexInactive);
                }

                activeActor = GetActor(name);

                if (activeActor != null)
                {
                    activeActor.Activate(sortingOrderIndexActive);

                    if (ActorChanged != null)
                    {
                        ActorChanged(activeActor);
                    }

                    if (name == Actor.Name.Jan)
                    {
                        input.ShowJumpButton();
                    }
                    else
                    {
                        input.HideJumpButton();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns null for actors not placed in this scene.
    /// </summary>
    private Actor GetActor(Actor.Name id)
    {
        if (IsActorAvailable(id))
        {
            return actors[id];
        }

        return null;
    }

    private bool IsActorAvailable(Actor.Name id)
    {
        Actor actor;
        return actors.TryGetValue(id, out actor);
    }


}
