/*
 * Tests switches, interactions, traffic lights, pressure plates and a lift by building each part
 * with On, Trigger and Plate, wiring listeners by hand and then using them through trigger entries
 * plus a Fire1 press or through direct Use calls. xUnit builds a new class instance for each test,
 * so the shared fields and the level hold only the current test's objects. Crossing and BuildLift
 * fill those fields and end by starting the level, so the test adds its actors first. Timing
 * checks chain GreenAfter or Level.Run calls whose durations add up, so each threshold is read
 * from the sum of the earlier runs.
 */
using System;
using UnityEngine;
using Xunit;
using static Actor.Name;

public class SwitchTests : GameTest
{
    readonly Level level = new Level();
    TrafficLightSwitch a, b;
    TrafficLight light;
    CrossingDetector det;
    LiftButton up, down;
    BoxCollider2D cabin;
    readonly LiftDoor[] doors = new LiftDoor[3];
    readonly SpriteRenderer[] lamps = new SpriteRenderer[3];

    /// <summary>
    /// The extra component types go on before T, so T's setup can already find them; the object is
    /// switched on only after T is configured.
    /// </summary>
    static T On<T>(string n, Action<T> s = null, params Type[] with) where T : Component
    {
        GameObject go = Level.Obj(n);
        foreach (Type t in with) go.AddComponent(t);
        T c = Level.Add(go, s);
        go.SetActive(true);
        return c;
    }

    /// <summary>
    /// The PlayerTrigger never deactivates itself and forwards entries to l; the box collider added
    /// after it is the trigger area that tests enter and exit.
    /// </summary>
    static BoxCollider2D Trigger(GameObject go, MonoBehaviour l)
    {
        Level.Add<PlayerTrigger>(go, t => { t.autoDeactivate = PlayerTrigger.DeactivationTime.Never; t.listeners = L(l); });
        return Level.Add<BoxCollider2D>(go, c => c.isTrigger = true);
    }

    static MonoBehaviour[] L(params MonoBehaviour[] l) { return l; }
    /// <summary>
    /// One engine step after the press lets listeners see the button in the same update.
    /// </summary>
    static void Press() { Input.PressButton("Fire1"); Engine.Step(); }
    static bool On(Component c, string b) { return c.GetComponent<Animator>().GetBool(b); }
    static bool Enabled(Component c) { return c.collider2D.enabled; }
    static bool Shown(Component c) { return c.gameObject.activeSelf; }
    Actor Add(Actor.Name n) { return level.AddActor(n, 0f); }
    int Lines() { return level.panel.GetComponent<AudioSource>().played.Count; }
    /// <summary>
    /// Each call first runs the clock for s more seconds, so calls in a chain add up:
    /// GreenAfter(1.9f) and then GreenAfter(0.1f) check the light at 1.9 and at 2.0 seconds.
    /// </summary>
    bool GreenAfter(float s) { Level.Run(s); return On(light, "Green"); }

    [Fact]
    public void ActorTogglesSwitch()
    {
        Actor m = Add(Melissa);
        var lamp = On<LightSwitchListener>("Lamp", null, typeof(Animator));
        var dark = On<DarkOverlayListener>("Dark");
        var overlay = On<LightSwitchOverlay>("Overlay", null, typeof(SpriteRenderer));
        var street = On<StreetBlocker>("Street", null, typeof(BoxCollider2D));
        var hum = On<SwitchTriggeredSound>("Hum", s => { s.activationClip = Level.Clip("on"); s.deactivationClip = Level.Clip("off"); }, typeof(AudioSource));
        var sw = On<Switch>("Switch", s => s.listeners = L(lamp, dark, overlay, street, hum), typeof(BoxCollider2D), typeof(Animator));
        level.Start();
        // The first press turns the lamp and switch on, hides the dark and overlay objects and
        // switches the street collider off; the second press turns all of these back.
        Level.Enter(m, sw.collider2D); Press();
        Assert.True(On(lamp, "SwitchOn") && On(sw, "SwitchOn"));
        Assert.False(Shown(dark) || Shown(overlay) || Enabled(street));
        Press();
        Assert.False(On(lamp, "SwitchOn") || On(sw, "SwitchOn"));
        Assert.True(Shown(dark) && Shown(overlay) && Enabled(street));
        // The sound listener plays its activation clip for the first press and its deactivation
        // clip for the second.
        Assert.Equal("on off", string.Join(" ", hum.GetComponent<AudioSource>().played));
    }

    [Fact]
    public void InitialStateDisableOnUseOneWayListener()
    {
        Actor m = Add(Melissa);
        var green = On<TrafficLight>("Light", null, typeof(Animator));
        var once = On<SimpleDeactivation>("Once");
        var talk = On<SwitchTriggeredConversation>("Talk", c => { c.key = "Example"; c.repeatable = true; });
        // Switch A starts On and passes that state to its listeners at level start, so the light
        // is green and the one-way object is already hidden.
        var sa = On<Switch>("A", s => { s.initialState = Switch.State.On; s.listeners = L(green, once); });
        var sb = On<Switch>("B", s => { s.disableOnUse = true; s.listeners = L(green); });
        var sc = On<Switch>("C", s => s.listeners = L(talk));
        level.Start();
        Assert.True(On(green, "Green") && !Shown(once));
        // Turning A off makes the light not green, yet the SimpleDeactivation object stays hidden.
        sa.Use(m);
        Assert.False(On(green, "Green") || Shown(once));
        // Using B, with disableOnUse set, turns the light green again and hides B's own object.
        sb.Use(m);
        Assert.True(On(green, "Green") && !Shown(sb));
        // The conversation is repeatable, so each use plays a line; this is counted through the
        // panel's AudioSource.
        sc.Use(m); sc.Use(m);
        Assert.Equal(2, Lines());
    }

    [Fact]
    public void ActorUsesGenericInteraction()
    {
        Actor m = Add(Melissa);
        var gate = On<BoxCollider2D>("Gate");
        var talk = On<Conversation>("Talk", c => c.key = "Example");
        GameObject rubble = Level.Obj("Rubble"), door = Level.Obj("Door"), box = Level.Obj("Box");
        rubble.SetActive(true);
        var src = Level.Add<AudioSource>(box);
        Level.Add<HideOnInteraction>(box, h => h.targets = new[] { rubble });
        Level.Add<ShowOnInteraction>(box, s => s.targets = new[] { door });
        Level.Add<EnableCollidersOnInteraction>(box, e => e.targets = new[] { gate.gameObject });
        Level.Add<PlaySoundOnInteraction>(box, p => { p.source = src; p.interactionClip = new[] { Level.Clip("creak") }; });
        Level.Add<PlayConversationOnInteraction>(box, p => p.conversation = talk);
        Level.Add<CollectKeyOnInteraction>(box, k => k.keyName = "Bone");
        // The interaction's listeners are whatever MonoBehaviours the box holds at setup time, so
        // one use reaches the hide, show, collider, sound, conversation and key listeners added
        // above.
        Level.Add<GenericInteraction>(box, g => g.listeners = box.GetComponents<MonoBehaviour>());
        var area = Level.Add<BoxCollider2D>(box);
        box.SetActive(true);
        // The gate collider is off before any interaction and is switched on by the use below.
        Assert.False(gate.enabled);
        level.Start();
        Level.Enter(m, area); Press();
        Assert.True(!rubble.activeSelf && door.activeSelf && gate.enabled && box.activeSelf && ItemCache.HasKey("Bone"));
        Assert.True(src.played.Count == 1 && On(level.panel, "Conversation"));
    }

    [Fact]
    public void UntargetedListenersLimitedConversation()
    {
        Actor m = Add(Melissa), j = Add(Achim);
        var talk = On<Conversation>("Talk", c => { c.key = "Example"; c.isGeneric = true; });
        GameObject hidden = Level.Obj("Hidden"), crate = Level.Obj("Crate");
        // None of these listeners gets targets or a key name, so each acts on its own object: the
        // crate hides itself, the hidden object shows itself and the key is stored under the
        // object's name, Crate.
        var ls = L(Level.Add<HideOnInteraction>(crate), Level.Add<ShowOnInteraction>(hidden), Level.Add<CollectKeyOnInteraction>(crate),
            Level.Add<PlayConversationOnInteraction>(crate, p => { p.conversation = talk; p.limitToActor = true; p.actorLimitation = Achim; }));
        var gi = Level.Add<GenericInteraction>(crate, g => g.listeners = ls);
        crate.SetActive(true);
        level.Start();
        gi.Use(m);
        // Melissa's use runs every listener except the conversation, which is limited to Achim, so
        // no line plays.
        Assert.True(!crate.activeSelf && hidden.activeSelf && ItemCache.HasKey("Crate") && Lines() == 0);
        // The crate object is already inactive here, yet the direct Use call still reaches Achim's
        // conversation, which shows him in the left list and not Melissa.
        gi.Use(j);
        Assert.True(Shown(level.panel.listLeft.Find("Achim")) && !Shown(level.panel.listLeft.Find("Melissa")));
    }

    void Crossing()
    {
        // The detector collider starts off and is switched on only during the green phase; each
        // button lists the other, the light and the detector, and each knows the other button's
        // collider.
        light = On<TrafficLight>("Light", null, typeof(Animator));
        det = On<CrossingDetector>("Crossing", null, typeof(BoxCollider2D));
        det.collider2D.enabled = false;
        Type[] t = { typeof(BoxCollider2D), typeof(Animator), typeof(AudioSource) };
        a = On<TrafficLightSwitch>("ButtonA", s => s.buttonSound = Level.Clip("beep"), t);
        b = On<TrafficLightSwitch>("ButtonB", null, t);
        a.otherButtonCollider = b.collider2D; b.otherButtonCollider = a.collider2D;
        a.listeners = L(b, light, det); b.listeners = L(a, light, det);
        level.Start();
    }

    [Fact]
    public void ButtonRunsLightPhase()
    {
        Actor m = Add(Melissa);
        Crossing();
        // One press gives one beep, fires Waiting on the other button, and switches both button
        // colliders off.
        Level.Enter(m, a.collider2D); Press();
        Assert.Single(a.GetComponent<AudioSource>().played);
        Assert.Contains("Waiting", b.GetComponent<Animator>().firedTriggers);
        // The light stays red at 1.9 seconds and turns green at 2.0, with the detector on; it is
        // still green at 11.9 seconds and red at 12.0, when the detector goes off and both buttons
        // come back.
        Assert.False(Enabled(a) || Enabled(b) || GreenAfter(1.9f));
        Assert.True(GreenAfter(0.1f) && Enabled(det) && GreenAfter(9.9f));
        Assert.False(GreenAfter(0.1f) || Enabled(det) || !Enabled(a) || !Enabled(b));
    }

    [Fact]
    public void CrowdedCrossingHoldsGreenLaterPhaseShorter()
    {
        Actor m = Add(Melissa), j = Add(Achim);
        Crossing();
        a.Use(m);
        Level.Run(1f);
        // During the two-second wait, further presses on either button do not fire a second
        // trigger on B.
        b.Use(m); a.Use(m);
        Assert.Single(b.GetComponent<Animator>().firedTriggers);
        Level.Run(1f);
        var d = det.collider2D;
        var feet = Level.Add<CircleCollider2D>(m.gameObject);
        // Melissa's actor collider and a separate circle collider on her object both enter the
        // detector, then Achim enters and Melissa's actor collider leaves.
        Level.Enter(m, d); d.SendMessage("OnTriggerEnter2D", feet); Level.Enter(j, d); Level.Exit(m, d);
        // At 12 seconds, when the light would otherwise have ended, it is still green because
        // colliders remain inside; it stays green ten seconds after Achim leaves, while the circle
        // collider is still in.
        Assert.True(GreenAfter(10f));
        Level.Exit(j, d);
        Assert.True(GreenAfter(10f));
        d.SendMessage("OnTriggerExit2D", feet);
        // Once the last collider leaves, green lasts 9.9 more seconds and ends at 10.0.
        Assert.True(GreenAfter(9.9f) && !GreenAfter(0.1f));
        b.Use(m);
        // The next cycle ends 7 seconds after its press, against 12 seconds for the first one.
        Assert.True(GreenAfter(6.9f) && !GreenAfter(0.1f));
    }

    StreetBlocker Plate(Action<PressureTriggerListener> s, out BoxCollider2D area)
    {
        var street = On<StreetBlocker>("Street", null, typeof(BoxCollider2D));
        GameObject go = Level.Obj("Plate");
        // The plate's PressureTriggerListener receives the zone events and drives the street
        // blocker; s adjusts the listener before the plate object is activated.
        area = Trigger(go, Level.Add<PressureTriggerListener>(go, p => { p.listeners = L(street); s(p); }));
        go.SetActive(true);
        return street;
    }

    [Fact]
    public void TwoActorsOnPlateOpenStreet()
    {
        Actor m = Add(Melissa), j = Add(Achim);
        var street = Plate(p => p.actorsNeeded = 2, out var area);
        level.Start();
        Level.Enter(m, area);
        // With actorsNeeded at 2, one actor on the plate leaves the street collider on; a second
        // actor switches it off, and when one leaves it is on again.
        Assert.True(Enabled(street));
        Level.Enter(j, area);
        Assert.False(Enabled(street));
        Level.Exit(m, area);
        Assert.True(Enabled(street));
    }

    [Fact]
    public void PlateNeedsPowerPressureSwitchNeedsMass()
    {
        Actor[] all = { Add(Melissa), Add(Achim), Add(Jan) };
        var street = Plate(p => p.actorsNeeded = 2, out var area);
        var other = Plate(p => p.hasPower = false, out var dead);
        level.Start();
        // All three actors enter and one leaves; two remain, which is enough, so the street
        // collider stays off.
        foreach (Actor x in all) Level.Enter(x, area);
        Level.Exit(all[0], area);
        Assert.False(Enabled(street));
        // The unpowered plate ignores the actor, so its street collider stays on.
        Level.Enter(all[0], dead);
        Assert.True(Enabled(other));
        var ps = On<PressureSwitch>("Scale", s => { s.triggerMass = 2; s.listeners = L(other); });
        // A mass of 2 meets the triggerMass of 2 and switches the collider off; dropping to 1
        // switches it back on.
        ps.currentMass = 2f;
        Assert.False(Enabled(other));
        ps.currentMass = 1f;
        Assert.True(Enabled(other));
    }

    void BuildLift()
    {
        GameObject path = Level.Obj("Path");
        foreach (Lift.Floor f in Enum.GetValues(typeof(Lift.Floor)))
        {
            // Floors are 5 units apart: integer values 0, 1 and 2 give marker and shaft heights of
            // -5, 0 and 5.
            float y = 5f * ((int)f - 1);
            Level.Add<LiftFloorMarker>(Level.Obj("Marker", path.transform, y: y), k => k.floor = f);
            GameObject shaft = Level.Obj("Shaft", null, y: y);
            for (int i = 0; i < 2; i++)
            {
                // Two doors are placed at x -0.5 and 0.5, and the loop index chooses their
                // position; doors keeps only the second door of each floor.
                GameObject d = Level.Obj("Door", shaft.transform, x: i - 0.5f);
                Level.Add<SpriteRenderer>(d, r => r.sprite = Level.Square(1f));
                doors[(int)f] = Level.Add<LiftDoor>(d, l => l.doorPosition = (LiftDoor.Position)i);
            }
            Level.Add<LiftController>(shaft, c => c.floor = f);
            // Each floor's lamp renderer is stored by floor index, so the tests can check which
            // floor indicator is lit.
            lamps[(int)f] = Level.Add<SpriteRenderer>(shaft);
            Level.Add<FloorIndicator>(shaft, i => { i.floor = f; i.onState = lamps[(int)f]; });
            shaft.SetActive(true);
        }
        path.SetActive(true);
        GameObject cab = Level.Obj("Cabin");
        // The cabin's trigger area reports actors to a LiftTriggerListener, and LiftCabin follows
        // the floor markers under path.
        cabin = Trigger(cab, Level.Add<LiftTriggerListener>(cab));
        Level.Add<LiftCabin>(cab, c => c.path = path.transform);
        cab.SetActive(true);
        // Only the Up button gets a collider to enter; Down keeps its default direction, gets a
        // beep and is used through direct Use calls.
        up = On<LiftButton>("Up", l => l.direction = Lift.Direction.Up, typeof(BoxCollider2D));
        down = On<LiftButton>("Down", l => l.buttonSound = Level.Clip("beep"));
        level.Start();
    }

    [Fact]
    public void LiftCarriesActorUp()
    {
        Actor m = Add(Melissa);
        BuildLift();
        // The actor must be inside both the cabin and the Up button's area before the press; the
        // ride then disables input and sets SwitchOn on the button.
        Level.Enter(m, cabin); Level.Enter(m, up.collider2D); Press();
        Assert.True(!level.input.Enabled && On(up, "SwitchOn"));
        Level.Run(3f);
        // Three seconds in, the floor-1 lamp is off and the actor's collider is disabled while
        // riding.
        Assert.False(lamps[1].enabled || Enabled(m));
        Level.Run(3.5f);
        // By 6.5 seconds the actor is at y 5, no longer parented to the cabin, and has input and
        // collider back; the floor-2 lamp is lit and the floor-1 door is not open.
        Assert.Equal(5f, m.transform.position.y, 3);
        Assert.Null(m.transform.parent);
        Assert.True(level.input.Enabled && lamps[2].enabled && Enabled(m));
        Assert.False(On(up, "SwitchOn") || lamps[1].enabled || doors[1].status == LiftDoor.Status.Open);
        Assert.Equal(Lift.Floor.First, LiftCabin.currentFloor);
    }

    [Fact]
    public void LiftLeavesOthersIgnoresPressesRidingOrAtEnd()
    {
        Actor m = Add(Melissa), j = Add(Achim);
        BuildLift();
        Level.Enter(m, cabin); Level.Enter(j, cabin); Level.Exit(j, cabin);
        // Only Melissa is still in the cabin, so the downward ride carries her to y -5 and leaves
        // Achim at y 0.
        down.Use(m);
        Level.Run(1f);
        // The Up press one second into the ride is ignored, so after six more seconds Melissa is
        // still at the bottom.
        up.Use(m); Level.Run(6f);
        Assert.Equal(-5f, m.transform.position.y, 3);
        Assert.Equal(0f, j.transform.position.y, 3);
        // At the lowest floor, Down starts no ride: input stays enabled, and the Down button's
        // played list holds one beep across both presses.
        down.Use(m);
        Assert.True(level.input.Enabled && down.GetComponent<AudioSource>().played.Count == 1);
        up.Use(m);
        Assert.False(level.input.Enabled);
    }
}
