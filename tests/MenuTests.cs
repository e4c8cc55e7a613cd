/*
 * Tests for the main menu, localization, menu music, the intro movie, scene loading with camera
 * fades, and the in-level pause menu. Menu builds the main menu from code, and Play starts level
 * P1.1 with one actor. Tests then call the controllers' public handlers and check sound names
 * through Played, the global fade amount, saved progress and loaded level names. Loads checks that
 * a load happens within 0.1 seconds on either side of an expected delay, and Log captures console
 * output for steps that only show up as printed lines.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    static MainMenuController Menu()
    {
        Application.LoadLevel("Menu");
        GameObject go = Level.Obj("Menu");
        Button cont = Level.Add<Button>(Level.Obj("Continue", go.transform));
        // The Disabled marker starts in the opposite of its expected state, active when progress
        // exists, so the continue tests pass only if the controller sets it from saved progress.
        Level.Obj("Disabled", cont.transform).SetActive(PlayerProgress.HasProgress());
        Text text = Level.Add<Text>(Level.Obj("NewGame", go.transform));
        Level.Add<Translator>(go, t => t.translatables = new[] { text });
        MainMenuController m = Level.Add<MainMenuController>(go, c =>
        {
            c.sceneLoader = Level.Add<SceneLoader>(go);
            c.soundManager = Level.Add<UISoundManager>(go, s => s.buttonClick = Level.Clip("click"));
            c.localization = Level.Add<Localization>(go);
            c.continueButton = cont;
            // The button order fixes the indices checked by the language test: German 0, French 1,
            // English 2.
            c.languageButtons = new[] { "German", "French", "English" }.Select(n =>
            {
                Button b = Level.Add<Button>(Level.Obj(n, go.transform));
                Level.Obj("Selected", b.transform);
                return b;
            }).ToArray();
        });
        go.SetActive(true);
        Engine.Step();
        return m;
    }

    static Level Play()
    {
        // Loading P1.1 first makes it the current name, so a restart can be seen in the log as a
        // reload of P1.1.
        Application.LoadLevel("P1.1");
        var lv = new Level();
        lv.AddActor(Actor.Name.Melissa, 0f);
        lv.Start();
        return lv;
    }

    static string Played(Component c)
    {
        // Clip names in play order, joined by commas, such as click,click.
        return string.Join(",", c.GetComponent<AudioSource>().played.Select(a => a.name));
    }

    static void Loads(string level, float after = 2f)
    {
        // With after = 2, the old level must still be loaded at 1.9 seconds and the new one by 2.1
        // seconds.
        Level.Run(after - 0.1f);
        Assert.NotEqual(level, Application.loadedLevelName);
        Level.Run(0.2f);
        Assert.Equal(level, Application.loadedLevelName);
    }

    static string Log(Action a)
    {
        TextWriter o = Console.Out;
        var w = new StringWriter();
        Console.SetOut(w);
        // Console output is restored in finally, so an action that throws does not leave later
        // output going into this buffer.
        try { a(); } finally { Console.SetOut(o); }
        return w.ToString();
    }

    [Fact]
    public void NewGameClearsProgressAndLoadsIntro()
    {
        PlayerProgress.SetProgress(3);
        MainMenuController m = Menu();
        m.StartNewGame();
        Assert.Equal("click", Played(m));
        // Starting a new game clears saved progress, here 3, before Intro loads.
        Assert.False(PlayerProgress.HasProgress());
        Loads("Intro");
    }

    [Fact]
    public void ContinueIsEnabledBySavedProgressAndLoadsMap()
    {
        PlayerProgress.SetProgress(1);
        MainMenuController m = Menu();
        // With saved progress, the controller enables Continue and hides its Disabled marker;
        // ContinueIsDisabledWithoutProgress checks the reverse.
        Assert.True(m.continueButton.enabled);
        Assert.False(m.continueButton.transform.Find("Disabled").gameObject.activeSelf);
        m.ContinueGame();
        Assert.Equal("click", Played(m));
        Loads("Levelmap");
    }

    [Fact]
    public void ContinueIsDisabledWithoutProgress()
    {
        MainMenuController m = Menu();
        Assert.False(m.continueButton.enabled);
        Assert.True(m.continueButton.transform.Find("Disabled").gameObject.activeSelf);
    }

    [Fact]
    public void CreditsLoadCredits()
    {
        MainMenuController m = Menu();
        m.ShowCredits();
        Assert.Equal("click", Played(m));
        Loads("Credits");
    }

    [Fact]
    public void PickedLanguageTranslatesMarksItsButtonAndIsStoredGlobally()
    {
        MainMenuController m = Menu();
        Text text = m.GetComponentInChildren<Text>();
        Action<Action, string, int> pick = (set, shown, button) =>
        {
            set();
            Assert.Equal(shown, text.text);
            // Only the button at the picked index has its Selected child active.
            Assert.Equal(new[] { 0, 1, 2 }.Select(i => i == button), m.languageButtons.Select(b => b.transform.Find("Selected").gameObject.activeSelf));
        };
        pick(m.SetGerman, "Neues Spiel", 0);
        pick(m.SetEnglish, "New game", 2);
        pick(m.SetFrench, "Nouvelle partie", 1);
        Assert.Equal("click,click,click", Played(m));

        Engine.UnloadAll();
        Localization loc = Make<Localization>();
        Engine.Step();
        // After a full unload, a new Localization starts in French, the last pick, so the choice
        // outlives the menu scene.
        Assert.Equal("French", loc.ActiveLanguage);
        Assert.Equal("Salut Achim !", loc.Translate("Example_1"));
    }

    [Fact]
    public void SceneStartTakesDeviceLanguageAndTranslatesByKey()
    {
        Application.systemLanguage = SystemLanguage.Italian;
        Localization loc = Make<Localization>();
        Engine.Step();
        // The device language is switched back right after the first frame, so Italian must have
        // been read when the component started.
        Application.systemLanguage = SystemLanguage.English;
        Assert.Equal("Italian", loc.ActiveLanguage);
        Assert.Equal("Ciao Achim!", loc.Translate("Example_1"));
        string s = null;
        // The ref string overload assigns the translation, and the ref list overload below ends up
        // holding exactly that one translation.
        loc.Translate("Example_2", ref s);
        Assert.Equal("Ciao Melissa!", s);
        var l = new List<string>();
        loc.Translate("NewGame", ref l);
        Assert.Equal(new[] { "Nuova partita" }, l);
    }

    [Fact] // unmatched device language: German, stored; the stored one beats the device; Sprache when PreferGlobal is off, not stored
    public void SceneStartLanguageFallsBackToGermanPrefersStoredOrTakesSprache()
    {
        Application.systemLanguage = SystemLanguage.Spanish;
        Localization a = Make<Localization>();
        Engine.Step();
        // The device language is already English when B and C start, so C's German can only come
        // from what A stored.
        Application.systemLanguage = SystemLanguage.English;
        Localization b = Make<Localization>("B", x => { x.PreferGlobal = false; x.Sprache = Localization.LanguageEnum.Italian; });
        Localization c = Make<Localization>("C");
        Engine.Step();
        Assert.Equal("German", a.ActiveLanguage);
        Assert.Equal("Nuova partita", b.Translate("NewGame"));
        Assert.Equal("German", c.ActiveLanguage);
    }

    [Fact]
    public void UnknownKeyOrStoredLanguageThrows()
    {
        Localization loc = Make<Localization>();
        Engine.Step();
        string s = null;
        var l = new List<string>();
        foreach (Action t in new Action[] { () => loc.Translate("Nope"), () => loc.Translate("Nope", ref s), () => loc.Translate("Nope", ref l) })
        {
            // All three Translate overloads fail with the same message on an unknown key.
            Assert.Equal("Language key Nope could not be found in CSV-Translation-File.", Assert.Throws<Exception>(t).Message);
        }
        PlayerPrefs.SetString("LanguageKey", "Klingon");
        // An invalid stored language key makes Init fail.
        Assert.StartsWith("Global language key Klingon is not valid!", Assert.Throws<Exception>(() => Make<Localization>("B").Init()).Message);
    }

    [Fact]
    public void MenuMusicPlaysOpenerThenLoopsFromHalfASecondBeforeItsEnd()
    {
        AudioSource src = Make<AudioSource>("Music");
        AudioClip opener = Level.Clip("opener", 2f), loop = Level.Clip("loop", 4f);
        Level.Add<MenuSoundController>(src.gameObject, c => { c.openerClip = opener; c.loopClip = loop; });
        Engine.Step();
        // The opener is 2 seconds long: at 1.45 seconds only it has played, and by 1.55 seconds
        // the loop has started, half a second before the opener ends.
        Level.Run(1.45f);
        Assert.Equal(new[] { opener }, src.played);
        Level.Run(0.1f);
        Assert.Equal(new[] { opener, loop }, src.played);
        // The loop clip keeps playing with loop set.
        Assert.True(src.loop && src.isPlaying);
    }

    [Fact]
    public void MenuMusicStaysSilentWithoutLoopClip()
    {
        AudioSource src = Make<AudioSource>("Music");
        Level.Add<MenuSoundController>(src.gameObject, c => c.openerClip = Level.Clip("opener", 2f));
        Level.Run(3f);
        // Without a loop clip, not even the opener plays.
        Assert.Empty(src.played);
    }

    [Fact]
    public void IntroPlaysMovieThenLoadsLevel()
    {
        string log = Log(() => { Make<PlayVideoScene>("Intro", p => p.LevelToLoad = "Levelmap"); Engine.Step(); });
        // The movie is reported before the level load, and the load takes effect within the same
        // step.
        Assert.Matches(@"Playing movie iphone5_def\.mov full screen\s+Loaded level Levelmap", log);
        Assert.Equal("Levelmap", Application.loadedLevelName);
    }

    [Fact]
    public void SceneLoaderFadesInThenFadesOutAndActivatesAfterWaitSeconds()
    {
        SceneLoader sl = Make<SceneLoader>("Loader", s => s.fadeInOnStart = true);
        Engine.Step();
        // fadeInOnStart begins fully faded, at 1, and clears to 0 within 1.25 seconds.
        Assert.Equal(1f, iTween.CameraFadeAmount);
        Level.Run(1.25f);
        Assert.Equal(0f, iTween.CameraFadeAmount);
        sl.LoadLevel("Next");
        Level.Run(1.25f);
        Assert.Equal(1f, iTween.CameraFadeAmount, 2);
        // LoadLevel fades out over 1.25 seconds, and the level appears 0.75 seconds later, 2
        // seconds after the call.
        Loads("Next", 0.75f);
    }

    [Fact] // no wait: next frame, no fade; a delay up to waitSeconds is not added, a longer one is waited first; by index
    public void SceneLoaderDelayRule()
    {
        SceneLoader sl = Make<SceneLoader>("Loader", s => s.waitSeconds = 0f);
        Engine.Step();
        sl.LoadMainMenu();
        Engine.Step();
        // With waitSeconds at 0, the load lands on the next frame without any fade.
        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.Equal(0f, iTween.CameraFadeAmount);
        sl.waitSeconds = 2f;
        sl.LoadLevel("Soon", 1.5f);
        // The load comes at the larger of the delay and waitSeconds: a delay of 1.5 with
        // waitSeconds 2 loads at 2 seconds, a delay of 3 loads at 3, and a delay of 5 loads at 5.
        Loads("Soon");
        sl.LoadLevel("Later", 3f);
        Loads("Later", 3f);
        sl.LoadLevel(7, 5f);
        // Loading by index 7 shows up as a loaded level named 7.
        Loads("7", 5f);
    }

    [Fact]
    public void CameraFadeFadesInFromBlackAndOut()
    {
        CameraFade f = Make<CameraFade>();
        Engine.Step();
        f.FadeInCamera();
        Assert.Equal(1f, iTween.CameraFadeAmount);
        Level.Run(1.25f);
        Assert.Equal(0f, iTween.CameraFadeAmount);
        f.FadeOutCamera();
        Level.Run(0.6f);
        // Fading out is about halfway at 0.6 seconds and complete by 1.25 seconds.
        Assert.Equal(0.5f, iTween.CameraFadeAmount, 1);
        Level.Run(0.65f);
        Assert.Equal(1f, iTween.CameraFadeAmount, 2);
    }

    [Fact]
    public void PauseHidesControlsAndResumeBringsThemBack()
    {
        Level lv = Play();
        PauseMenuController pm = lv.pauseMenu;
        Assert.False(pm.overlay.activeSelf);
        pm.ShowMenu();
        Assert.False(lv.touch.visible);
        // Showing the menu activates the overlay and sets its FadeIn flag while hiding the touch
        // controls.
        Assert.True(pm.overlay.activeSelf && pm.overlayAnim.GetBool("FadeIn"));
        pm.HideMenu();
        Assert.True(lv.touch.visible);
        Assert.False(pm.overlayAnim.GetBool("FadeIn"));
        Level.Run(0.35f);
        // Hiding clears FadeIn at once, but the overlay stays active until sometime between 0.35
        // and 0.45 seconds later.
        Assert.True(pm.overlay.activeSelf);
        Level.Run(0.1f);
        Assert.False(pm.overlay.activeSelf);
        Assert.Equal("click,click", Played(lv.sounds));
        // Clicks play on the level's sound object, while the slide sounds play on the pause menu's
        // own AudioSource.
        Assert.Equal("slide in,slide out", Played(pm));
    }

    [Fact]
    public void PauseOpensAndClosesOnlyOnce()
    {
        Level lv = Play();
        PauseMenuController pm = lv.pauseMenu;
        // A hide before any show, a second show and a second hide are all ignored, leaving one
        // slide each way and two clicks.
        pm.HideMenu();
        pm.ShowMenu();
        pm.ShowMenu();
        pm.HideMenu();
        pm.HideMenu();
        Assert.Equal("slide in,slide out", Played(pm));
        Assert.Equal("click,click", Played(lv.sounds));
    }

    [Fact]
    public void PauseMenuRestartsLevelOrReturnsToMapOrMenu()
    {
        Level lv = Play();
        PauseMenuController pm = lv.pauseMenu;
        // RestartLevel reloads P1.1; the level name does not change, so the reload is visible only
        // in the log.
        Assert.Contains("Loaded level P1.1", Log(() => { pm.RestartLevel(); Level.Run(2.1f); }));
        pm.ReturnToMap();
        Loads("Levelmap");
        pm.ReturnToMainMenu();
        Loads("Menu");
        // Each of the three actions plays one click.
        Assert.Equal("click,click,click", Played(lv.sounds));
    }
}
