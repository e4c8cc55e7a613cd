/*
 * Exercises scene objects and small helpers by building GameObjects in code, wiring their
 * components through setup lambdas, then driving them with collisions, trigger entries, actor
 * selection, button presses and timed runs. Each test makes its own Level, either through Lvl or
 * directly, so actors and the conversation panel start fresh. The shared helpers only create
 * objects or read state, such as the panel Animator's Conversation flag or a transform's z angle.
 * Timed checks use run lengths just below or just above a behaviour's delay to pin down when a
 * change happens. The last tests cover stored player progress, premultiplied textures and a path
 * enumerator that walks its points back and forth.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using N = Actor.Name;
using static Level;

public class ObjectTests : GameTest
{
    /// <summary>
    /// Adds every named actor at x 0 and starts the level with the first name as the active actor;
    /// an empty call fails on names[0] with an IndexOutOfRangeException.
    /// </summary>
    static Level Lvl(params N[] names)
    {
        var l = new Level();
        foreach (N n in names) l.AddActor(n, 0f);
        l.Start(names[0]);
        return l;
    }

    /// <summary>
    /// The message goes to the scripts on the actor's GameObject, with c as the collider that was
    /// struck, so the hit runs through the actor's own collision handling rather than calling the
    /// object directly.
    /// </summary>
    static void Hit(Component a, Collider2D c) => a.SendMessage("OnCollisionEnter2D", new Collision2D(c));
    static bool Talking(Level l) => l.panel.GetComponent<Animator>().GetBool("Conversation");
    /// <summary>
    /// Unity reports Euler angles in the range 0 to 360, so a value such as 320 means a tilt of 40
    /// degrees in the negative direction.
    /// </summary>
    static float Z(GameObject go) => go.transform.rotation.eulerAngles.z;
    static Conversation Convo() => Make<Conversation>("Convo", c => c.key = "Example");

    /// <summary>
    /// Places the guide at x 5 with a one-unit square sprite, so later checks can measure moves
    /// away from and back to x 5.
    /// </summary>
    static T Guide<T>(System.Action<T> s = null) where T : AbstractVisualGuide
    {
        var g = Obj("Guide", null, x: 5f);
        Add<SpriteRenderer>(g, r => r.sprite = Square(1f));
        return Add(g, s);
    }

    /// <summary>
    /// The caller's setup runs while the object is still inactive, so its components are configured
    /// before activation; the trigger box is added only after the object is switched on.
    /// </summary>
    static BoxCollider2D Area(System.Action<GameObject> setup)
    {
        var go = Obj("Area");
        setup(go);
        go.SetActive(true);
        return Add<BoxCollider2D>(go, b => b.isTrigger = true);
    }

    [Fact]
    public void ContainerTalksOnAchimsThirdHitAndMelissaClosesIt()
    {
        var l = Lvl(N.Achim, N.Melissa);
        var go = Obj("Container");
        BoxCollider2D box = Add<BoxCollider2D>(go), platform = Box("Platform", 0f, 2f, 1f, 1f, true);
        Add<ContainerController>(go, c => { c.platformTrigger = platform; c.rattleClip = Clip("r"); c.closeContainerConvo = Convo(); });
        go.SetActive(true);
        // Activating the container has already switched the platform collider off, and it stays
        // off until Melissa's hit.
        Assert.False(platform.enabled);
        // Each of Achim's three hits switches the container's collider off, and 1.1 seconds later
        // it is back on; no conversation starts until the third hit.
        for (int i = 0; i < 3; i++)
        {
            Assert.False(Talking(l));
            Hit(l.actors[N.Achim], box);
            Assert.False(box.enabled);
            Run(1.1f);
            Assert.True(box.enabled);
        }
        Assert.True(Talking(l));
        // After three hits the container rests at 38.5 degrees, with one rattle played per hit.
        Assert.Equal(38.5f, Z(go), 2);
        Assert.Equal(3, go.GetComponent<AudioSource>().played.Count);
        // Melissa's hit switches off both the container and platform colliders; one second later
        // the container has turned to 83 degrees and the platform collider is on again.
        Hit(l.actors[N.Melissa], box);
        Assert.False(box.enabled || platform.enabled);
        Run(1f);
        Assert.Equal(83f, Z(go), 2);
        Assert.True(platform.enabled);
    }

    [Fact]
    public void PictureMoneyLandsAndWindowSwingsEveryHit()
    {
        var a = Lvl(N.Achim).actors[N.Achim];
        GameObject money = Obj("Money", null, x: 5f, y: 3f), pic = Obj("Picture"), win = Obj("Window");
        BoxCollider2D coin = Add<BoxCollider2D>(money, b => b.enabled = false), frame = Add<BoxCollider2D>(pic), pane = Add<BoxCollider2D>(win);
        var check = Obj("Check", money.transform, y: -0.5f).transform;
        Add<AudioSource>(pic);
        var src = Add<AudioSource>(win);
        Add<PictureController>(pic, p => { p.money = money; p.groundCheck = check; p.whatIsGround = 1 << GroundLayer; });
        Add<WindowController>(win, w => w.clip = Clip("creak"));
        pic.SetActive(true);
        win.SetActive(true);
        // The first hit shows the money and switches the frame collider off; one second later the
        // picture hangs at 320 degrees, that is, 40 degrees the other way.
        Hit(a, frame);
        Assert.True(money.activeSelf);
        Assert.False(frame.enabled);
        Run(1f);
        Assert.Equal(320f, Z(pic), 0);
        Assert.False(coin.enabled);
        // the money falls onto the ground
        money.transform.position = new Vector3(5f, 0f, 0f);
        // The ground check sits 0.5 below the money, so at y 0 it is inside the ground layer mask;
        // 1.1 seconds later the coin and the frame can both be hit again.
        Run(1.1f);
        Assert.True(coin.enabled && frame.enabled);
        // Each hit swings the window and plays the creak again, so two hits leave two entries in
        // the source's played list.
        Hit(a, pane);
        Run(0.3f);
        Assert.Equal(256f, Z(win), 2);
        Hit(a, pane);
        Assert.Equal(2, src.played.Count);
    }

    [Fact]
    public void RoadSignBouncesUnlessPushedByActorFacingLeft()
    {
        var l = Lvl(N.Achim);
        var a = l.actors[N.Achim];
        var sand = Box("Sand", 3f, 0f, 1f, 1f, false);
        GameObject hint = Obj("Hint"), go = Obj("Sign");
        hint.SetActive(true);
        var box = Add<BoxCollider2D>(go, b => b.isTrigger = true);
        var src = Add<AudioSource>(go);
        AudioClip bump = Clip("hit"), push = Clip("push");
        Add<RoadSignController>(go, r => { r.sand = sand.gameObject; r.conversationBeforeDrop = hint; r.conversationAfterDrop = Convo(); r.hitSign = bump; r.pushSign = push; });
        go.SetActive(true);
        // Entering while Achim still faces his default direction counts only as a bump: the box
        // returns after 1.1 seconds, and the sand, the hint and the absence of any conversation
        // stay as they were.
        Enter(a, box);
        Assert.False(box.enabled);
        Run(1.1f);
        Assert.True(box.enabled && sand.enabled && hint.activeSelf);
        Assert.False(Talking(l));
        // Achim turns left, then pushes
        Input.SetAxis("Horizontal", -1f);
        // One engine step lets the actor read the new axis value, so he faces left when he enters
        // the sign's trigger.
        Engine.Step();
        Enter(a, box);
        // Pushing hides the pre-drop hint at once; after 1.1 seconds the sign lies at 87 degrees,
        // the sand and sign colliders are off, and the after-drop conversation is running.
        Assert.False(hint.activeSelf);
        Run(1.1f);
        Assert.Equal(87f, Z(go), 2);
        Assert.False(sand.enabled || box.enabled);
        Assert.True(Talking(l));
        // Played clips are compared in order: the bump from the first entry, then the push.
        Assert.Equal(new[] { bump, push }, src.played);
    }

    [Fact]
    public void BatHearerSeesWavesAndReaderReadsSign()
    {
        var l = new Level();
        // Melissa can read and Achim hears like a bat; Start without arguments begins with neither
        // selected explicitly, so the first selection below sets the state.
        l.AddActor(N.Melissa, 0f).canRead = true;
        l.AddActor(N.Achim, 1f).canHearLikeABat = true;
        l.Start();
        GameObject wave = Obj("Wave"), over = Obj("Overlay"), sign = Obj("Sign");
        var anim = Add<Animator>(wave);
        SpriteRenderer wr = Add<SpriteRenderer>(wave), or = Add<SpriteRenderer>(over), sr = Add<SpriteRenderer>(sign);
        Add<SoundWaveController>(wave);
        Add<LightSwitchOverlay>(over);
        Add<ReadabilityController>(sign, r => r.localization = l.localization);
        foreach (GameObject go in new[] { wave, over, sign }) go.SetActive(true);
        Assert.False(wr.enabled || anim.enabled || or.enabled);
        // Selecting Achim switches on the wave renderer, its Animator and the overlay, starts
        // exactly one iTween on the overlay, and leaves the sign in its unreadable sprite.
        l.actorMenu.SelectAchim();
        Assert.True(wr.enabled && anim.enabled && or.enabled);
        Assert.Equal(1, iTween.Count(over));
        Assert.Equal("school-obfuscated", sr.sprite.name);
        // Selecting Melissa reverses each of these, removes the overlay tween and shows the sign
        // in the level's English localization.
        l.actorMenu.SelectMelissa();
        Assert.False(wr.enabled || anim.enabled || or.enabled);
        Assert.Equal(0, iTween.Count(over));
        Assert.Equal("school-english", sr.sprite.name);
    }

    [Fact]
    public void SignReadsInFrenchOrElseGermanAndObfuscatesAgain()
    {
        // Each loop builds a new sign with its own Localization, so the two languages do not share
        // state; French has its own sprite, while Italian falls back to the German one.
        foreach (string lang in new[] { "French", "Italian" })
        {
            var go = Obj("Sign");
            var sr = Add<SpriteRenderer>(go);
            var rc = Add<ReadabilityController>(go, r => r.localization = Make<Localization>());
            go.SetActive(true);
            rc.localization.ActiveLanguage = lang;
            rc.CurrentState = ReadabilityController.State.Readable;
            Assert.Equal(lang == "French" ? "school-french" : "school-german", sr.sprite.name);
            rc.CurrentState = ReadabilityController.State.Obfuscated;
            Assert.Equal("school-obfuscated", sr.sprite.name);
        }
    }

    [Fact]
    public void ActionHintLoopsAboveActionButtonUntilUsed()
    {
        var l = Lvl(N.Melissa);
        var g = Guide<ActionButtonGuide>(x => x.sceneManager = l.sceneManager);
        var area = Area(go =>
        {
            // The same guide listens to the zone and to the interaction, so it learns both when
            // Melissa enters and when she presses Fire1; Never keeps the zone active while she
            // stays inside.
            Add<PlayerTrigger>(go, t => { t.listeners = new MonoBehaviour[] { g }; t.autoDeactivate = PlayerTrigger.DeactivationTime.Never; });
            Add<GenericInteraction>(go, t => t.listeners = new MonoBehaviour[] { g });
        });
        Enter(l.actors[N.Melissa], area);
        // After 4.5 seconds the looping hint is lined up with the action button's x to three
        // decimals, sits above it and is fully opaque.
        Run(4.5f);
        Vector3 p = l.input.ActionButtonPos, pos = g.transform.position;
        Assert.Equal(p.x, pos.x, 3);
        Assert.True(pos.y > p.y);
        Assert.Equal(1f, g.renderer.material.color.a);
        Input.PressButton("Fire1");
        Engine.Step();
        // The press does not hide the guide in the same step; 0.4 seconds later it is inactive.
        Assert.True(g.gameObject.activeSelf);
        Run(0.4f);
        Assert.False(g.gameObject.activeSelf);
    }

    [Fact]
    public void HintsEndOnAchimChoiceActorEntryAndLevelExit()
    {
        var l = Lvl(N.Melissa, N.Achim);
        var a = l.actors[N.Achim];
        var b = Guide<ActorButtonGuide>();
        var w = Guide<WalkingGuide>();
        var x = Guide<ActionButtonGuide>(s => s.sceneManager = l.sceneManager);
        var zone = Area(go => Add<PlayerTrigger>(go, t => t.listeners = new MonoBehaviour[] { w }));
        var exit = Area(go => Add<Trigger>(go));
        var all = new AbstractVisualGuide[] { b, w, x };
        // All three guides start without any trigger; after two seconds the walking guide has
        // moved left of its x 5 start.
        foreach (var v in all) v.Execute();
        Run(2f);
        Assert.True(w.transform.position.x < 5f);
        // Choosing Melissa returns the walking guide to exactly x 5 within 1.2 seconds and leaves
        // all three guides active.
        l.actorMenu.SelectMelissa();
        Run(1.2f);
        Assert.Equal(5f, w.transform.position.x);
        Assert.True(all.All(v => v.gameObject.activeSelf));
        // After Achim is chosen and enters the walking guide's zone, only the action button guide
        // is still active 0.4 seconds later; entering the level exit trigger then ends that one
        // too.
        l.actorMenu.SelectAchim();
        Enter(a, zone);
        Run(0.4f);
        Assert.Equal(new[] { false, false, true }, all.Select(v => v.gameObject.activeSelf));
        Enter(a, exit);
        Run(0.4f);
        Assert.False(x.gameObject.activeSelf);
    }

    [Fact]
    public void ConversationLevelExitStoresProgressAndLoadsLevel()
    {
        var l = Lvl(N.Melissa);
        var go = Obj("Talk");
        // A parcours of 1.3 is stored as 13, as the progress checks below show.
        var e = Add<LevelExitOnConversationCompletion>(go, x => { x.levelToLoad = "P1.3"; x.parcoursToUnlock = 1.3f; });
        Add<Conversation>(go, x => { x.key = "Example"; x.completionBehaviours = new MonoBehaviour[] { e }; });
        go.SetActive(true);
        go.GetComponent<Conversation>().PlayConversation();
        // Playing the conversation stores nothing; progress and the current level are written only
        // when the panel ends it, and the level loads about two seconds after that.
        Assert.False(PlayerProgress.HasProgress());
        l.panel.EndConversation();
        Assert.Equal(13, PlayerProgress.GetProgress());
        Assert.Equal(13, PlayerProgress.GetCurrentLevel());
        Run(2.1f);
        Assert.Equal("P1.3", Application.loadedLevelName);
    }

    [Fact]
    public void ProgressOnlyGrowsWhileCurrentLevelFollowsReplays()
    {
        // Storage converts 2.3 to 23 and 1.9 to 19. Stored progress keeps the larger value, 23,
        // while the current level follows the latest call, 19.
        PlayerProgress.SetProgress(ProgressConverter.ConvertForStorage(2.3f));
        PlayerProgress.SetProgress(ProgressConverter.ConvertForStorage(1.9f));
        Assert.Equal(23, PlayerProgress.GetProgress());
        Assert.Equal(19, PlayerProgress.GetCurrentLevel());
        // Passing false raises progress to 30 without moving the current level; level 30 is
        // unlocked and 31 is not, and 30 converts back to 3.0.
        PlayerProgress.SetProgress(30, false);
        Assert.Equal(19, PlayerProgress.GetCurrentLevel());
        Assert.True(PlayerProgress.IsLevelUnlocked(30));
        Assert.False(PlayerProgress.IsLevelUnlocked(31));
        Assert.Equal(3f, ProgressConverter.ConvertForUse(30), 4);
        // After Clear there is no progress and the current level reads as -1.
        PlayerProgress.Clear();
        Assert.False(PlayerProgress.HasProgress());
        Assert.Equal(-1, PlayerProgress.GetCurrentLevel());
    }

    [Fact]
    public void HelpersSetOpacitySortingAndFrameRate()
    {
        GameObject go = Obj("Fx"), ps = Obj("Particles");
        var sr = Add<SpriteRenderer>(go, r => r.color = new Color(1f, 0f, 0f));
        Add<OpacityController>(go, o => o.opacity = 0.3f);
        Add<InitPhoneFPS>(go, f => f.FrameRate = 30);
        var pr = Add<Renderer>(ps);
        Add<ParticleSystem>(ps);
        var s = Add<ParticleSorter>(ps, p => { p.layer = 3; p.order = 7; });
        go.SetActive(true);
        ps.SetActive(true);
        // An opacity of 0.3 replaces only the alpha, so red stays (1, 0, 0) with alpha 0.3; the
        // frame rate helper sets the application target of 30 on activation.
        Assert.Equal(new Color(1f, 0f, 0f, 0.3f), sr.color);
        Assert.Equal(30, Application.targetFrameRate);
        // The sorter writes layer 3 and order 7 only after one engine step; with calibrate set,
        // the next step writes order 7 again after it was reset to 0 by hand.
        Engine.Step();
        Assert.Equal(new[] { 3, 7 }, new[] { pr.sortingLayerID, pr.sortingOrder });
        pr.sortingOrder = 0;
        s.calibrate = true;
        Engine.Step();
        Assert.Equal(7, pr.sortingOrder);
    }

    [Fact]
    public void TexturePremultipliesAlphaAndPathGoesBackAndForth()
    {
        var src = new Texture2D(2, 1);
        src.SetPixels(new[] { new Color(1f, 0.5f, 0f, 0.5f), new Color(0.2f, 0.4f, 1f, 1f) });
        var t = TextureConverter.ConvertToPremultipliedAlpha(src);
        // Each colour channel is multiplied by alpha, so (1, 0.5, 0, 0.5) becomes (0.5, 0.25, 0,
        // 0.5), while an opaque pixel is unchanged. The source keeps its red of 1, and the result
        // keeps its 2 by 1 size.
        Assert.Equal(new[] { new Color(0.5f, 0.25f, 0f, 0.5f), new Color(0.2f, 0.4f, 1f, 1f) }, t.GetPixels());
        Assert.Equal(new[] { 2, 1, 1 }, new[] { t.width, t.height, (int)src.GetPixels()[0].r });
        // Builds a path from one object per character and concatenates the names of at most six
        // enumerated points, so an endless enumerator still ends.
        System.Func<string, string> walk = names =>
        {
            var e = Make<PathDefinition>("Path", d => d.Points = names.Select(n => Obj(n.ToString()).transform).ToArray()).GetPathEnumerator();
            string s = "";
            for (int i = 0; i < 6 && e.MoveNext(); i++) s += e.Current.name;
            return s;
        };
        // Three points walk A, B, C, then back through B to A and on to B; a single point repeats
        // itself; an empty path yields nothing on the first MoveNext.
        Assert.Equal(new[] { "ABCBAB", "AAAAAA", "" }, new[] { walk("ABC"), walk("A"), walk("") });
    }
}
