/*
 * Builds a playable level out of the game's own components, with no scene behind it. Static
 * helpers create root objects inactive, add components and fill their fields through callbacks,
 * and make clips, sprites and boxes. AddActor builds one actor per name and records it in actors.
 * Start then builds the camera, ground, UI, input and SceneManager, activates everything and steps
 * one frame. Enter, Exit and Run stand in for physics contacts and passing time. Every AddActor
 * call must come before Start, since Start activates only the actors recorded by then.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds a level out of the game's own classes as a scene would. Every root is
/// built inactive, its objects given their components and the fields the inspector would set,
/// then it is activated.
/// </summary>
public class Level
{
    /// <summary>
    /// Layer numbers used both to place objects and to build bit masks, e.g. GroundLayer 8 gives
    /// mask 1 &lt;&lt; 8 = 256.
    /// </summary>
    public const int GroundLayer = 8, ActorLayer = 9, ObstacleLayer = 10;

    /// <summary>
    /// Keyed by name: adding a name twice replaces the entry, so the earlier actor is never
    /// activated by Start.
    /// </summary>
    public readonly Dictionary<Actor.Name, Actor> actors = new Dictionary<Actor.Name, Actor>();
    public Camera camera;
    public SceneManager sceneManager;
    public SceneLoader sceneLoader;
    public KeyboardAndTouchInput input;
    public TouchController touch;
    public UISoundManager sounds;
    public PauseMenuController pauseMenu;
    public ActorMenuController actorMenu;
    public ConversationPanelController panel;
    public Localization localization;
    public Text line;

    public static GameObject Obj(string name, Transform parent = null, string tag = "Untagged", float x = 0f, float y = 0f)
    {
        // Only roots start inactive; children follow their root, so a whole hierarchy wakes when
        // its root is activated.
        var go = new GameObject(name) { tag = tag };
        if (parent == null) go.SetActive(false);
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0f);
        return go;
    }

    /// <summary>
    /// On an inactive object, setup fills the fields before the component's Awake runs, as the
    /// inspector would.
    /// </summary>
    public static T Add<T>(GameObject go, Action<T> setup = null) where T : Component
    {
        T component = go.AddComponent<T>();
        if (setup != null) setup(component);
        return component;
    }

    public static AudioClip Clip(string name, float length = 0.5f)
    {
        return new AudioClip { name = name, length = length };
    }

    /// <summary>A square sprite of the given size in units, at 100 pixels a unit.</summary>
    public static Sprite Square(float size)
    {
        // The rect is in pixels, so size 1 gives a 100 by 100 rect pivoted at its centre.
        return Sprite.Create(null, new Rect(0f, 0f, size * 100f, size * 100f), new Vector2(0.5f, 0.5f));
    }

    /// <summary>An active trigger area or solid box in the given layer.</summary>
    public static BoxCollider2D Box(string name, float x, float y, float width, float height, bool trigger, int layer = 0, string tag = "Untagged")
    {
        // Unlike Obj, Box activates its root at once, because nothing more is added to it.
        GameObject go = Obj(name, null, tag, x, y);
        go.layer = layer;
        BoxCollider2D box = Add<BoxCollider2D>(go, b => { b.size = new Vector2(width, height); b.isTrigger = trigger; });
        go.SetActive(true);
        return box;
    }

    /// <summary>
    /// Builds an actor with its controllers, anchors and sounds: Melissa with her stick, Achim and
    /// Jan able to carry actors and items, Mai able to crawl.
    /// </summary>
    public Actor AddActor(Actor.Name name, float x)
    {
        // The "Player" tag is one of the carriers' interactionTags, so Achim and Jan can carry
        // other actors.
        GameObject go = Obj(name.ToString(), null, "Player", x);
        go.layer = ActorLayer;
        Add<BoxCollider2D>(go);
        Add<Rigidbody2D>(go);
        Add<Animator>(go);
        Add<SpriteRenderer>(go, r => r.sprite = Square(1f));
        Obj("GroundCheck", go.transform, y: -0.5f);
        Obj("TransportAnchor", go.transform, y: -0.5f);
        Obj("CameraPivot", go.transform, y: 1f);
        // The front check finds only objects in ObstacleLayer: mask 1 << 10 = 1024.
        Add<OverlapCheck>(go, c => c.layerMask = 1 << ObstacleLayer);

        AudioSource source = Add<AudioSource>(go);
        // Shared by both movement controller types. Each call adds its own CrawlSound child, while
        // jumping reuses the actor's first AudioSource.
        Action<DefaultMovementController> sounds = m =>
        {
            m.walkSound = Clip(name + " walk");
            m.jumpSounds = new[] { Clip(name + " jump") };
            m.jumpSource = source;
            m.crawlSource = Add<AudioSource>(Obj("CrawlSound", go.transform));
            m.crawlClip = Clip(name + " crawl");
        };
        // Only Mai gets DefaultInteractionController here; Melissa's and the carriers' interaction
        // components are added below.
        if (name == Actor.Name.Mai)
        {
            Add<MaiMovementController>(go, sounds);
            Add<MaiCollisionController>(go);
            Add<DefaultInteractionController>(go);
        }
        else
        {
            Add<DefaultMovementController>(go, sounds);
            Add<DefaultCollisionController>(go);
        }
        if (name == Actor.Name.Melissa)
        {
            GameObject stick = Obj("stickCheck", go.transform, x: 0.5f);
            Add<AudioSource>(stick);
            // The stick's collider starts disabled and is a trigger, so it touches nothing until
            // enabled.
            Add<CircleCollider2D>(stick, c => { c.enabled = false; c.isTrigger = true; });
            PathDefinition path = Add<PathDefinition>(Obj("StickPath", go.transform));
            // The stick path runs from (0.5, 0.5) to (0.8, 0) relative to the actor.
            path.Points = new[] { Obj("From", path.transform, x: 0.5f, y: 0.5f).transform, Obj("To", path.transform, x: 0.8f).transform };
            Add<FollowPath>(stick, f => f.path = path);
            Add<MelissaInteractionController>(go, m =>
            {
                m.stickAnim = new AnimationClip { length = 0.6f };
                m.stickStrokeSound = Clip("stick stroke");
            });
        }
        if (name == Actor.Name.Achim || name == Actor.Name.Jan)
        {
            Obj("TransportPosition", go.transform, y: 1.2f);
            Add<TransportInteraction>(go, t => t.interactionTags = new[] { "Player", "Item" });
        }

        // The actor is recorded in actors so Start can activate it with the rest of the level.
        Actor actor = Add<Actor>(go, a =>
        {
            a.actorName = name;
            a.negativeInteractionClip = Clip(name + " huh");
        });
        actors[name] = actor;
        return actor;
    }

    /// <summary>
    /// Builds the camera, the ground, the controls, the menus and the conversation panel around the
    /// actors added so far, then activates the level and runs its first frame.
    /// </summary>
    public void Start(Actor.Name activeActor = Actor.Name.Melissa, Action<SceneManager> setup = null)
    {
        GameObject cam = Obj("Main Camera", null, "MainCamera");
        camera = Add<Camera>(cam);
        Add<CameraFollow>(cam);

        // The ground is 200 wide and 1 high, centred at y -1, so its top is at -0.5. That is where
        // an actor's GroundCheck sits when the actor stands at y 0.
        Box("Ground", 0f, -1f, 200f, 1f, false, GroundLayer);

        GameObject ui = Obj("UI");
        // The same sound manager is handed to both the pause menu and the actor menu.
        sounds = Add<UISoundManager>(ui, s => s.buttonClick = Clip("click", 0.1f));

        GameObject panelObject = Obj("ConversationPanel", ui.transform);
        localization = Add<Localization>(panelObject);
        line = Add<Text>(Obj("Line", panelObject.transform));
        GameObject left = Obj("ListLeft", panelObject.transform), right = Obj("ListRight", panelObject.transform);
        // Each list gets one child per actor, named after the actor.
        foreach (Actor.Name n in Actor.allActors)
        {
            Obj(n.ToString(), left.transform);
            Obj(n.ToString(), right.transform);
        }
        panel = Add<ConversationPanelController>(panelObject, p =>
        {
            p.localization = localization;
            p.clickCatcher = Obj("ClickCatcher", panelObject.transform);
            p.listLeft = left.transform;
            p.listRight = right.transform;
            p.clip = Clip("blip", 0.1f);
        });

        GameObject pause = Obj("PauseMenu", ui.transform);
        GameObject overlay = Obj("Overlay", pause.transform);
        pauseMenu = Add<PauseMenuController>(pause, p =>
        {
            p.soundManager = sounds;
            p.pauseButton = Obj("PauseButton", ui.transform);
            p.menuSlideIn = Clip("slide in");
            p.menuSlideOut = Clip("slide out");
            p.overlay = overlay;
            p.overlayAnim = Add<Animator>(overlay);
            p.PauseOverlayFadeOut = new AnimationClip { length = 0.4f };
        });

        GameObject manager = Obj("SceneManager");
        touch = Add<TouchController>(manager, t =>
        {
            t.sticks = new[] { new TouchStick("Walk"), new TouchStick("Walk_Tablet") };
            t.zones = new[] { new TouchZone("Jump"), new TouchZone("Jump_Tablet"), new TouchZone("Action"), new TouchZone("Action_Tablet") };
            // Both Action variants share a point 100 pixels from the right and bottom edges, so
            // ActionButtonPos is the same on either screen size.
            t.GetZone("Action").screenPosition = t.GetZone("Action_Tablet").screenPosition = new Vector2(Screen.width - 100f, 100f);
        });
        input = Add<KeyboardAndTouchInput>(manager, i => i.touchController = touch);
        sceneLoader = Add<SceneLoader>(manager);
        // Set here because the loader is created after the pause menu.
        pauseMenu.sceneLoader = sceneLoader;
        sceneManager = Add<SceneManager>(manager, s =>
        {
            s.input = input;
            s.pauseMenu = pauseMenu;
            // Mask 256 matches the layer of the Ground box.
            s.whatIsGround = 1 << GroundLayer;
            s.activeActorName = activeActor;
            s.hideControlsOnStart = false;
            // The caller's setup runs last, so it can override any of these fields.
            if (setup != null) setup(s);
        });

        GameObject menu = Obj("ActorMenu", ui.transform);
        foreach (Actor.Name n in Actor.allActors)
        {
            GameObject button = Obj(n.ToString(), menu.transform);
            Add<Image>(button);
            Add<Button>(button);
        }
        actorMenu = Add<ActorMenuController>(menu, m => m.soundManager = sounds);

        // Actors wake first, then the camera, UI and manager. One Engine.Step then runs their
        // pending Starts and a first FixedUpdate and Update.
        foreach (Actor actor in actors.Values) actor.gameObject.SetActive(true);
        foreach (GameObject go in new[] { cam, ui, manager }) go.SetActive(true);
        Engine.Step();
    }

    /// <summary>Sends a contact between an actor and a trigger area to both, as the physics engine does.</summary>
    public static void Enter(Component actor, Collider2D area)
    {
        // The actor receives the area and the area receives the actor's own collider, so handlers
        // on both sides see the other.
        actor.SendMessage("OnTriggerEnter2D", area);
        area.SendMessage("OnTriggerEnter2D", actor.collider2D);
    }

    public static void Exit(Component actor, Collider2D area)
    {
        actor.SendMessage("OnTriggerExit2D", area);
        area.SendMessage("OnTriggerExit2D", actor.collider2D);
    }

    /// <summary>Runs frames for the given game time.</summary>
    public static void Run(float seconds)
    {
        // For example, 1 second / 0.02 gives 50 frames. Subtracting 0.001 keeps a float result
        // like 50.00001 from rounding up to 51.
        Engine.Step(0.02f, (int)Math.Ceiling(seconds / 0.02f - 0.001f));
    }
}
