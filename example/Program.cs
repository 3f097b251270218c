// The start: does the engine's part. It registers the title (scene 0) and the lake (scene 1),
// built in code from the real classes, loads the title and plays the keys read from standard
// input, one line `KEY SECONDS` each (KEY: space, escape or - for none).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene in code and fills the fields a scene file would; PlayerLoop.Load runs these
/// builders with loading set and wakes the active root objects only afterwards.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // The keys are the build indexes that Load and SceneManager.LoadScene look up; an index
        // not registered here throws from the dictionary.
        PlayerLoop.scenes[0] = Title;
        PlayerLoop.scenes[1] = Lake;
    }

    public static void Title() => new GameObject("Menu").AddComponent<MenuManager>();

    public static void Lake()
    {
        GameManager game = new GameObject("Game Manager").AddComponent<GameManager>();
        game.timeLimit = 700;
        game.mists = new[] { Add<ParticleSystem>("Mist 1"), Add<ParticleSystem>("Mist 2") };
        game.fadeInOut = Add<Animator>("Fade");

        GameObject boat = new GameObject("Boat");
        // Body and movement script get the same material object, so they share the one friction
        // value the physics stub reads each step.
        PhysicsMaterial2D water = new PhysicsMaterial2D { name = "Water" };
        Rigidbody2D body = boat.AddComponent<Rigidbody2D>();
        body.mass = 10;
        body.sharedMaterial = water;
        // Against a 1-wide destination trigger, the boat's box overlaps while their x centres are
        // within 2 + 0.5 = 2.5 units.
        boat.AddComponent<BoxCollider2D>().size = new Vector2(4, 1);
        boat.AddComponent<AudioSource>();
        MovementController movement = boat.AddComponent<MovementController>();
        movement.water = water;
        // The stub interpolates linearly between keys and clamps at the ends, so 1.5 gives 0.1 +
        // 0.3 × 0.5 = 0.25 and anything from 2 up gives 0.4.
        movement.curve = new AnimationCurve(new Keyframe(0, 0.05f), new Keyframe(1, 0.1f), new Keyframe(2, 0.4f));
        movement.forceMultiplier = 35;
        movement.rowSounds = Clips("Row", 3);
        movement.characterContainer = Child("Character", boat);
        movement.characterAnimator = movement.characterContainer.AddComponent<Animator>();

        FishingController fishing = Add<FishingController>("Fisherman", boat);
        fishing.fishingSource = fishing.gameObject.AddComponent<AudioSource>();
        fishing.characterAnimator = movement.characterAnimator;
        // Items 0 to 16 are split into pools of 4 (0–3), 4 (4–7) and 9 (8–16); the active list
        // starts empty, and the tests expect the pools to join it as catches mount.
        List<Item> all = Enumerable.Range(0, 17).Select(NewItem).ToList();
        fishing.items = new List<Item>();
        fishing.items1 = all.GetRange(0, 4);
        fishing.items2 = all.GetRange(4, 4);
        fishing.items3 = all.GetRange(8, 9);
        fishing.fishingTalks = Talks("Fishing line", 6);
        fishing.fishingTalksAdditional = Talks("Extra fishing line", 4);
        fishing.movingTalks = Talks("Move-on line", 2);
        fishing.stoppingTalks = Talks("Start line", 3);
        fishing.goHomeTalk = Talks("Home line", 1)[0];
        fishing.fishingReactionSounds = Clips("Reaction", 3);
        fishing.splash = Clips("Splash", 1)[0];
        fishing.reel = Clips("Reel", 1)[0];
        fishing.fail = Clips("Fail", 1)[0];
        // Image and text are the canvas's children, so switching the canvas off hides both.
        fishing.itemCanvas = new GameObject("Item Canvas");
        fishing.itemImage = Add<Image>("Item Image", fishing.itemCanvas);
        fishing.itemText = Add<TextMeshProUGUI>("Item Text", fishing.itemCanvas);
        fishing.fishScoreText = Add<TextMeshProUGUI>("Score");
        fishing.fishingUIAnimator = Add<Animator>("Fishing UI");
        fishing.fishingUI = fishing.fishingUIAnimator.gameObject;
        fishing.fishingParent = Child("Fishing Parent", fishing.fishingUI);
        fishing.indicator = Add<FishingIndicator>("Target Zone", fishing.fishingParent);
        // A 400 by 40 zone and a marker with the default 1 by 1 box, both under the fishing
        // parent; at scale 1 they overlap while their x centres are within 200.5.
        fishing.indicator.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(400, 40);
        fishing.fishingTrigger = Child("Marker", fishing.fishingParent);
        fishing.indicator.collider = fishing.fishingTrigger.AddComponent<BoxCollider2D>();
        fishing.positiveFeedback = Feedback("Hit");
        fishing.negativeFeedback = Feedback("Miss");

        // Fishing spots are at x = -60, -120 and -180 and home is at x = 20; the boat starts at 0.
        for (int spot = 1; spot <= 3; spot++) Destination("FishingDestination", -60 * spot);
        Destination("HomeDestination", 20);

        GameObject camera = new GameObject("Main Camera");
        Material blur = new Material("Blur");
        Set(camera.AddComponent<ImageEffect>(), "_material", new Material("Effect"));
        Set(camera.AddComponent<SeparableBlur>(), "_material", blur);
        // Render calls OnRenderImage on active behaviours in component order, so the image goes
        // through the effect, then the blur, then depth of field; blur and DOF share one material.
        Set(Set(camera.AddComponent<DOF>(), "_blurMaterial", blur), "_DOFMaterial", new Material("DOF"));

        ColorSwitcher switcher = Add<ColorSwitcher>("Water Colour");
        Set(Set(Set(switcher, "_material", new Material("Water")), "_color0", new Color(0, 0.3f, 0.6f)), "_color1", new Color(0, 0.2f, 0.4f));
    }

    /// <summary>Sets a serialized field, private ones too, as a scene file would.</summary>
    public static T Set<T>(T component, string field, object value)
    {
        // GetField returns null for a name it does not find, so a misspelt field fails here with a
        // NullReferenceException.
        typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(component, value);
        return component;
    }

    /// <summary>
    /// The RectTransform replaces the constructor's plain Transform, so every helper object has
    /// anchoredPosition; parenting without keeping world position leaves the local position at
    /// zero.
    /// </summary>
    private static T Add<T>(string name, GameObject parent = null) where T : Component, new()
    {
        GameObject gameObject = new GameObject(name);
        gameObject.AddComponent<RectTransform>();
        if (parent != null) gameObject.transform.SetParent(parent.transform, false);
        return gameObject.AddComponent<T>();
    }

    private static GameObject Child(string name, GameObject parent) => Add<RectTransform>(name, parent).gameObject;

    private static Item NewItem(int index)
    {
        Item item = Add<Item>("Item " + index);
        item.ItemIndex = index;
        item.itemImage = new Sprite { name = "Picture " + index };
        item.itemReaction = "Caught item " + index + "!";
        return item;
    }

    private static List<Talk> Talks(string text, int count) =>
        Enumerable.Range(1, count).Select(i =>
        {
            Talk talk = Add<Talk>(text + " " + i);
            talk.talk = text + " " + i;
            return talk;
        }).ToList();

    private static AudioClip[] Clips(string name, int count) =>
        Enumerable.Range(1, count).Select(i => new AudioClip { name = name + " " + i }).ToArray();

    private static GameObject Feedback(string name)
    {
        // The object is kept out of the scene list, so its FeedbackController wakes only in the
        // copies Instantiate makes.
        GameObject prefab = PlayerLoop.Prefab(name);
        prefab.AddComponent<RectTransform>();
        prefab.AddComponent<FeedbackController>();
        return prefab;
    }

    private static void Destination(string tag, float x)
    {
        BoxCollider2D trigger = Add<BoxCollider2D>(tag);
        // As a trigger, the box is reported to the boat's scripts as OnTriggerEnter2D once the
        // boat's body overlaps it.
        trigger.gameObject.tag = tag;
        trigger.isTrigger = true;
        trigger.size = new Vector2(1, 10);
        trigger.transform.position = new Vector3(x, 0, 0);
    }
}

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        PlayerLoop.Load(0);
        string line;
        // Reads until input ends or Application.Quit sets the flag; each line plays
        // Math.Round(seconds / 0.02) frames, so `space 0.5` holds space for 25 frames.
        while (!PlayerLoop.quit && (line = Console.ReadLine()) != null)
        {
            string[] parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length < 2) continue;
            KeyCode[] held = parts[0] == "space" ? new[] { KeyCode.Space } : parts[0] == "escape" ? new[] { KeyCode.Escape } : new KeyCode[0];
            // Invariant culture keeps the point as the decimal separator; a malformed number
            // throws and ends the run.
            PlayerLoop.Run(float.Parse(parts[1], CultureInfo.InvariantCulture), held);
        }
    }
}
