// The scenes, built in code as Unity would load them from the scene files: the objects the scripts
// look up by name, and the serialized fields set as the editor would set them.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Called by the engine's Load through Application.sceneBuilder (set in Game.Start) once the
    /// previous scene's root objects that were not kept are gone. Every scene gets a SceneManager
    /// object first; a level name the switch doesn't know gets nothing else.
    /// </summary>
    public static void Build(string level)
    {
        Make("SceneManager").AddComponent<SceneManager>();
        switch (level)
        {
            case "home": Home(); break;
            case "gameView": GameView(); break;
            case "barcodeScanner": Make("Camera").AddComponent<Renderer>().gameObject.AddComponent<CameraScript>(); break;
            case "enterCompetition": EnterCompetition(); break;
        }
    }

    /// <summary>
    /// Setting transform.parent also adds the object to the parent's children list. An object made
    /// inactive, or placed under an inactive parent, is skipped by Find, FindObjectsOfType,
    /// Game.Show and engine messages, because the engine looks only at objects that are active in
    /// the hierarchy.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var obj = new GameObject(name);
        obj.transform.parent = parent?.transform;
        obj.SetActive(active);
        return obj;
    }

    /// <summary>
    /// Game.Show prints the Text component's string. An empty string prints nothing until a script
    /// fills it in.
    /// </summary>
    static GameObject Label(string name, string text, GameObject parent = null, bool active = true)
    {
        var obj = Make(name, parent, active);
        obj.AddComponent<Text>().text = text;
        return obj;
    }

    /// <summary>
    /// Fills a private field the way the editor would fill a serialized one. GetField looks only on
    /// the component's own runtime type, so a name that type doesn't declare gives null, and the
    /// SetValue call then throws.
    /// </summary>
    static void Serialize(object component, string field, object value) =>
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);

    /// <summary>
    /// Each public field declared on SFXScript gets its own child AudioSource named after the
    /// field. This assumes every such field is of type AudioSource; any other type makes SetValue
    /// throw.
    /// </summary>
    static void Home()
    {
        var sounds = Make("SoundEffects").AddComponent<SFXScript>();
        foreach (var field in typeof(SFXScript).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
        {
            var source = Make(field.Name, sounds.gameObject).AddComponent<AudioSource>();
            // Sources whose names end in "Music" loop, so they keep reporting as playing. The
            // other sounds show as playing only for the frame they start and the frame after.
            source.loop = field.Name.EndsWith("Music");
            field.SetValue(sounds, source);
        }
        Make("PlayButton").AddComponent<Button>();
        Make("TutorialButton").AddComponent<Button>();
        Make("SubmitButton").AddComponent<Button>();
        var outOfLives = Make("OutOfLives").AddComponent<OutOfLivesScript>();
        // The panel is an inactive child of OutOfLives, so it stays out of Find and Show until a
        // script activates it.
        Serialize(outOfLives, "_panel", Label("OutOfLivesPanel", "You are out of lives", outOfLives.gameObject, false));
        Label("Message", "").AddComponent<MessageScript>();
        Label("SpecialEggsCounter", "").AddComponent<SpecialEggScript>();
        Make("VolumeSlider").AddComponent<Slider>().gameObject.AddComponent<VolumeSliderScript>();
        Make("Penguin").AddComponent<Animator>().gameObject.AddComponent<PenguinScript>();
        // Penguin2 is the same setup as Penguin except that its private _second field is true.
        Serialize(Make("Penguin2").AddComponent<Animator>().gameObject.AddComponent<PenguinScript>(), "_second", true);
    }

    /// <summary>
    /// Instantiate copies child objects too, so every clone of an effect brings its own Number
    /// child with a SpriteRenderer.
    /// </summary>
    static GameObject Effect(string name, GameObject prefabs)
    {
        var effect = Make(name, prefabs);
        Make("Number", effect).AddComponent<SpriteRenderer>();
        return effect;
    }

    static void GameView()
    {
        var scripts = Make("Scripts");
        scripts.AddComponent<EggManagerScript>();
        scripts.AddComponent<PointsScript>();
        var effects = scripts.AddComponent<SpecialEffectsScript>();
        Label("pointsNumber", "0");
        Label("Exclamations", "").AddComponent<ExclamationScript>();
        Make("SpecialEffects");
        // Prefabs are assets, not scene objects: they wait under an inactive holder.
        var prefabs = Make("Prefabs", null, false);
        // The three smash prefabs are hidden under the inactive holder. Instantiate copies their
        // own activeSelf, which is true, and gives the clone no parent, so clones appear at the
        // root.
        effects.badSmashPrefab = Effect("BadSmash", prefabs);
        effects.goodSmashPrefab = Effect("GoodSmash", prefabs);
        effects.greatSmashPrefab = Effect("GreatSmash", prefabs);
        // GainEgg is made at the root and active, so unlike the smash prefabs it can be found by
        // name and is listed by Show.
        effects.gainEggPrefab = Make("GainEgg");
        effects.gainEggPrefab.AddComponent<Animator>();
        // Two eggs the spawner would have made.
        Make("TargetPrefab(Clone)").AddComponent<BoxCollider2D>();
        Make("TargetPrefab(Clone)").AddComponent<BoxCollider2D>();

        var pauseButton = Make("PauseButton");
        pauseButton.AddComponent<Button>();
        var pause = pauseButton.AddComponent<PauseButtonScript>();
        // PauseMenu starts inactive at the root, and the script is given a reference to it.
        pause.pauseMenu = Label("PauseMenu", "Paused", null, false);
        pause.tutorial = Make("Tutorial");
        // The Tutorial object holds its own TutorialScript, and the script points back to that
        // object through tutorialGameObject.
        var tutorial = pause.tutorial.AddComponent<TutorialScript>();
        tutorial.tutorialGameObject = pause.tutorial;
        tutorial.heading = Label("Heading", "", pause.tutorial).GetComponent<Text>();
        tutorial.description = Label("Description", "", pause.tutorial).GetComponent<Text>();
        tutorial.image = Make("Picture", pause.tutorial).AddComponent<Image>();
        tutorial.leftButton = Make("LeftArrow", pause.tutorial).AddComponent<Button>();
        tutorial.rightButton = Make("RightArrow", pause.tutorial).AddComponent<Button>();
        // Three pages are added, numbered 1 to 3, and each page gets its own new Sprite.
        for (int page = 1; page <= 3; page++)
            tutorial.tutorials.Add(new TutorialPages { heading = "Tutorial page " + page, description = "How to play, part " + page, image = new Sprite() });
    }

    /// <summary>
    /// The field's Image starts disabled, so Show prints "image hidden" for the field until a
    /// script enables it.
    /// </summary>
    static InputField Field(string name, GameObject parent)
    {
        var field = Make(name, parent).AddComponent<InputField>();
        field.image = field.gameObject.AddComponent<Image>();
        field.image.enabled = false;
        return field;
    }

    /// <summary>
    /// The Serialize names must match non-public fields declared on SubmissionManagerScript. The
    /// two input fields are children of Input, and the Success and NoInternet labels start as
    /// inactive root objects.
    /// </summary>
    static void EnterCompetition()
    {
        var submission = Make("SubmissionManager").AddComponent<SubmissionManagerScript>();
        Make("Spinner").AddComponent<Image>().enabled = false;
        var input = Make("Input");
        Field("EmailAddressField", input);
        Field("CardNumberField", input);
        Serialize(submission, "inputObject", input);
        Serialize(submission, "successObject", Label("Success", "Your entries are in", null, false));
        Serialize(submission, "noInternetObject", Label("NoInternet", "No internet connection", null, false));
    }
}
