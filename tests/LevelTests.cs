/*
 * Tests for a level scene assembled by the Level helper. AddActor places actors at given x
 * positions, Start builds the scene manager with an optional setup and activates it, and the tests
 * then check which actor is active, how the camera moves and whether the controls are shown.
 * Controls asserts four things together: touch visibility, input enablement, the actor menu and
 * the pause button. Size runs the private static DeviceTypeConfig.Init by reflection to check the
 * phone-or-tablet decision, then restores the default 1136 by 640 screen at 326 dpi.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
    /// <summary>
    /// A fresh Level for each test; tests that reset the scene partway through replace it.
    /// </summary>
    Level level = new Level();

    void Controls(bool on)
    {
        Assert.Equal(on, level.touch.visible);
        Assert.Equal(on, level.input.Enabled);
        Assert.Equal(on, level.actorMenu.gameObject.activeSelf);
        Assert.Equal(on, level.pauseMenu.pauseButton.activeSelf);
    }

    static DeviceTypeConfig.ScreenSizeEnum Size(int w, int h, float dpi)
    {
        Screen.width = w; Screen.height = h; Screen.dpi = dpi;
        // Init reads the screen values set just above; the restore that follows does not rerun it,
        // so the returned ScreenSize reflects the test values.
        typeof(DeviceTypeConfig).GetMethod("Init", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        Screen.width = 1136; Screen.height = 640; Screen.dpi = 326f;
        return DeviceTypeConfig.ScreenSize;
    }

    [Fact]
    public void LevelStartActivatesChosenActorWithGroundAndInput()
    {
        // Melissa is added first but Achim is named in Start, so the active actor comes from
        // Start's argument, not from the order of adding.
        Actor m = level.AddActor(Actor.Name.Melissa, 0f), a = level.AddActor(Actor.Name.Achim, 3f);
        level.Start(Actor.Name.Achim, s => s.ParcoursNumber = 1.2f);
        Assert.True(a.Active);
        Assert.False(m.Active);
        // The active actor draws at sorting order 11, while inactive actors draw at 10, as
        // SwitchActorFromTheMenu shows.
        Assert.Equal(11, a.SortingOrder);
        Controls(true);
        // ParcoursNumber 1.2 is saved as 12, both as progress and as the current level.
        Assert.Equal(12, PlayerProgress.GetProgress());
        Assert.Equal(12, PlayerProgress.GetCurrentLevel());
        Input.SetAxis("Horizontal", 1f);
        Input.PressButton("Jump");
        Engine.Step();
        Assert.True(a.rigidbody2D.velocity.x > 0f);
        Assert.Contains(a.GetComponent<AudioSource>().played, c => c.name == "Achim jump");
        // Input reaches only the active actor, so Melissa's velocity stays zero.
        Assert.Equal(0f, m.rigidbody2D.velocity.x);
    }

    [Fact]
    public void ControlsHiddenOnStartOrAlways()
    {
        foreach (bool always in new[] { false, true })
        {
            level.AddActor(Actor.Name.Melissa, 0f);
            // Both passes hide the controls at start; after one pause round trip they return only
            // when alwaysHideControls is false.
            level.Start(setup: s => { s.hideControlsOnStart = !always; s.alwaysHideControls = always; });
            Controls(false);
            level.pauseMenu.ShowMenu();
            level.pauseMenu.HideMenu();
            Controls(!always);
            Engine.UnloadAll();
        }
        // Neither start sets ParcoursNumber, and no progress is expected to be saved.
        Assert.False(PlayerProgress.HasProgress());
    }

    [Fact]
    public void LevelStartThrowsWithoutPauseMenuInputOrActor()
    {
        string[] msg = { "Pause Menu not set in SceneManager!", "Input not set in SceneManager!", "There must be at least one actor placed within the scene." };
        // Pass 0 leaves out the pause menu, pass 1 leaves out the input, and pass 2 has both but
        // no actor; each pass fails on activation with the message at its own index.
        for (int i = 0; i < 3; i++)
        {
            GameObject go = Level.Obj("SceneManager");
            Level.Add<SceneManager>(go, s =>
            {
                if (i != 0) s.pauseMenu = Level.Add<PauseMenuController>(go);
                if (i != 1) s.input = Level.Add<KeyboardAndTouchInput>(go);
            });
            Assert.Equal(msg[i], Assert.Throws<Exception>(() => go.SetActive(true)).Message);
            Engine.UnloadAll();
        }
        level.AddActor(Actor.Name.Melissa, 0f);
        // Naming an actor that is absent from the scene fails inside Start.
        Assert.Equal("Active actor not available in this scene!", Assert.Throws<Exception>(() => level.Start(Actor.Name.Jan)).Message);
    }

    [Fact]
    public void SwitchActorFromTheMenu()
    {
        Actor m = level.AddActor(Actor.Name.Melissa, 0f), a = level.AddActor(Actor.Name.Achim, 3f);
        level.Start();
        Button[] b = level.actorMenu.GetComponentsInChildren<Button>();
        level.actorMenu.SelectAchim();
        Assert.Contains(level.sounds.GetComponent<AudioSource>().played, c => c.name == "click");
        Assert.True(a.Active);
        Assert.False(m.Active);
        Assert.Equal(11, a.SortingOrder);
        Assert.Equal(10, m.SortingOrder);
        // Of the four menu buttons after choosing Achim, one is half transparent and enabled, one
        // is opaque and disabled, and the two whose actors are absent are invisible and disabled.
        // The choice also plays a click.
        Assert.Equal(new[] { 0.5f, 1f, 0f, 0f }, b.Select(x => x.image.color.a));
        Assert.Equal(new[] { true, false, false, false }, b.Select(x => x.enabled));
        Level.Run(1f);
        Assert.Equal(3f, level.camera.transform.position.x, 3);
    }

    [Fact]
    public void JumpButtonOnlyForJanAndAbsentActorsIgnored()
    {
        Actor j = level.AddActor(Actor.Name.Jan, 0.5f);
        level.AddActor(Actor.Name.Melissa, 0f);
        level.Start();
        TouchZone jump = level.touch.GetZone("Jump");
        Assert.False(jump.visible);
        level.actorMenu.SelectJan();
        Assert.True(jump.visible);
        // Mai is not in the scene, so selecting her is ignored: Jan stays active and the jump zone
        // stays visible.
        level.actorMenu.SelectMai();
        Assert.True(j.Active);
        Assert.True(jump.visible);
        level.actorMenu.SelectMelissa();
        Assert.False(jump.visible);
        Engine.UnloadAll();
        level = new Level();
        level.AddActor(Actor.Name.Melissa, 0f);
        level.Start();
        // With a single actor in the scene, every menu button is disabled and fully transparent.
        Assert.All(level.actorMenu.GetComponentsInChildren<Button>(), x => Assert.False(x.enabled || x.image.color.a > 0f));
    }

    [Fact]
    public void CameraGlidesToNewActorThenFollowsInsideDelimiters()
    {
        Actor a = level.AddActor(Actor.Name.Achim, 8f);
        level.AddActor(Actor.Name.Melissa, 0f);
        level.Start(setup: s =>
        {
            level.camera.aspect = 2f;
            var f = level.camera.GetComponent<CameraFollow>();
            f.delimiterBottomLeft = Level.Obj("BottomLeft", f.transform, x: -10f, y: -10f);
            // The expected limits fit a view 20 units wide and 10 high kept inside these corners:
            // the camera's x runs from -10 + 10 = 0 to 14 - 10 = 4, and y tops out at 20 - 5 = 15.
            f.delimiterTopRight = Level.Obj("TopRight", f.transform, x: 14f, y: 20f);
        });
        Transform cam = level.camera.transform;
        // The camera height expected while the followed actor stands at y = 0.
        float y = 1f + 5f / 3f;
        Assert.Equal(new Vector3(0f, y, 0f), cam.position);
        level.actorMenu.SelectAchim();
        Engine.Step();
        // One frame after the switch, the camera is somewhere between its old x of 0 and its
        // target, and the controls stay hidden while it glides.
        Assert.InRange(cam.position.x, 0.1f, 3.9f);
        Controls(false);
        Level.Run(0.3f);
        // Achim stands at x = 8, but the right limit holds the camera at 4.
        Assert.Equal(4f, cam.position.x, 3);
        Controls(true);
        a.transform.position = new Vector3(2f, 0f, 0f);
        Engine.Step();
        // Once the glide is over, the camera follows the actor within the same frame.
        Assert.Equal(new Vector3(2f, y, 0f), cam.position);
        a.transform.position = new Vector3(-6f, 30f, 0f);
        Engine.Step();
        // (-6, 30) is outside both limits, so the camera is held at x = 0 and y = 15.
        Assert.Equal(new Vector3(0f, 15f, 0f), cam.position);
    }

    [Fact]
    public void CameraJumpsOverShortWaysAndGlidesAtMostOneSecond()
    {
        level.AddActor(Actor.Name.Melissa, 0f);
        level.AddActor(Actor.Name.Achim, 0.5f);
        level.AddActor(Actor.Name.Jan, 28.5f);
        level.Start();
        Transform cam = level.camera.transform;
        level.actorMenu.SelectAchim();
        // Achim is only 0.5 away, so the camera jumps there at once and the controls stay shown.
        Assert.Equal(0.5f, cam.position.x, 3);
        Controls(true);
        level.actorMenu.SelectJan();
        Level.Run(0.5f);
        // Jan is 28 units away: after half a second the camera is at the midpoint, 14.5, and after
        // one second it has arrived.
        Assert.Equal(14.5f, cam.position.x, 1);
        Level.Run(0.5f);
        Assert.Equal(28.5f, cam.position.x, 3);
    }

    [Fact]
    public void ParallaxingMovesBackgroundsByDepth()
    {
        GameObject cam = Level.Obj("Camera", tag: "MainCamera");
        Level.Add<Camera>(cam);
        cam.SetActive(true);
        Transform near = Level.Obj("Near").transform, far = Level.Obj("Far").transform;
        near.position = new Vector3(0f, 1f, 5f);
        far.position = new Vector3(0f, 1f, 10f);
        Make<Parallaxing>("Parallax", p => p.backgrounds = new[] { near, far });
        Engine.Step();
        cam.transform.position = new Vector3(1f, 0f, 0f);
        // After the camera moves 1 unit right, the near background at z = 5 has moved 0.1 and the
        // far one at z = 10 has moved 0.2, in the same direction and twice as far for twice the
        // depth.
        Engine.Step(0.02f, 2);
        Assert.Equal(0.1f, near.position.x, 4);
        Assert.Equal(0.2f, far.position.x, 4);
    }

    [Fact]
    public void TabletScreenGetsTabletControls()
    {
        // 2048 by 1536 pixels at 264 dpi gives a diagonal of 2560 / 264, about 9.7 inches, so the
        // screen counts as Large.
        Assert.Equal(DeviceTypeConfig.ScreenSizeEnum.Large, Size(2048, 1536, 264f));
        Actor m = level.AddActor(Actor.Name.Melissa, 0f);
        level.Start();
        TouchController t = level.touch;
        Assert.False(t.GetStick("Walk").visible);
        Assert.True(t.GetStick("Walk_Tablet").visible);
        foreach (string c in new[] { "Jump", "Action" })
        {
            // The phone Jump and Action zones are neither visible nor enabled; their tablet
            // versions are enabled, and Action_Tablet is also visible.
            Assert.False(t.GetZone(c).visible || t.GetZone(c).enabled);
            Assert.True(t.GetZone(c + "_Tablet").enabled);
        }
        Assert.True(t.GetZone("Action_Tablet").visible);
        t.GetStick("Walk_Tablet").horizontal = 1f;
        Engine.Step();
        // The tablet stick drives the active actor.
        Assert.True(m.rigidbody2D.velocity.x > 0f);
    }

    [Fact]
    public void ScreenSizeAboveFiveInchesOrForcedIsTablet()
    {
        // 300 by 400 pixels at 100 dpi is a 500-pixel diagonal, exactly 5 inches, and stays Small;
        // 300 by 401 is about 5.008 inches and becomes Large.
        Assert.Equal(DeviceTypeConfig.ScreenSizeEnum.Small, Size(300, 400, 100f));
        Assert.Equal(DeviceTypeConfig.ScreenSizeEnum.Large, Size(300, 401, 100f));
        // Size leaves Large set, so Small is restored here to show that ForceTabletView alone
        // brings up the tablet stick.
        DeviceTypeConfig.ScreenSize = DeviceTypeConfig.ScreenSizeEnum.Small;
        level.AddActor(Actor.Name.Melissa, 0f);
        level.Start(setup: s => s.ForceTabletView = true);
        Assert.True(level.touch.GetStick("Walk_Tablet").visible);
        Assert.False(level.touch.GetStick("Walk").visible);
    }

    [Fact]
    public void ControlsHideDuringConversationAndPause()
    {
        level.AddActor(Actor.Name.Melissa, 0f);
        level.Start();
        Assert.False(level.touch.GetStick("Walk_Tablet").visible);
        GameObject go = Level.Obj("Talk");
        var show = Level.Add<ShowActionButton>(go, x => x.sceneManager = level.sceneManager);
        Level.Add<HideActionButton>(go, x => x.sceneManager = level.sceneManager);
        // The conversation runs ShowActionButton as its completion behaviour.
        var talk = Level.Add<Conversation>(go, x => { x.key = "Example"; x.completionBehaviours = new MonoBehaviour[] { show }; });
        go.SetActive(true);
        Engine.Step();
        TouchZone action = level.touch.GetZone("Action");
        // The action zone stays hidden until a conversation has ended.
        Assert.False(action.visible);
        talk.PlayConversation();
        Controls(false);
        level.panel.EndConversation();
        Controls(true);
        // Ending the conversation brings the controls back and, through the completion behaviour,
        // shows the action zone.
        Assert.True(action.visible);
        level.pauseMenu.ShowMenu();
        Controls(false);
        level.pauseMenu.HideMenu();
        Controls(true);
    }
}
