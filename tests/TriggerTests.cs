/*
 * Tests conversations and trigger zones on a live level, wiring components with small local
 * wrappers around the Level helpers. Play loads the start level P1.1 before building the Level, so
 * every test that loads a level can tell the original scene from the new one. Current reads the
 * panel's private currentTrigger, and Shown lists which speaker portraits are visible, so tests
 * can check which conversation runs and who speaks. Click advances a conversation the way a player
 * tap does, and the remaining tests check zone listeners, level exits, keys and doors, often
 * through timed runs that straddle a delay.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using N = Actor.Name;

public class TriggerTests : GameTest
{
    Level L;
    Animator Anim => L.panel.GetComponent<Animator>();
    bool Talking => Anim.GetBool("Conversation");
    IConversation Current => Private<IConversation>(L.panel, "currentTrigger");
    Actor M => L.actors[N.Melissa];
    Actor Ac => L.actors[N.Achim];

    void Play(params N[] names)
    {
        // English is set first, so the panel's lines match the English text asserted below.
        Application.systemLanguage = SystemLanguage.English;
        Application.LoadLevel("P1.1");
        L = new Level();
        foreach (var n in names) L.AddActor(n, 0f);
        L.Start(names[0]);
    }

    static GameObject Obj(string name = "Zone") => Level.Obj(name);
    /// <summary>
    /// Thin wrappers keep the test bodies short: Run, In, Out and Act pass straight through to
    /// Level and Engine, and Loaded compares against the application's current level name.
    /// </summary>
    static T Add<T>(GameObject go, Action<T> setup = null) where T : Component => Level.Add(go, setup);
    static void Run(float s) => Level.Run(s);
    static void In(Actor a, Collider2D c) => Level.Enter(a, c);
    static void Out(Actor a, Collider2D c) => Level.Exit(a, c);
    static void Act() { Input.PressButton("Fire1"); Engine.Step(); }
    static void Loaded(string level) => Assert.Equal(level, Application.loadedLevelName);

    /// <summary>
    /// Every trigger area here is a trigger box added to an inactive object, with the object
    /// switched on afterwards so its other components are already configured.
    /// </summary>
    static BoxCollider2D On(GameObject go)
    {
        var b = Add<BoxCollider2D>(go, c => c.isTrigger = true);
        go.SetActive(true);
        return b;
    }

    static Conversation Talk(GameObject go, Action<Conversation> setup = null) =>
        Add<Conversation>(go, c => { c.key = "Example"; setup?.Invoke(c); });

    static PlayerTrigger Zone(GameObject go, params MonoBehaviour[] listeners) =>
        Add<PlayerTrigger>(go, t => { t.listeners = listeners; t.autoDeactivate = PlayerTrigger.DeactivationTime.Never; });

    /// <summary>
    /// Each key object is named after its lock, holds a sprite renderer, plays one collect clip and
    /// gets its trigger box last.
    /// </summary>
    static DoorKey Key(Door.Lock l)
    {
        var g = Obj("Key" + l);
        Add<SpriteRenderer>(g);
        var k = Add<DoorKey>(g, x => { x.targetLock = l; x.keyCollectSound = new[] { Level.Clip("key") }; });
        On(g);
        return k;
    }

    /// <summary>
    /// Lists each grandchild of the panel as parent/name, joined by commas, such as
    /// ListLeft/Melissa for the portrait shown on the left.
    /// </summary>
    string Shown() => string.Join(",", L.panel.GetComponentsInChildren<Transform>()
        .Where(t => t.parent.parent == L.panel.transform).Select(t => t.parent.name + "/" + t.name));

    void Click()
    {
        L.panel.ContinueConversation();
        // If the panel is still in a conversation after continuing, its last Animator trigger must
        // be Next before the next line is shown and skipping is allowed again; otherwise the
        // conversation is ended.
        if (Talking) { Assert.Equal("Next", Anim.firedTriggers.Last()); L.panel.ShowNextConversationLine(); L.panel.AllowSkipToNext(); }
        else L.panel.EndConversation();
    }

    [Fact]
    public void ZonePlaysTheConversationLineByLine()
    {
        Play(N.Melissa, N.Achim);
        GameObject g = Obj("Guide"), z = Obj();
        var hide = Add<HideOnConversationCompletion>(z, h => h.targets = new[] { g });
        var show = Add<ShowActionButton>(z, s => s.sceneManager = L.sceneManager);
        var c = Talk(z, x => x.completionBehaviours = new MonoBehaviour[] { hide, show });
        Zone(z, Add<PlayConversationOnEnter>(z, p => p.conversation = c));
        var box = On(z);
        g.SetActive(true);
        L.input.HideActionButton();
        // Entering the zone starts the conversation at once, with Melissa's line and her portrait
        // on the left.
        In(M, box);
        Assert.True(Talking);
        Assert.Equal("Hello Achim!", L.line.text);
        Assert.Equal("ListLeft/Melissa", Shown());
        // Continuing before AllowSkipToNext fires no trigger, so a line cannot be skipped until
        // the panel allows it.
        L.panel.ContinueConversation();
        Assert.Empty(Anim.firedTriggers);
        L.panel.AllowSkipToNext();
        Click();
        Assert.Equal("Hello Melissa!", L.line.text);
        Assert.Equal("ListRight/Achim", Shown());
        Click();
        // The completion behaviours hide the guide and show the action button, and the zone object
        // itself ends up inactive.
        Assert.False(Talking || g.activeSelf || z.activeSelf);
        Assert.True(L.touch.GetZone("Action").visible);
    }

    [Fact] // a key takes only its own rows, not those of a longer key that holds it
    public void ConversationTableTakesOnlyTheWholeKeysRows()
    {
        var rows = new ReadTable("conversation-keys").ReadConversation("Talk1");
        // Exactly one row comes back, and its message code is Line_1.
        Assert.Equal("Line_1", Assert.Single(rows).MessageCode);
    }

    [Fact]
    public void ConversationTriggerPlaysOnceForListedActorsAfterDelay()
    {
        Play(N.Melissa, N.Achim);
        var z = Obj();
        var t = Add<ConversationTrigger>(z, c => { c.key = "Example"; c.triggeredByActors = new[] { N.Achim }; c.isGeneric = true;
            c.playDelay = 0.5f; c.hideOnCompletion = false; });
        var box = On(z);
        // Melissa is not in triggeredByActors, so only Achim's entry counts; nothing plays before
        // the 0.5-second delay.
        In(M, box); In(Ac, box);
        Assert.False(Talking);
        Run(0.5f);
        Assert.Same(t, Current);
        Assert.Equal("ListLeft/Achim", Shown());
        L.panel.EndConversation();
        // The trigger plays only once: Achim's second entry, after the same delay, starts nothing.
        In(Ac, box); Run(0.5f);
        Assert.Null(Current);
    }

    [Fact]
    public void ListenersSceneStartAndTofuPlayTheirConversations()
    {
        Play(N.Achim, N.Melissa);
        GameObject z = Obj(), tofu = Obj("Tofu");
        Conversation c1 = Talk(z), c2 = Talk(z), c3 = Talk(z), c4 = Talk(z), tc = Talk(tofu);
        Zone(z, Add<PlayConversationOnEnter>(z, p => { p.conversation = c1; p.playOnTimesTriggered = 1; }),
            Add<PlayActorRestrictedConversationOnEnter>(z, p => { p.conversation = c2; p.limitToActors = new[] { N.Melissa }; }));
        var onUse = new[] { c3, c4 }.Select((c, i) => (MonoBehaviour)Add<PlayConversationOnInteraction>(z, p =>
            { p.conversation = c; p.limitToActor = true; p.actorLimitation = i == 0 ? N.Achim : N.Melissa; })).ToArray();
        Add<GenericInteraction>(z, g => g.listeners = onUse);
        var box = On(z);
        // c1 does not play on Achim's first entry, and its Achim-limited use conversation is c3.
        In(Ac, box);
        Assert.Null(Current);
        Act();
        Assert.Same(c3, Current);
        // Leaving and re-entering starts c1; Melissa's entry then starts c2, which is limited to
        // her.
        Out(Ac, box); In(Ac, box);
        Assert.Same(c1, Current);
        In(M, box);
        Assert.Same(c2, Current);

        var start = Add<SceneStartConversation>(Obj(), c => c.key = "Example");
        // The scene-start conversation begins one step after its object is switched on.
        start.gameObject.SetActive(true); Engine.Step();
        Assert.Same(start, Current);
        Add<TofuAnimator>(tofu, t => { t.targetPosition = Level.Obj("Spot", x: 3f).transform; t.startConversation = tc; t.clip = Level.Clip("steps"); });
        tofu.SetActive(true); Engine.Step();
        var a = tofu.GetComponent<Animator>();
        var src = tofu.GetComponent<AudioSource>();
        // The tofu walks with its step sound playing; after 2.1 seconds it sits, the sound has
        // stopped and its start conversation is running.
        Assert.True(a.GetBool("Walking") && src.isPlaying);
        Run(2.1f);
        Assert.True(a.GetBool("Sitting") && !src.isPlaying);
        Assert.Same(tc, Current);
    }

    [Fact]
    public void EndRunsCompletionBehavioursOnce()
    {
        Play(N.Melissa);
        GameObject g = Obj("Guide"), z = Obj();
        var pg = Add<PressButtonGuide>(g);
        var exit = Add<LevelExitOnConversationCompletion>(z, e => { e.levelToLoad = "P2.2"; e.parcoursToUnlock = 2.1f; e.exitSound = Level.Clip("bye", 3f); });
        var c = Talk(z, x => { x.completionBehaviours = new MonoBehaviour[] { exit, pg }; x.hideOnCompletion = false; });
        z.SetActive(true);
        c.PlayConversation();
        // Ending twice runs the completion behaviours once: progress becomes 21 from parcours 2.1
        // and one exit sound plays.
        L.panel.EndConversation(); L.panel.EndConversation();
        Assert.Equal(21, PlayerProgress.GetProgress());
        Assert.Single(z.GetComponent<AudioSource>().played);
        // With hideOnCompletion off, the zone object stays active, and the guide object is active
        // as well.
        Assert.True(g.activeSelf && z.activeSelf);
        Run(2.9f);
        // The new level is not yet loaded at 2.9 seconds and is loaded by 3.1.
        Loaded("P1.1");
        Run(0.2f);
        Loaded("P2.2");
    }

    [Fact]
    public void ZoneListenersActAndPhoneRingsOnce()
    {
        Play(N.Melissa);
        GameObject a = Obj("A"), b = Obj("B"), w = Obj("Waves"), z = Obj();
        b.SetActive(true);
        Add<Animator>(w);
        var wr = Add<SpriteRenderer>(w, x => x.enabled = false);
        var zr = Add<SpriteRenderer>(z);
        var src = Add<AudioSource>(z, x => x.clip = Level.Clip("ring"));
        Add<Animator>(z);
        Zone(z, Add<ActivateOnEnter>(z, x => x.targets = new[] { a }), Add<DeactivateOnExit>(z, x => x.targets = new[] { b }),
            Add<HideOnEnter>(z), Add<HideOnExit>(w), Add<Phone>(z, x => x.soundWaves = w));
        var box = On(z);
        In(M, box);
        // Entering activates A, leaves B active, hides the zone's own renderer and starts the
        // phone ringing with its waves shown.
        Assert.True(a.activeSelf && b.activeSelf && !zr.enabled);
        Assert.True(w.activeSelf && wr.enabled && z.GetComponent<Animator>().GetBool("Ringing"));
        Out(M, box);
        // Leaving deactivates B and hides the wave renderer through HideOnExit on the waves
        // object.
        Assert.False(b.activeSelf || wr.enabled);
        In(M, box);
        // Re-entering does not ring again, so the phone clip appears once in the played list.
        Assert.Single(src.played);
    }

    [Fact]
    public void ZoneCountsActorsOnceDelaysAndDeactivatesAsSet()
    {
        Play(N.Melissa, N.Achim);
        GameObject a = Obj("A"), z = Obj(), s = Obj("Stop"), z2 = Obj();
        var src = Add<AudioSource>(z);
        var au = Add<PlayAudioOnEnter>(z, p => { p.clip = Level.Clip("ring"); p.delay = 1f; });
        var t = Zone(z, Add<ActivateOnEnter>(z, x => x.targets = new[] { a }), au);
        t.autoDeactivate = PlayerTrigger.DeactivationTime.OnExit;
        t.deactivationDelay = 1f;
        Zone(s, Add<StopTimerOnEnter>(s, x => x.timerBehaviour = au));
        BoxCollider2D box = On(z), stop = On(s);
        // Melissa's second entry does not count again, so A, switched off by hand in between,
        // stays inactive.
        In(M, box); a.SetActive(false); In(M, box);
        Assert.False(a.activeSelf);
        // The stop zone halts the one-second audio delay, so nothing plays even after a full
        // second.
        In(M, stop); Run(1f);
        Assert.Empty(src.played);
        // Achim is a new actor in the zone, so his entry activates A again and starts the delay
        // anew; the ring plays one second later.
        In(Ac, box);
        Assert.True(a.activeSelf);
        Run(1f);
        Assert.Single(src.played);
        // With OnExit and a one-second delay, the zone is still active 0.9 seconds after Melissa
        // leaves and inactive by 1.1 seconds.
        Out(M, box); Run(0.9f);
        Assert.True(z.activeSelf);
        Run(0.2f);
        Assert.False(z.activeSelf);
        Add<PlayerTrigger>(z2);
        // A PlayerTrigger left at its default settings deactivates its object as soon as Melissa
        // enters.
        In(M, On(z2));
        Assert.False(z2.activeSelf);
    }

    [Fact]
    public void KeyAndEnoughActorsOpenLevelExit()
    {
        Play(N.Melissa, N.Achim);
        GameObject k = Obj("Badge"), e = Obj("Exit");
        Zone(k, Add<CollectKeyOnEnter>(k));
        Add<Trigger>(e, t => { t.NumActorsNeeded = 2; t.KeysNeeded = new[] { "Badge" }; t.UnlockParcours = 1.3f; t.LevelToLoad = "P1.4"; t.exitSound = Level.Clip("exit", 3f); });
        BoxCollider2D kb = On(k), eb = On(e);
        var src = e.GetComponent<AudioSource>();
        // One step lets the exit's trigger finish starting before actors enter.
        Engine.Step();
        In(M, kb); In(M, eb);
        // Melissa alone, even after collecting the Badge, does not meet NumActorsNeeded 2, so no
        // exit sound plays.
        Assert.Empty(src.played);
        In(Ac, eb);
        // Achim's entry completes the exit: parcours 1.3 is stored as 13, the exit sound plays
        // once and the new level loads between 2.9 and 3.1 seconds.
        Assert.Equal(13, PlayerProgress.GetProgress());
        Assert.Single(src.played);
        Run(2.9f);
        Loaded("P1.1");
        Run(0.2f);
        Loaded("P1.4");
    }

    [Fact]
    public void ExitSwitchDeniesUntilKeyAndExitsOnUse()
    {
        Play(N.Melissa);
        GameObject g = Obj("Locker"), e = Obj("ExitSwitch");
        Add<GenericInteraction>(g, x => x.listeners = new MonoBehaviour[] { Add<CollectKeyOnInteraction>(g, c => c.keyName = "Card") });
        var deny = Add<SwitchTriggeredConversation>(e, c => { c.key = "Example"; c.hideOnCompletion = false; });
        var t = Add<ExitSwitch>(e, x => { x.NumActorsNeeded = 3; x.KeysNeeded = new[] { "Card" }; x.LevelToLoad = "P1.6"; x.denyConversation = deny; });
        BoxCollider2D gb = On(g), eb = On(e);
        Engine.Step();
        // Only one actor is in play, and after a step the requirement of 3 reads back as 1.
        Assert.Equal(1, t.NumActorsNeeded);
        // Without the Card, pressing the exit switch starts the deny conversation.
        In(M, eb); Act(); Run(0.1f);
        Assert.Same(deny, Current);
        L.panel.EndConversation();
        Out(M, eb); In(M, gb); Act(); Out(M, gb);
        // With the Card collected, entering alone loads nothing, even after 2.1 seconds; a press
        // is needed, and the level loads 2.1 seconds after it.
        In(M, eb); Run(2.1f);
        Loaded("P1.1");
        Act(); Run(2.1f);
        Loaded("P1.6");
    }

    [Fact]
    public void MelissaOpensDoorWithKeyToNextLevel()
    {
        Play(N.Melissa);
        var k = Key(Door.Lock.Two);
        var d = Obj("Door");
        var src = d.AddComponent<AudioSource>();
        src.clip = Level.Clip("done", 1f);
        Add<Door>(d, x => { x.myLock = Door.Lock.Two; x.levelToLoad = "P3.1"; x.openDoorClip = Level.Clip("open"); x.LevelCompleteSource = src; });
        BoxCollider2D kb = k.GetComponent<BoxCollider2D>(), db = On(d);
        // Collecting the key plays one collect sound; 0.3 seconds later its collider and renderer
        // are off.
        In(M, kb); Act(); Out(M, kb);
        Assert.Single(k.GetComponent<AudioSource>().played);
        Run(0.3f);
        Assert.False(kb.enabled || k.renderer.enabled);
        In(M, db); Act();
        // The door plays its open clip on the level-complete source, and that clip is the only one
        // played there.
        Assert.Equal("open", src.played.Single().name);
        Run(1.5f);
        // The door is inactive after 1.5 seconds, and the next level is loaded 2.1 seconds after
        // that.
        Assert.False(d.activeSelf);
        Run(2.1f);
        Loaded("P3.1");
    }

    [Fact]
    public void DoorDeniesWrongKeyNoKeyAndOthersKeysPutBack()
    {
        Play(N.Melissa, N.Achim);
        DoorKey one = Key(Door.Lock.One), two = Key(Door.Lock.Two);
        GameObject cm = Obj("Comments"), d = Obj("Door");
        Conversation wrong = Talk(cm), none = Talk(cm, c => c.repeatable = true);
        cm.SetActive(true);
        var door = Add<Door>(d, x => { x.wrongDoorComment = wrong; x.noKeyComment = none; x.rattelDoorClip = new[] { Level.Clip("rattle", 0f) }; });
        d.SetActive(true);
        // Without any key, the door plays the no-key comment.
        door.Use(M);
        Assert.Same(none, Current);
        // Key two does not fit this door, so the wrong-door comment plays.
        two.Use(M); door.Use(M);
        Assert.Same(wrong, Current);
        // Taking key one puts key two back, with its renderer and collider on again, and hides key
        // one.
        Run(0.3f); one.Use(M); Run(0.3f);
        Assert.True(two.renderer.enabled && two.collider2D.enabled && !one.renderer.enabled);
        // Achim holds no key of his own, so he gets the repeatable no-key comment; the three
        // denials so far have each played a rattle.
        door.Use(Ac);
        Assert.Same(none, Current);
        Assert.Equal(3, d.GetComponent<AudioSource>().played.Count);
        // Melissa's key one opens the door, whose lock was left at its default, and the door
        // object is gone after 1.5 seconds.
        door.Use(M); Run(1.5f);
        Assert.False(d.activeSelf);
    }

    [Fact]
    public void OpenersOpenOnInteraction()
    {
        Play(N.Melissa);
        foreach (var type in new[] { typeof(DoorOpener), typeof(JanitorDoorOpener) })
        {
            var g = Obj("Door");
            // Both opener types are attached and configured the same way, so one pass of the loop
            // covers each.
            var opener = (MonoBehaviour)g.AddComponent(type);
            Add<GenericInteraction>(g, x => x.listeners = new[] { opener });
            var box = On(g);
            In(M, box); Act(); Out(M, box);
            // One press sets the Open flag on the Animator and switches the opener's box collider
            // off.
            Assert.True(g.GetComponent<Animator>().GetBool("Open") && !box.enabled);
        }
    }
}
