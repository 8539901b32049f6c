/*
 * Drives the game scene by scene through the World helpers and checks its visible state: load a
 * level, run frames, find objects by name and assert on their components, PlayerPrefs, points and
 * Time.timeScale. Each test starts from prefs cleared by the constructor, while the engine's
 * static state (time scale, camera permissions, Parse rows, the proxy chosen by Internet) carries
 * on between tests. The helpers Message, Form, Type and Amount seed Parse rows, open the
 * competition form, fill its fields and read back saved entries.
 */
using System;
using System.Linq;
using Parse;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

public class GameTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so this runs before each one; the tutorial flag
    /// is set to 1 so gameView loads straight into play, and only TutorialShowsOnTheFirstGameOnly
    /// sets it back to 0.
    /// </summary>
    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("tutorial", 1);
    }

    /// <summary>
    /// The pause and tutorial tests expect every one of these colliders to be disabled while the
    /// game is frozen and enabled again afterwards.
    /// </summary>
    static BoxCollider2D[] Targets() => Object.FindObjectsOfType(typeof(BoxCollider2D)) as BoxCollider2D[];

    [Fact]
    public void CameraCopiesEachNewPicture()
    {
        World.Load("barcodeScanner");
        World.Frames(1);
        var camera = World.Get<CameraScript>("Camera");
        Assert.Equal("no problems", camera.resultString);
        Assert.IsType<WebCamTexture>(World.Get<Renderer>("Camera").material.mainTexture);

        // A 640 × 360 frame whose pixels all have r = 7; after one frame the camera has copied it
        // into data, so both the length and the first pixel can be checked.
        WebCamTexture.TakePicture(Enumerable.Repeat(new Color32 { r = 7 }, 640 * 360).ToArray());
        World.Frames(1);
        Assert.True(camera.update);
        Assert.Equal(640 * 360, camera.data.Length);
        Assert.Equal(7, camera.data[0].r);
        // With no new picture in this frame, update drops back to false, so it is true only in the
        // frame right after a picture.
        World.Frames(1);
        Assert.False(camera.update);
    }

    [Fact]
    public void CameraWithoutPermissionHasNoData()
    {
        // Camera permission lives in static engine state, so it is granted again once the scene
        // has loaded, leaving later tests with a working camera.
        Application.granted.Clear();
        World.Load("barcodeScanner");
        World.Frames(1);
        Application.granted.Add(UserAuthorization.WebCam);
        var camera = World.Get<CameraScript>("Camera");
        Assert.Equal("no permission!", camera.resultString);
        Assert.Null(camera.data);
    }

    /// <summary>
    /// DateFrom and DateTo are offsets in days from now, so (-7, -1) is a promotion that ended
    /// yesterday and (-1, 1) one that covers today; SaveAsync is not awaited.
    /// </summary>
    static void Message(string text, int fromDays, int toDays)
    {
        var message = new ParseObject("Messages");
        message["Message"] = text;
        message["DateFrom"] = DateTime.Now.AddDays(fromDays);
        message["DateTo"] = DateTime.Now.AddDays(toDays);
        message.SaveAsync();
    }

    [Fact]
    public void PromotionMessageShowsTheCurrentOne()
    {
        // With no row for today, the saved message stays.
        PlayerPrefs.SetString("Message", "Saved sale");
        Message("Last week's sale", -7, -1);
        World.Load("home");
        World.Frames(2);
        Assert.Equal("Saved sale", World.Get<Text>("Message").text);
        Assert.Equal("Saved sale", PlayerPrefs.GetString("Message"));

        Message("Eggs on sale", -1, 1);
        World.Load("home");
        // Until polls for at most 400 frames and returns quietly on timeout, so the asserts that
        // follow still do the checking.
        World.Until(() => World.Get<Text>("Message").text == "Eggs on sale");
        Assert.Equal("Eggs on sale", World.Get<Text>("Message").text);
        Assert.Equal("Eggs on sale", PlayerPrefs.GetString("Message"));
    }

    [Fact]
    public void OutOfLivesPopupShowsWithNoLivesLeft()
    {
        World.Load("home");
        Assert.Null(GameObject.Find("OutOfLivesPanel"));
        Assert.True(World.Get<Button>("PlayButton").interactable);

        // No lives left: on reload the popup appears and both buttons that start a round are
        // locked.
        PlayerPrefs.SetInt("lives", 0);
        World.Load("home");
        Assert.NotNull(GameObject.Find("OutOfLivesPanel"));
        Assert.False(World.Get<Button>("PlayButton").interactable);
        Assert.False(World.Get<Button>("TutorialButton").interactable);
        // Closing the popup unlocks nothing here; the test only checks that the panel is gone and
        // the click sound plays.
        World.Get<OutOfLivesScript>("OutOfLives").RemovePopup();
        Assert.Null(GameObject.Find("OutOfLivesPanel"));
        Assert.True(World.Get<AudioSource>("buttonClick").isPlaying);
    }

    [Fact]
    public void PauseFreezesTheGameAndHomeTakesTheRoundBack()
    {
        // Points hold 500 before the round; the smash adds to them, and going home must bring them
        // back to 500, so a round's points are not kept when it is abandoned.
        Points.Set(500);
        World.Load("gameView");
        var pause = World.Get<PauseButtonScript>("PauseButton");
        World.Get<PointsScript>("Scripts").GoodSmashPoints(false);
        // Pause toggles: the first call freezes time, shows the menu and disables every target;
        // the second call undoes all three.
        pause.Pause();
        Assert.Equal(0, Time.timeScale);
        Assert.NotNull(GameObject.Find("PauseMenu"));
        Assert.All(Targets(), collider => Assert.False(collider.enabled));
        pause.Pause();
        Assert.Equal(1, Time.timeScale);
        Assert.Null(GameObject.Find("PauseMenu"));
        Assert.All(Targets(), collider => Assert.True(collider.enabled));

        pause.Pause();
        // The scene is changed by the game's own code and World.Frames rather than World.Load, so
        // the timeScale and Paused checks below test the game's reset and not World.Load's.
        pause.HomeButtonClick();
        World.Frames(1);
        Assert.Equal("home", Application.loadedLevelName);
        Assert.Equal(500, Points.Get());
        Assert.Equal(1, Time.timeScale);
        Assert.False(PauseButtonScript.Paused);
    }

    [Fact]
    public void TutorialFromThePauseMenuStaysPaused()
    {
        World.Load("gameView");
        var pause = World.Get<PauseButtonScript>("PauseButton");
        pause.Pause();
        // Opening the tutorial swaps the pause menu for the tutorial pages but keeps time frozen.
        pause.TutorialButtonClick();
        Assert.Null(GameObject.Find("PauseMenu"));
        Assert.NotNull(GameObject.Find("Heading"));
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void PenguinsFlapAndJump()
    {
        World.Load("home");
        var first = World.Get<Animator>("Penguin").triggers;
        var second = World.Get<Animator>("Penguin2").triggers;
        Assert.Equal(new[] { "Flap" }, first);
        Assert.Equal(new[] { "Jump" }, second);
        // 101 frames are enough for each penguin to receive exactly one more trigger.
        World.Frames(101);
        Assert.Equal(2, first.Count);
        Assert.Equal(2, second.Count);
    }

    [Fact]
    public void SmashingScoresAndCountsTheCombo()
    {
        World.Load("gameView");
        var points = World.Get<PointsScript>("Scripts");
        // The first smash (true) scores 150; the second (false) adds 130 for 280 and starts the
        // combo at x1.
        World.Get<EggManagerScript>("Scripts").currentEgg = 1;
        points.GoodSmashPoints(true);
        Assert.Equal("150", World.Get<Text>("pointsNumber").text);
        Assert.Equal("", World.Get<Text>("Exclamations").text);
        points.GoodSmashPoints(false);
        Assert.Equal("280", World.Get<Text>("pointsNumber").text);
        Assert.Equal("x1", World.Get<Text>("Exclamations").text);
        Assert.Equal(280, points.sessionPoints);
    }

    [Fact]
    public void ComboCountsOnlyEggsOfTheCurrentKind()
    {
        World.Load("gameView");
        var points = World.Get<PointsScript>("Scripts");
        foreach (int egg in new[] { 3, 3, 5, 3 })
        {
            World.Get<EggManagerScript>("Scripts").currentEgg = egg;
            points.GoodSmashPoints(false);
        }
        // Combo counts 0, 1, 1 and 2, the first smash of the round never counted.
        Assert.Equal("x2", World.Get<Text>("Exclamations").text);
        // 4 smashes × (100 + 30) = 520, which shows that the combo count does not change the
        // score.
        Assert.Equal(4 * 100 + 4 * 30, Points.Get());
    }

    [Fact]
    public void PointsStopAtZero()
    {
        Points.Set(300);
        // 300 − 500 would be −200, but the stored points floor at 0.
        Points.Remove(500);
        Assert.Equal(0, Points.Get());
    }

    [Fact]
    public void MusicFollowsTheScenesAndSoundEffectsPlay()
    {
        World.Load("home");
        var sounds = World.Get<SFXScript>("SoundEffects");
        Assert.True(sounds.menuMusic.isPlaying);
        // Switching scenes switches the music within two frames; going home swaps it back.
        World.Get<SceneManager>("SceneManager").GoToGameView();
        World.Frames(2);
        Assert.True(sounds.gameMusic.isPlaying);
        Assert.False(sounds.menuMusic.isPlaying);
        World.Get<SceneManager>("SceneManager").GoToHome();
        World.Frames(2);
        Assert.True(sounds.menuMusic.isPlaying);
        Assert.False(sounds.gameMusic.isPlaying);

        // After two scene changes, one sound-effects object still exists and AppOpened has been
        // tracked once, so neither is created again when scenes load.
        Assert.Single(Object.FindObjectsOfType(typeof(SFXScript)));
        Assert.Single(ParseAnalytics.TrackedEvents, "AppOpened");
        // The static SFX call plays through the single surviving SFXScript.
        SFX.GreatSmashSound();
        Assert.True(sounds.greatSmash.isPlaying);
    }

    [Fact]
    public void NavigationOpensScenesAndTheSupporterPage()
    {
        World.Load("home");
        Assert.False(World.Get<Button>("SubmitButton").interactable);
        World.Get<SceneManager>("SceneManager").GoToRules();
        World.Frames(2);
        Assert.Equal("rules", Application.loadedLevelName);
        var scenes = World.Get<SceneManager>("SceneManager");
        scenes.SignUp();
        // SignUp opens the manager's url and records an analytics event.
        Assert.Equal(scenes.url, Application.openedURLs.Last());
        Assert.Contains("NewCardSignupClicks", ParseAnalytics.TrackedEvents);

        // As after the pause menu, points earned in the tutorial round are dropped on going home,
        // and time runs again.
        Points.Set(200);
        scenes.GoToTutorial();
        World.Frames(2);
        Assert.NotNull(GameObject.Find("Heading"));
        World.Get<PointsScript>("Scripts").GoodSmashPoints(false);
        World.Get<SceneManager>("SceneManager").GoToHome();
        World.Frames(1);
        Assert.Equal("home", Application.loadedLevelName);
        Assert.Equal(200, Points.Get());
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void SmashEffectsAppearUnderSpecialEffects()
    {
        World.Load("gameView");
        var effects = World.Get<SpecialEffectsScript>("Scripts");
        // All three effects share a position, yet good and special are moved to z = 2 while bad
        // keeps z = 3, and all are parented under SpecialEffects.
        var good = effects.GoodSmashEffect(new Vector3(1, 2, 3));
        var special = effects.SpecialSmashEffect(new Vector3(1, 2, 3));
        var bad = effects.BadSmashEffect(new Vector3(1, 2, 3), EggColor.pink);
        Assert.Equal("GoodSmash(Clone)", good.name);
        Assert.Equal(new[] { 2f, 2f, 3f }, new[] { good, special, bad }.Select(effect => effect.transform.position.z));
        Assert.All(new[] { good, special, bad }, effect => Assert.Same(GameObject.Find("SpecialEffects").transform, effect.transform.parent));
        Assert.False(special.GetComponentInChildren<SpriteRenderer>().enabled);
        Assert.True(good.GetComponentInChildren<SpriteRenderer>().enabled);
        // The good effect's sprite is turned off within four frames; the special one starts off.
        World.Frames(4);
        Assert.False(good.GetComponentInChildren<SpriteRenderer>().enabled);

        effects.GainEntryAnimation();
        Assert.Contains("gainEntry", World.Get<Animator>("GainEgg").triggers);
    }

    [Fact]
    public void SpecialEggsAreCutToTheMaximum()
    {
        World.Load("home");
        World.Frames(1);
        Assert.Equal("0", World.Get<Text>("SpecialEggsCounter").text);
        // Setting 12 is cut to 10, both on the home counter and in the stored value.
        SpecialEggs.Set(12);
        World.Frames(11);
        Assert.Equal("10", World.Get<Text>("SpecialEggsCounter").text);
        Assert.Equal(10, SpecialEggs.Get());
    }

    static SubmissionManagerScript Form()
    {
        World.Load("enterCompetition");
        return World.Get<SubmissionManagerScript>("SubmissionManager");
    }

    static InputField Type(string field, string text)
    {
        var input = World.Get<InputField>(field);
        // The field is marked focused before its text is set, and a frame is run so the form's
        // per-frame code sees the new value.
        input.isFocused = true;
        input.text = text;
        World.Frames(1);
        return input;
    }

    /// <summary>
    /// Blocks on the Parse query and reads the first matching entry's Amount.
    /// </summary>
    static int Amount(string email) =>
        ParseObject.GetQuery("Entries").WhereEqualTo("EmailAddress", email).FirstAsync().Result.Get<int>("Amount");

    [Fact]
    public void CompetitionEntriesAreSavedAndAddedUp()
    {
        Internet.Online();
        // The same email is entered twice: 3 eggs, then 2 more, giving totals of 3 and 5, and each
        // submission spends all special eggs.
        foreach (var (eggs, card, total) in new[] { (3, "4111111111111111", 3), (2, "1234567890", 5) })
        {
            SpecialEggs.Set(eggs);
            var form = Form();
            Type("EmailAddressField", "player@mail.example");
            Type("CardNumberField", card);
            form.SubmitEntries();
            World.Until(() => GameObject.Find("Success") != null);
            Assert.Equal(total, Amount("player@mail.example"));
            Assert.Equal(0, SpecialEggs.Get());
        }
    }

    [Fact]
    public void CompetitionFormRefusesBadEmailsAndCardNumbers()
    {
        Internet.Online();
        var form = Form();
        // An address without @ marks the email field, while a 10-digit card number passes.
        var email = Type("EmailAddressField", "refused.example");
        var card = Type("CardNumberField", "1234567890");
        form.SubmitEntries();
        Assert.True(email.image.enabled);
        Assert.False(card.image.enabled);

        Type("EmailAddressField", "refused@mail.example");
        // Nine digits are too few, so only the card is marked.
        Type("CardNumberField", "123456789");
        form.SubmitEntries();
        Assert.False(email.image.enabled);
        Assert.True(card.image.enabled);

        // A 16-digit number clears the card's mark only when its Luhn check passes.
        Type("EmailAddressField", "refused.example");
        Type("CardNumberField", "4111111111111112");
        form.SubmitEntries();
        Assert.True(card.image.enabled);
        Type("CardNumberField", "4111111111111111");
        form.SubmitEntries();
        Assert.False(card.image.enabled);

        // The text is still the previous valid number after this input.
        Type("CardNumberField", "41x");
        Assert.Equal("4111111111111111", card.text);
        // With the email never valid, 120 frames pass without a Success screen, and the query for
        // the refused address faults because no entry was saved.
        World.Frames(120);
        Assert.Null(GameObject.Find("Success"));
        Assert.True(ParseObject.GetQuery("Entries").WhereEqualTo("EmailAddress", "refused@mail.example").FirstAsync().IsFaulted);
    }

    [Fact]
    public void CompetitionShowsNoInternetWhenOffline()
    {
        // The connection check now reaches a port with nothing listening, so the form shows
        // NoInternet instead of its inputs.
        Internet.Offline();
        Form();
        World.Until(() => GameObject.Find("NoInternet") != null);
        Assert.NotNull(GameObject.Find("NoInternet"));
        Assert.Null(GameObject.Find("Input"));
    }

    [Fact]
    public void TutorialShowsOnTheFirstGameOnly()
    {
        // With the flag at 0 the tutorial opens on load, freezing time, the targets and the pause
        // button.
        PlayerPrefs.SetInt("tutorial", 0);
        World.Load("gameView");
        var tutorial = World.Get<TutorialScript>("Tutorial");
        Assert.Equal(0, Time.timeScale);
        Assert.All(Targets(), collider => Assert.False(collider.enabled));
        Assert.False(World.Get<Button>("PauseButton").interactable);
        Assert.False(tutorial.leftButton.interactable);
        Assert.True(tutorial.rightButton.interactable);
        // Two steps right reach page 3, the last one, where only the left button works.
        tutorial.Right();
        tutorial.Right();
        World.Frames(1);
        Assert.Equal("Tutorial page 3", World.Get<Text>("Heading").text);
        Assert.True(tutorial.leftButton.interactable);
        Assert.False(tutorial.rightButton.interactable);

        tutorial.Play();
        Assert.Equal(1, Time.timeScale);
        Assert.Null(GameObject.Find("Heading"));
        Assert.True(World.Get<Button>("PauseButton").interactable);
        // Reloading gameView after Play shows no tutorial, so Play's effect outlasts the scene.
        World.Load("gameView");
        World.Frames(1);
        Assert.Null(GameObject.Find("Heading"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void VolumeIsSavedAndRestored()
    {
        World.Load("home");
        // With prefs cleared the volume defaults to 100; ChangeVolume copies the slider's 40 to
        // AudioListener.volume unscaled, and the reload shows it was saved.
        Assert.Equal(100, PlayerPrefs.GetFloat("Volume"));
        World.Get<Slider>("VolumeSlider").value = 40;
        World.Get<VolumeSliderScript>("VolumeSlider").ChangeVolume();
        Assert.Equal(40, AudioListener.volume);
        World.Load("home");
        Assert.Equal(40, World.Get<Slider>("VolumeSlider").value);
    }
}
