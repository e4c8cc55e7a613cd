/*
 * Drives actors through a level built in code and checks what they do: walking by axis or touch
 * stick, stopping at obstacles, crawling in tunnels, jumping, and the action button, which uses
 * switches and interactions, makes Melissa strike with her stick, and makes Achim and Jan carry
 * actors or tagged things. Each test builds a Level, starts it with one actor active, then sets
 * input and calls Engine.Step. Input axes, buttons and touch zones hold a value for the next frame
 * only, so every press or axis is followed by a step. Sounds are checked through the played
 * records of the AudioSources under a component.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ActorTests : GameTest
{
    /// <summary>
    /// Sets the axis for the next frame and steps once, so the value holds for that single step; a
    /// later step without another Walk reads 0.
    /// </summary>
    static void Walk(float x) { Input.SetAxis("Horizontal", x); Engine.Step(); }
    static void Press(string button) { Input.PressButton(button); Engine.Step(); }
    /// <summary>
    /// True if any AudioSource on the component's object or its children lists a clip of that name
    /// in its played record, not only one from the last step.
    /// </summary>
    static bool Played(Component c, string clip) { return c.GetComponentsInChildren<AudioSource>().Any(s => s.played.Any(p => p.name == clip)); }

    static T Area<T>(string name, string tag = "Untagged", Action<T> setup = null) where T : Component
    {
        GameObject go = Level.Obj(name, null, tag);
        Level.Add<BoxCollider2D>(go, b => b.isTrigger = true);
        T c = Level.Add(go, setup);
        go.SetActive(true);
        return c;
    }

    /// <summary>
    /// Adds an actor and swaps its DefaultMovementController for a T, copying the walk sound, jump
    /// sounds and jump source so the replacement has the same audio; the default one is destroyed
    /// so that only T moves the actor, and the caller still has to start the level.
    /// </summary>
    static Actor With<T>(Level l, Actor.Name n) where T : DefaultMovementController
    {
        Actor a = l.AddActor(n, 0f);
        var d = a.GetComponent<DefaultMovementController>();
        Level.Add<T>(a.gameObject, m => { m.walkSound = d.walkSound; m.jumpSounds = d.jumpSounds; m.jumpSource = d.jumpSource; });
        UnityEngine.Object.Destroy(d);
        return a;
    }

    /// <summary>
    /// Adds actor n at x = 0 to the given level or a new one and starts the level with n.
    /// </summary>
    static Actor Start(Actor.Name n, Level l = null)
    {
        l = l ?? new Level();
        Actor a = l.AddActor(n, 0f);
        l.Start(n);
        return a;
    }

    [Fact]
    public void WalkTurnsMovesAndPlaysTheWalkSoundForTheActiveActorOnly()
    {
        var l = new Level();
        Actor achim = l.AddActor(Actor.Name.Achim, -3f);
        Actor m = Start(Actor.Name.Melissa, l);
        var s = m.GetComponent<AudioSource>();
        Walk(-1f);
        // An axis of -1 gives an x velocity of -5, and an axis of 1 gives 5.
        Assert.Equal(-5f, m.rigidbody2D.velocity.x);
        Assert.False(m.movementController.facingRight);
        Assert.True(s.isPlaying);
        Assert.Equal("Melissa walk", s.clip.name);
        // Achim is added but not started, and the same input gives him no velocity.
        Assert.Equal(0f, achim.rigidbody2D.velocity.x);
        // The touch stick drives walking as the axis does; it is a plain field, so it keeps its
        // value over steps until it is set back.
        l.touch.GetStick("Walk").horizontal = 1f;
        Engine.Step();
        Assert.Equal(5f, m.rigidbody2D.velocity.x);
        Assert.True(m.movementController.facingRight);
        l.touch.GetStick("Walk").horizontal = 0f;
        Engine.Step();
        // Back at 0 the actor stops and the walk sound stops with it.
        Assert.Equal(0f, m.rigidbody2D.velocity.x);
        Assert.False(s.isPlaying);
    }

    [Fact]
    public void OnlyAnObstacleInFrontInTheObstacleLayerStopsWalking()
    {
        Actor m = Start(Actor.Name.Melissa);
        // The wall at +0.6 in the obstacle layer stops walking to the right, with no walk sound;
        // the bush at -0.6 in the ground layer does not stop walking to the left.
        Level.Box("Wall", 0.6f, 0f, 0.2f, 1f, false, Level.ObstacleLayer);
        Level.Box("Bush", -0.6f, 0f, 0.2f, 1f, false, Level.GroundLayer);
        Walk(1f);
        Assert.Equal(0f, m.rigidbody2D.velocity.x);
        Assert.False(Played(m, "Melissa walk"));
        Walk(-1f);
        Assert.Equal(-5f, m.rigidbody2D.velocity.x);
    }

    [Fact]
    public void BlockedMovementDoesNotMove()
    {
        var l = new Level();
        Actor m = With<BlockedMovement>(l, Actor.Name.Melissa);
        l.Start();
        Walk(1f);
        Assert.Equal(0f, m.rigidbody2D.velocity.x);
        Assert.False(Played(m, "Melissa walk"));
    }

    [Fact]
    public void MaiCrawlsInATunnelWithTheCrawlSoundAndCannotJumpThere()
    {
        Actor mai = Start(Actor.Name.Mai);
        var tunnel = Area<BoxCollider2D>("Tunnel", "Tunnel");
        // In the Tunnel-tagged trigger Mai keeps her speed of 5 but sets Crawling, plays the crawl
        // clip instead of the walk clip, and the jump gives no y velocity.
        Level.Enter(mai, tunnel);
        Walk(1f);
        Assert.Equal(5f, mai.rigidbody2D.velocity.x);
        Assert.True(mai.Animator.GetBool("Crawling"));
        Assert.True(Played(mai, "Mai crawl"));
        Assert.False(Played(mai, "Mai walk"));
        Press("Jump");
        Assert.Equal(0f, mai.rigidbody2D.velocity.y);
        // Leaving the tunnel brings back walking and jumping.
        Level.Exit(mai, tunnel);
        Walk(1f);
        Assert.True(Played(mai, "Mai walk"));
        Press("Jump");
        Assert.True(mai.rigidbody2D.velocity.y > 0f);
    }

    [Fact] // Awake allows a mover without its own AudioSource; it still crawls and jumps with its other sources
    public void MoverWithoutItsOwnAudioSourceCrawlsAndJumps()
    {
        Actor mai = Start(Actor.Name.Mai);
        var d = mai.movementController;
        GameObject go = Level.Obj("Mover");
        Level.Add<Rigidbody2D>(go);
        // The jump and crawl sources and clips are Mai's, so the sounds are checked on Mai, not on
        // the mover.
        var mover = Level.Add<DefaultMovementController>(go, m => { m.jumpSounds = d.jumpSounds; m.jumpSource = d.jumpSource; m.crawlSource = d.crawlSource; m.crawlClip = d.crawlClip; });
        mover.SetAnimator(Level.Add<Animator>(go));
        go.SetActive(true);
        Level.Enter(mai, Area<BoxCollider2D>("Tunnel", "Tunnel"));
        mover.grounded = true;
        mover.SetMoveSpeed(1f);
        mover.Jump();
        Assert.True(Played(mai, "Mai crawl") && Played(mai, "Mai jump"));
    }

    [Fact]
    public void JumpButtonMakesAGroundedActorJump()
    {
        var l = new Level();
        Actor j = Start(Actor.Name.Jan, l);
        l.touch.GetZone("Jump").Press();
        Engine.Step();
        // 11 is the jump velocity, compared to 3 decimal places, and the Ground flag clears.
        Assert.Equal(11f, j.rigidbody2D.velocity.y, 3);
        Assert.True(Played(j, "Jan jump"));
        Assert.False(j.Animator.GetBool("Ground"));
        j.transform.position = new Vector3(0f, 3f, 0f);
        Engine.Step();
        Press("Jump");
        Assert.Equal(11f, j.rigidbody2D.velocity.y, 3);
    }

    [Fact]
    public void BlockedJumpDoesNotJumpButWalks()
    {
        var l = new Level();
        // The BlockedJump replacement leaves Jan grounded and silent on Jump, while walking still
        // gives 5.
        Actor j = With<BlockedJump>(l, Actor.Name.Jan);
        l.Start(Actor.Name.Jan);
        Press("Jump");
        Assert.Equal(0f, j.rigidbody2D.velocity.y);
        Assert.False(Played(j, "Jan jump"));
        Assert.True(j.Animator.GetBool("Ground"));
        Walk(1f);
        Assert.Equal(5f, j.rigidbody2D.velocity.x);
    }

    [Fact]
    public void ActionUsesTheSwitchInReachElsePlaysTheNegativeClip()
    {
        var l = new Level();
        Actor mai = Start(Actor.Name.Mai, l);
        Switch sw = Area<Switch>("Switch");
        Level.Enter(mai, sw.collider2D);
        // The axis and the Action zone are set for the same frame; using the switch leaves the x
        // velocity at 0 and plays no negative clip.
        Input.SetAxis("Horizontal", 1f);
        l.touch.GetZone("Action").Press();
        Engine.Step();
        Assert.Equal(Switch.State.On, sw.CurrentState);
        Assert.Equal(0f, mai.rigidbody2D.velocity.x);
        Assert.False(Played(mai, "Mai huh"));
        Level.Exit(mai, sw.collider2D);
        // Fire1 acts as the Action zone does: out of reach the switch stays on and Mai's negative
        // clip plays.
        Press("Fire1");
        Assert.Equal(Switch.State.On, sw.CurrentState);
        Assert.True(Played(mai, "Mai huh"));
    }

    [Fact]
    public void ActionSkipsAreasThatExcludeTheActorOrAreInactiveAndUsesOnlyTheFirstValidOne()
    {
        Actor mai = Start(Actor.Name.Mai);
        var plain = Area<BoxCollider2D>("Plain");
        Switch melissas = Area<Switch>("Melissa's", setup: s => Level.Add<ActorRestriction>(s.gameObject, r => r.actors = new[] { Actor.Name.Melissa }));
        Switch mais = Area<Switch>("Mai's", setup: s => Level.Add<ActorRestriction>(s.gameObject, r => r.actors = new[] { Actor.Name.Jan, Actor.Name.Mai }));
        GameObject target = Level.Obj("Target");
        var generic = Area<GenericInteraction>("Generic", setup: g => g.listeners = new MonoBehaviour[] { Level.Add<HideOnInteraction>(g.gameObject, h => h.targets = new[] { target }) });
        target.SetActive(true);
        // All four areas are in reach; one press skips the plain area and Melissa's switch, whose
        // restriction leaves Mai out, turns on Mai's switch and leaves the generic interaction
        // untouched.
        foreach (Component c in new Component[] { plain, melissas, mais, generic }) Level.Enter(mai, c.collider2D);
        Press("Fire1");
        Assert.Equal(Switch.State.Off, melissas.CurrentState);
        Assert.Equal(Switch.State.On, mais.CurrentState);
        Assert.True(target.activeSelf);
        // With Mai's switch inactive, the next press falls through to the generic interaction,
        // whose HideOnInteraction listener hides the target; since something is used, no negative
        // clip plays.
        mais.gameObject.SetActive(false);
        Press("Fire1");
        Assert.False(target.activeSelf);
        Assert.Equal(Switch.State.Off, melissas.CurrentState);
        Assert.False(Played(mai, "Mai huh"));
    }

    [Fact]
    public void MelissaStrikesWithHerStickWhenNothingIsInReach()
    {
        Actor m = Start(Actor.Name.Melissa);
        Transform stick = m.transform.Find("stickCheck");
        var c = stick.GetComponent<CircleCollider2D>();
        Press("Fire1");
        // With nothing in reach the press fires StickStrike, plays the stick sound and turns the
        // stick's collider on at (0.5, 0.5, 0).
        Assert.Contains("StickStrike", m.Animator.firedTriggers);
        Assert.True(Played(stick, "stick stroke"));
        Assert.True(c.enabled);
        Assert.Equal(new Vector3(0.5f, 0.5f, 0f), stick.position);
        Walk(1f);
        Engine.Step(0.02f, 3);
        // A short way into the strike walking is held off: zero velocity, a kinematic body, and
        // the stick has moved right and down from its start.
        Assert.Equal(0f, m.rigidbody2D.velocity.x);
        Assert.True(m.rigidbody2D.isKinematic);
        Assert.True(stick.position.x > 0.5f && stick.position.y < 0.5f);
        // After 0.24 more the stick's collider is off, and a further 0.3 leaves the stick where it
        // was, so its motion has ended.
        Level.Run(0.24f);
        Assert.False(c.enabled);
        Vector3 p = stick.position;
        Level.Run(0.3f);
        Assert.Equal(p, stick.position);
        Walk(1f);
        // Walking then works again at 5 and the body is no longer kinematic.
        Assert.Equal(5f, m.rigidbody2D.velocity.x);
        Assert.False(m.rigidbody2D.isKinematic);
    }

    [Fact]
    public void MelissaUsesWhatIsInReachAndDoesNotStrikeTwiceAtOnce()
    {
        Actor m = Start(Actor.Name.Melissa);
        Switch sw = Area<Switch>("Switch");
        Level.Enter(m, sw.collider2D);
        Press("Fire1");
        Assert.Equal(Switch.State.On, sw.CurrentState);
        // With a switch in reach the press uses it, and no StickStrike fires.
        Assert.Empty(m.Animator.firedTriggers);
        Level.Exit(m, sw.collider2D);
        Press("Fire1");
        Press("Fire1");
        // Of two presses in a row only one fires StickStrike, and Melissa's negative clip has
        // played.
        Assert.Single(m.Animator.firedTriggers);
        Assert.True(Played(m, "Melissa huh"));
    }

    [Fact]
    public void AchimLiftsAnActorInReachAndDropsItAtTheNextPress()
    {
        var l = new Level();
        Actor m = l.AddActor(Actor.Name.Melissa, 0f);
        Actor a = l.AddActor(Actor.Name.Achim, 1f);
        l.Start(Actor.Name.Achim);
        Level.Enter(a, m.collider2D);
        Press("Fire1");
        Assert.Equal(a.transform, m.transform.parent);
        // The lifted Melissa goes from x = 0 onto Achim at (1, 1.7, 0), parented to him with her
        // collider off and her body kinematic; the actor menu hides while he carries and comes
        // back after the drop.
        Assert.Equal(new Vector3(1f, 1.7f, 0f), m.transform.position);
        Assert.False(m.collider2D.enabled);
        Assert.True(m.rigidbody2D.isKinematic);
        Assert.False(l.actorMenu.gameObject.activeSelf);
        Press("Fire1");
        Assert.Null(m.transform.parent);
        Assert.True(m.collider2D.enabled);
        Assert.False(m.rigidbody2D.isKinematic);
        Assert.True(l.actorMenu.gameObject.activeSelf);
    }

    [Fact]
    public void JanCarriesOnlyTaggedThingsAndDropsBeforeUsingAnythingElse()
    {
        var l = new Level();
        Actor m = l.AddActor(Actor.Name.Melissa, 0f);
        Actor j = l.AddActor(Actor.Name.Jan, 1f);
        // Jan may carry only Item-tagged things, so Melissa in reach is not lifted.
        j.GetComponent<TransportInteraction>().interactionTags = new[] { "Item" };
        l.Start(Actor.Name.Jan);
        var stone = Area<StoneCarryBehaviour>("Stone", "Item", s => { Level.Add<Rigidbody2D>(s.gameObject); Level.Add<AudioSource>(s.gameObject); s.liftClips = new[] { Level.Clip("lift") }; s.dropClips = new[] { Level.Clip("drop") }; });
        Switch sw = Area<Switch>("Switch");
        // Melissa, the stone and the switch are all in reach; the first press lifts only the stone
        // with its lift clip, and the second drops it with the drop clip instead of using the
        // switch, which stays off.
        foreach (Component c in new Component[] { m, stone, sw }) Level.Enter(j, c.collider2D);
        Press("Fire1");
        Assert.Null(m.transform.parent);
        Assert.Equal(j.transform, stone.transform.parent);
        Assert.True(Played(stone, "lift"));
        Assert.False(l.actorMenu.gameObject.activeSelf);
        Press("Fire1");
        Assert.Null(stone.transform.parent);
        Assert.True(Played(stone, "drop"));
        Assert.Equal(Switch.State.Off, sw.CurrentState);
        Assert.True(l.actorMenu.gameObject.activeSelf);
    }
}
