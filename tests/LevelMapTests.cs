/*
 * Tests for the level-map scene, each rebuilding it from code with Build and then driving it with
 * simulated clicks, touches and elapsed time. The assertions cover saved progress, which stations
 * and paths are active, where the selection arrow stands and which level gets loaded. Build must
 * run before At or Shown, because At assumes the camera has already been fitted to the 20-unit map
 * and Shown reads the arrays Build fills. Station i and paths[i] belong together, so their
 * activation is compared index by index.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelMapTests : GameTest
{
    Camera cam;
    LevelMapElement[] st;
    GameObject[] paths;
    Transform arrow;
    InputDownBehaviour pick;
    AudioSource src;
    /// <summary>
    /// Played clips are compared with this instance by reference, so the same object is handed to
    /// the picker in Build.
    /// </summary>
    readonly AudioClip sel = Level.Clip("select");

    // The level map scene: camera fitted to a 20-unit map, stations 2 units apart on y = 0, the arrow, the picker.
    void Build(float[] unlock, Action<LevelManager> setup, params float[] stations)
    {
        // Loading this name first makes Levelmap the current level name, so a test can tell
        // whether any later load happened.
        Application.LoadLevel("Levelmap");
        GameObject root = Level.Obj("Levelmap"), c = Level.Obj("Main Camera", root.transform, "MainCamera");
        cam = Level.Add<Camera>(c);
        // FitScreen sizes the camera to this 2000 by 1000 pixel map;
        // FitScreenMakesTheMapWidthFillTheScreen expects its width to span 20 world units.
        Level.Add<FitScreen>(c, f => { f.MainCamera = cam; f.Levelmap = Sprite.Create(null, new Rect(0f, 0f, 2000f, 1000f), new Vector2(0.5f, 0.5f)); });
        // setup runs after levelsToAlwaysUnlock is assigned, so a test can add debug flags on top
        // of the unlock list.
        Level.Add<LevelManager>(Level.Obj("LevelManager", root.transform), m => { m.levelsToAlwaysUnlock = unlock; if (setup != null) setup(m); });
        paths = stations.Select(p => Level.Obj("Path " + p, root.transform)).ToArray();
        st = stations.Select((p, i) =>
        {
            GameObject s = Level.Obj("Station " + p, root.transform, x: 2f * i);
            Level.Add<BoxCollider2D>(s);
            Level.Obj("Arrow Pivot", s.transform, y: 0.5f);
            return Level.Add<LevelMapElement>(s, e => { e.EntryParcours = p; e.objectsToUnlock = new[] { paths[i], null }; });
        }).ToArray();
        GameObject a = Level.Obj("Arrow", root.transform);
        arrow = a.transform;
        Level.Add<SpriteRenderer>(a, r => r.sprite = Level.Square(0.5f));
        Level.Add<Arrow>(a, x => { x.MapArrow = a; x.LevelStationScripts = st; });
        GameObject ui = Level.Obj("UI", root.transform);
        src = Level.Add<AudioSource>(ui);
        pick = Level.Add<InputDownBehaviour>(ui, b => { b.sceneLoader = Level.Add<SceneLoader>(ui); b.selectionSound = sel; });
        Level.Add<InputDownDetector>(ui, d => d.target = pick);
        // Nothing is active until here, so every component is configured before any of them wakes;
        // the Step then runs the first frame.
        root.SetActive(true);
        Engine.Step();
    }

    static Vector3 At(float x, float y = 0f)
    {
        // Maps world (x, y) to a screen point at width / 20 pixels per unit around the screen
        // centre; on a 1136-pixel-wide screen, At(2) gives x = 1136 * 0.6 = 681.6.
        return new Vector3(Screen.width * (0.5f + x / 20f), Screen.height / 2f + y * Screen.width / 20f);
    }

    void Shown(params bool[] shown)
    {
        Assert.Equal(shown, st.Select(s => s.gameObject.activeSelf));
        Assert.Equal(shown, paths.Select(p => p.activeSelf));
    }

    [Fact]
    public void FirstRunUnlocksUpToHighestListedLevelAndStartsAtLowest()
    {
        // The unlock list is out of order: progress follows its highest entry, 2.1 stored as 21,
        // and the current level follows the lowest, 1.1 stored as 11. Station 2.2 lies beyond 2.1
        // and stays hidden.
        Build(new[] { 1.2f, 2.1f, 1.1f }, null, 1.1f, 1.2f, 2.1f, 2.2f);
        Assert.Equal(21, PlayerProgress.GetProgress());
        Assert.Equal(11, PlayerProgress.GetCurrentLevel());
        Shown(true, true, true, false);
    }

    [Fact]
    public void SavedProgressIsKeptUnlessResetAndUnlockAllLastsOneAwake()
    {
        PlayerProgress.SetProgress(12);
        Build(new[] { 1.1f }, m => m.debugUnlockAll = true, 1.1f, 1.2f, 3.1f);
        Assert.Equal(12, PlayerProgress.GetProgress());
        Assert.Equal(12, PlayerProgress.GetCurrentLevel());
        // Station 3.1 lies past the saved progress of 12 but still shows, because this build sets
        // debugUnlockAll.
        Shown(true, true, true);

        Engine.UnloadAll();
        Build(new[] { 1.1f }, m => m.debugResetProgress = true, 1.1f, 1.2f, 3.1f);
        Assert.Equal(11, PlayerProgress.GetProgress());
        Assert.Equal(11, PlayerProgress.GetCurrentLevel());
        // The second build sets only debugResetProgress, so progress drops back to the single
        // listed level, 1.1, and only its station shows.
        Shown(true, false, false);
    }

    [Fact]
    public void ArrowStandsOneArrowHeightAboveCurrentStationsPivotAndBobs()
    {
        PlayerProgress.SetProgress(12);
        Build(new[] { 1.1f }, null, 1.1f, 1.2f);
        // Progress 12 makes station 1.2 at x = 2 current; its pivot sits at y = 0.5 and the arrow
        // sprite is 0.5 tall, so the arrow starts at y = 1.
        Assert.Equal(new Vector3(2f, 1f, 0f), arrow.position);
        Level.Run(0.7f);
        // After 0.7 seconds the arrow has sunk to 0.8, and after another 0.7 seconds it is back at
        // 1, with x unchanged throughout.
        Assert.Equal(0.8f, arrow.position.y, 0.01f);
        Level.Run(0.7f);
        Assert.Equal(1f, arrow.position.y, 0.01f);
        Assert.Equal(2f, arrow.position.x, 3);
    }

    [Fact]
    public void ClickOnStationPlaysSelectionAndLoadsItsLevel()
    {
        Build(new[] { 2.2f }, null, 1.1f, 2.2f);
        // Station 2.2 stands at x = 2, so this click lands 0.4 above its centre; 2.2 is the listed
        // unlock, so the station can be picked.
        Input.Click(At(2f, 0.4f));
        Engine.Step();
        Assert.Equal(new[] { sel }, src.played);
        Level.Run(2.1f);
        // The loaded scene is named P followed by the station's EntryParcours, and the load has
        // happened within 2.1 seconds of the click.
        Assert.Equal("P2.2", Application.loadedLevelName);
    }

    [Fact]
    public void OnlyNewPointersOnUnlockedStationsPickALevel()
    {
        Build(new[] { 1.1f }, null, 1.1f, 1.2f);
        Level.Box("Decoration", -4f, 0f, 1f, 1f, true);
        // The three clicks hit, in turn, a decoration collider at x = -4, the still-locked station
        // 1.2, and a point 0.8 above station 1.1, which the test expects to miss it.
        foreach (Vector3 p in new[] { At(-4f), At(2f), At(0f, 0.8f) })
        {
            Input.Click(p);
            Engine.Step();
        }
        // A Moved touch is not a new pointer, so even over an unlocked station nothing plays and
        // no level loads.
        Input.SetTouches(new Touch { position = At(0f), phase = TouchPhase.Moved });
        Level.Run(2.5f);
        Assert.Empty(src.played);
        Assert.Equal("Levelmap", Application.loadedLevelName);

        // A Began touch 0.4 to the right of station 1.1 does pick it.
        Input.SetTouches(new Touch { position = At(0.4f), phase = TouchPhase.Began });
        Level.Run(2.1f);
        Assert.Equal(new[] { sel }, src.played);
        Assert.Equal("P1.1", Application.loadedLevelName);
    }

    [Fact]
    public void ReturnToMenuPlaysButtonSoundAndLoadsMenu()
    {
        Build(new[] { 1.1f }, null, 1.1f);
        // soundManager is assigned only after Build; the click is expected on the UI AudioSource
        // because the picker lives on that same object.
        pick.soundManager = Level.Add<UISoundManager>(pick.gameObject, s => s.buttonClick = Level.Clip("click"));
        pick.ReturnToMenu();
        Level.Run(2.1f);
        Assert.Equal("click", src.played.Single().name);
        Assert.Equal("Menu", Application.loadedLevelName);
    }

    [Fact]
    public void FitScreenMakesTheMapWidthFillTheScreen()
    {
        Build(new[] { 1.1f }, null);
        // Measures the world width between the screen's left and right edges, which FitScreen must
        // make equal to the map's 20 units.
        Assert.Equal(20f, cam.ScreenToWorldPoint(new Vector3(Screen.width, 0f)).x - cam.ScreenToWorldPoint(Vector3.zero).x, 3);
    }
}
