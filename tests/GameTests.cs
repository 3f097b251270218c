using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// One class, so the tests run one after another on the one engine stand-in.
public class GameTests
{
    /// <summary>
    /// Reads only non-public fields, so a public field or a misspelt name gives null and then a
    /// NullReferenceException.
    /// </summary>
    private static T Get<T>(object component, string field) =>
        (T)component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(component);

    private static FishingController Lake()
    {
        Scenes.Register();
        PlayerLoop.quit = false;
        Random.InitState(7);
        PlayerLoop.Load(1);
        PlayerLoop.Frame();
        return Object.FindObjectOfType<FishingController>();
    }

    /// <summary>
    /// The boat's box now overlaps the trigger at x, and the next frame sends OnTriggerEnter2D
    /// once; the pair is remembered, so staying put sends nothing more.
    /// </summary>
    private static void Arrive(float x)
    {
        Object.FindObjectOfType<MovementController>().transform.position = new Vector3(x, 0, 0);
        PlayerLoop.Frame();
    }

    /// <summary>
    /// Space is down for one frame and up the next, giving one GetKeyDown and one GetKeyUp.
    /// </summary>
    private static void Press()
    {
        PlayerLoop.Frame(KeyCode.Space);
        PlayerLoop.Frame();
    }

    // Casts, then plays until the minigame shows; returns the wait in seconds.
    private static double CastAndWait(FishingController fishing)
    {
        PlayerLoop.Frame(KeyCode.Space);
        int frames = 0;
        for (; !fishing.fishingUI.activeSelf; frames++) PlayerLoop.Frame();
        return frames * 0.02;
    }

    [Fact]
    public void TitleSpaceLoadsTheLakeAndEscapeQuits()
    {
        Scenes.Register();
        PlayerLoop.quit = false;
        PlayerLoop.Load(0);
        PlayerLoop.Run(0.1f);
        Assert.Null(Object.FindObjectOfType<GameManager>());
        PlayerLoop.Frame(KeyCode.Space);
        // The scene load runs at the end of the space frame, so the lake exists as soon as Frame
        // returns.
        Assert.NotNull(Object.FindObjectOfType<GameManager>());

        PlayerLoop.Load(0);
        PlayerLoop.Frame(KeyCode.Escape);
        Assert.True(PlayerLoop.quit);
    }

    [Fact]
    public void GameFlowFishesAtASpotMovesOnAndGoesHome()
    {
        FishingController fishing = Lake();
        MovementController movement = Object.FindObjectOfType<MovementController>();
        GameManager game = Object.FindObjectOfType<GameManager>();
        Assert.True(movement.enabled);
        Assert.False(fishing.enabled);
        // At the first spot, both scripts are still off after 5.4 s (270 frames), and fishing is
        // on by 5.6 s.
        Arrive(-60);
        PlayerLoop.Run(5.4f);
        Assert.False(fishing.enabled || movement.enabled);
        PlayerLoop.Run(0.2f);
        Assert.True(fishing.enabled);

        // Forcing four catches makes the fisher move on, and movement comes back between 2.9 and
        // 3.1 s later.
        fishing.itemsFished = 4;
        PlayerLoop.Run(2.9f);
        Assert.False(fishing.enabled || movement.enabled);
        PlayerLoop.Run(0.2f);
        Assert.True(movement.enabled);

        // A zero time limit starts the trip home; within 3.1 s the mist is off and the character
        // faces -1.
        game.timeLimit = 0;
        PlayerLoop.Run(3.1f);
        Assert.False(game.mists[0].gameObject.activeSelf);
        Assert.Equal(-1, movement.characterContainer.transform.localScale.x);
        Arrive(20);
        PlayerLoop.Run(3.9f);
        Assert.Null(Object.FindObjectOfType<MenuManager>());
        PlayerLoop.Run(0.2f);
        Assert.NotNull(Object.FindObjectOfType<MenuManager>());
    }

    [Fact]
    public void RowingStrokePushesTheBoatAndTheThirdSpotTurnsIt()
    {
        Lake();
        MovementController movement = Object.FindObjectOfType<MovementController>();
        // Holding space for 1 s (50 frames) and then releasing makes one stroke, which must set
        // the boat moving in negative x.
        PlayerLoop.Run(1, KeyCode.Space);
        PlayerLoop.Frame();
        Assert.True(movement.GetComponent<Rigidbody2D>().velocity.x < -3);
        Assert.True(Get<float>(movement, "constantSpeed") > 0);

        Arrive(-60);
        Arrive(-120);
        Assert.Equal(1, movement.characterContainer.transform.localScale.x);
        Arrive(-180);
        Assert.Equal(-1, movement.characterContainer.transform.localScale.x);
    }

    [Fact]
    public void StrokesCountOnlyUnderSpeedFiveAndAtLeastATenthOfASecondApart()
    {
        Lake();
        MovementController movement = Object.FindObjectOfType<MovementController>();
        Rigidbody2D boat = movement.GetComponent<Rigidbody2D>();
        PlayerLoop.Run(1, KeyCode.Space);
        PlayerLoop.Frame();
        float drift = Get<float>(movement, "constantSpeed");
        // A second stroke held only two frames (0.04 s), under the tenth of a second in the test
        // name, must not raise the drift.
        PlayerLoop.Run(0.04f, KeyCode.Space);
        PlayerLoop.Frame();
        Assert.True(Get<float>(movement, "constantSpeed") <= drift);

        PlayerLoop.Run(1, KeyCode.Space);
        drift = Get<float>(movement, "constantSpeed");
        // Forcing speed 6 just before release checks the speed-five limit: that stroke must not
        // raise the drift either.
        boat.velocity = new Vector2(-6, 0);
        PlayerLoop.Frame();
        Assert.True(Get<float>(movement, "constantSpeed") <= drift);
    }

    [Fact]
    public void FishingCastWaitReelAndCatch()
    {
        FishingController fishing = Lake();
        fishing.enabled = true;
        Assert.InRange(CastAndWait(fishing), 6, 14.1);

        // With the marker at x = 1000, far outside the zone, both presses miss, after which the
        // rod position is expected to be 5.
        fishing.fishingTrigger.GetComponent<RectTransform>().anchoredPosition = new Vector2(1000, 0);
        Press();
        Press();
        Assert.Equal(5, Get<int>(fishing, "fishingRodPosition"));

        fishing.fishingTrigger.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        // A 1000-wide zone makes every press a hit: four hits bring the rod position from 5 to 1,
        // and the fifth shows the caught item.
        fishing.indicator.GetComponent<BoxCollider2D>().size = new Vector2(1000, 40);
        for (int press = 0; press < 4; press++) Press();
        Assert.Equal(1, Get<int>(fishing, "fishingRodPosition"));
        Assert.False(fishing.itemCanvas.activeSelf);
        Press();
        Item item = Get<Item>(fishing, "currentItem");
        Assert.True(fishing.itemCanvas.activeSelf);
        Assert.Contains(item, fishing.items1);
        Assert.Equal(item.itemReaction, fishing.itemText.text);
        Assert.Same(item.itemImage, fishing.itemImage.sprite);
        Assert.Equal(0, fishing.itemsFished);
        Press();
        Assert.Equal(1, fishing.itemsFished);
        Assert.False(fishing.itemCanvas.activeSelf);
    }

    [Fact]
    public void CatchesUnlockPoolsAndItemFourScores()
    {
        FishingController fishing = Lake();
        fishing.enabled = true;
        fishing.indicator.GetComponent<BoxCollider2D>().size = new Vector2(1000, 40);
        int talks = fishing.fishingTalks.Count;
        // Across eight catches, the second pool and the extra fishing lines must be in from the
        // fourth, the third pool from the eighth, and only then does the score text read 1.
        for (int catches = 1; catches <= 8; catches++)
        {
            Assert.InRange(CastAndWait(fishing), 6, 14.1);
            while (!Get<bool>(fishing, "inspecting")) Press();
            Press();
            Assert.Equal(catches, fishing.itemsFished);
            Assert.Equal(catches >= 4, fishing.items.Contains(fishing.items2[0]));
            Assert.Equal(catches >= 4, fishing.fishingTalks.Count == talks + fishing.fishingTalksAdditional.Count);
            Assert.Equal(catches >= 8, fishing.items.Contains(fishing.items3[0]));
            Assert.Equal(catches == 8 ? "1" : null, fishing.fishScoreText.text);
        }
    }

    [Fact]
    public void TalkLineShowsWithoutPictureForSixSecondsAndIsNotSaidTwice()
    {
        FishingController fishing = Lake();
        Arrive(-60);
        // Arriving at a spot puts a start line on the canvas with the picture hidden; the canvas
        // is still up at 5.9 s and gone, picture back, by 6.1 s.
        Assert.Contains(fishing.stoppingTalks, talk => talk.talk == fishing.itemText.text);
        Assert.True(fishing.itemCanvas.activeSelf);
        Assert.False(fishing.itemImage.gameObject.activeSelf);
        PlayerLoop.Run(5.9f);
        Assert.True(fishing.itemCanvas.activeSelf);
        PlayerLoop.Run(0.2f);
        Assert.False(fishing.itemCanvas.activeSelf);
        Assert.True(fishing.itemImage.gameObject.activeSelf);

        string[] said = { fishing.itemText.text, null, null };
        for (int line = 1; line < 3; line++)
        {
            fishing.SayStarting();
            said[line] = fishing.itemText.text;
        }
        Assert.Equal(3, said.Distinct().Count());

        // With every line said, nothing is said and the picture comes back as before.
        PlayerLoop.Run(6.1f);
        // Marks every fishing and move-on line as said, so none of the three sayers has a new line
        // left.
        Get<List<Talk>>(fishing, "thingsSaid").AddRange(fishing.fishingTalks.Concat(fishing.movingTalks));
        fishing.SayStarting();
        fishing.SayMoveOn();
        typeof(FishingController).GetMethod("SaySomething", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(fishing, null);
        Assert.True(fishing.itemImage.gameObject.activeSelf);
    }

    [Fact]
    public void TargetZoneBoundsAndReset()
    {
        FishingController fishing = Lake();
        fishing.fishingUI.SetActive(true);
        RectTransform zone = fishing.indicator.GetComponent<RectTransform>();
        RectTransform marker = fishing.fishingTrigger.GetComponent<RectTransform>();
        marker.anchoredPosition = zone.anchoredPosition;
        Assert.True(fishing.indicator.isInBounds);
        marker.anchoredPosition = zone.anchoredPosition + new Vector2(250, 0);
        Assert.False(fishing.indicator.isInBounds);
        // A thousand random resets must keep the zone's x within -150 to 149 and its x scale
        // within 0.4 to 1.
        for (int reset = 0; reset < 1000; reset++)
        {
            fishing.indicator.Reset();
            Assert.InRange(zone.anchoredPosition.x, -150, 149);
            Assert.InRange(zone.localScale.x, 0.4f, 1);
        }
    }

    [Fact]
    public void PressMarkerAppearsAtTheMarkerAndGoesAfterAFifthOfASecond()
    {
        FishingController fishing = Lake();
        fishing.enabled = true;
        CastAndWait(fishing);
        fishing.fishingTrigger.GetComponent<RectTransform>().anchoredPosition = new Vector2(30, 5);
        PlayerLoop.Frame(KeyCode.Space);
        FeedbackController feedback = Object.FindObjectOfType<FeedbackController>();
        Assert.Same(fishing.fishingParent.transform, feedback.transform.parent);
        Assert.Equal(new Vector2(30, 5), feedback.GetComponent<RectTransform>().anchoredPosition);
        // After the press frame and nine more (0.18 s) the feedback is still there; the next
        // frame, 0.2 s on, ends with it destroyed.
        PlayerLoop.Run(0.18f);
        Assert.NotNull(Object.FindObjectOfType<FeedbackController>());
        PlayerLoop.Frame();
        Assert.Null(Object.FindObjectOfType<FeedbackController>());
    }

    [Fact]
    public void ColourFollowsSpace()
    {
        Lake();
        ColorSwitcher switcher = Object.FindObjectOfType<ColorSwitcher>();
        Material material = Get<Material>(switcher, "_material");
        PlayerLoop.Frame(KeyCode.Space);
        Assert.Equal(Get<Color>(switcher, "_color0"), material.GetColor("_Color"));
        PlayerLoop.Frame();
        Assert.Equal(Get<Color>(switcher, "_color1"), material.GetColor("_Color"));
    }

    [Fact]
    public void CameraImageGoesThroughTheThreeEffects()
    {
        Lake();
        // The screen checked here was left by the render in Lake()'s first frame, so no further
        // frame is needed.
        Assert.Equal("camera > Effect > Blur:2 > Blur:0 > Blur:1 > DOF", PlayerLoop.screen.content);
        Material dof = Get<Material>(Object.FindObjectOfType<DOF>(), "_DOFMaterial");
        Assert.Equal(1920 / 4, dof.GetTexture("_BlurTex").width);
    }
}
