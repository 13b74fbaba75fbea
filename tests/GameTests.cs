/*
 * Plays the game's scripts through the UnityEngine classes under stubs as a player would. Each
 * test loads a scene, whose objects come from the handler the static constructor adds. It then
 * sends the messages that pointer events, keys and contacts would, runs frames, and checks
 * positions, velocities, colours, texts and Time.timeScale. The active scene, Time.timeScale and
 * the key and coroutine lists are static and shared, so tests run one at a time and Load resets
 * the time scale.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// The handler is added once for the class rather than per test, because each extra handler
    /// would build every loaded scene's objects again.
    /// </summary>
    static GameTests() => SceneManager.sceneLoaded += Scenes.Build;

    static GameObject Find(string name) => GameObject.Find(name);

    /// <summary>
    /// Only the red channel is read: 255 is white, and the fades move it.
    /// </summary>
    static byte Colour(string name) => Find(name).GetComponent<Image>().color.r;

    static Vector2 Velocity() => Find("Player").GetComponent<Rigidbody2D>().velocity;

    /// <summary>Loads the scene as a new run of the game does, and runs its first frame.</summary>
    static void Load(string scene)
    {
        // Time.timeScale is static and keeps what an earlier test left, such as the 0 of the start
        // pause.
        Time.timeScale = 1;
        SceneManager.LoadScene(scene);
        Engine.Frame();
    }

    /// <summary>Loads the stage, clicks the character (none when null) and decides.</summary>
    static void Choose(string character)
    {
        Load("TestStage");
        if (character != null) Find(character).SendMessage("OnClickPointer");
        Find("CharSelect").SendMessage("SearchSelectCharacter");
    }

    /// <summary>Chooses Kimo and waits past the 2-second start.</summary>
    static GameObject Play()
    {
        Choose("Kimo");
        // 2.1 s is 126 frames, six past the 120 frames of the start.
        Engine.Run(2.1f);
        return Find("Player");
    }

    /// <summary>Pointing at the picture fades it from 250 by 2 a frame; leaving makes it white.</summary>
    static void AssertPointingFades(string name)
    {
        Find(name).SendMessage("OnPlugPointer");
        Engine.Run(0.5f);
        // Run(0.5f) is 30 frames, so 250 − 30 × 2 = 190.
        Assert.Equal(190, Colour(name));
        Find(name).SendMessage("OffPlugPoitner");
        Assert.Equal(255, Colour(name));
    }

    /// <summary>
    /// This is null while Result is inactive, since Find sees only active objects. Child 0 is
    /// StageText.
    /// </summary>
    static string ResultText() => Find("Result")?.transform.GetChild(0).GetComponent<Text>().text;

    [Fact]
    public void CharacterSelectFadesThePointedPictureAndHidesOnDecide()
    {
        Load("TestStage");
        var charSelect = Find("CharSelect");
        AssertPointingFades("Kimo");

        Find("Kimo").SendMessage("OnClickPointer");
        charSelect.SendMessage("SearchSelectCharacter");
        Assert.Null(Find("CharSelect"));
        Assert.Equal("Kimo", charSelect.GetComponent<CharSeleUIParent>().GetSelectCharacterName());
    }

    [Fact]
    public void FadeTurnsBackAtBottomAndTopColour()
    {
        Load("TestStage");
        Find("Ikuchimu").SendMessage("OnPlugPointer");
        // Fading from 250 by 2 a frame reaches 100 after 75 frames. In the 240 frames it must then
        // climb back to 255 and start down again, so the last value is below 255.
        var colours = Enumerable.Range(0, 240).Select(_ => { Engine.Frame(); return Colour("Ikuchimu"); }).ToList();
        int bottom = colours.IndexOf(100);
        Assert.Equal(100, colours.Min());
        Assert.Equal(255, colours.Skip(bottom).Max());
        Assert.True(colours.Last() < 255);
    }

    [Theory]
    [InlineData("Kimo", "Kimo art")]
    [InlineData(null, "Ikuchimu art")]
    public void ChosenCharacterSpawnsAndTheGameUnpausesTwoSecondsLater(string character, string art)
    {
        Choose(character);
        // 1.9 s is 114 frames, still paused. 0.2 s more makes 126 frames, past 120.
        Engine.Run(1.9f);
        var player = Find("Player");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal((-7f, 1.5f), (player.transform.position.x, player.transform.position.y));
        Assert.Equal(art, player.transform.GetChild(0).gameObject.name);
        Engine.Run(0.2f);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void PlayerRunsRightWithCameraAndBackgroundFollowingAndIgnoresUntaggedContacts()
    {
        var player = Play();
        float start = player.transform.position.x;
        player.SendMessage("OnCollisionEnter2D", new Collision2D(Find("BackGround")));
        Engine.Run(2);
        float x = player.transform.position.x;
        // The player moves one unit in 120 frames while velocity x stays 0, so the move comes from
        // the transform, not from the body.
        Assert.Equal(start + 1, x, 2);
        Assert.Equal(0, Velocity().x);
        var camera = Find("Main Camera").transform.position;
        Assert.Equal(x + 7, camera.x, 1);
        Assert.Equal((0f, -10f), (camera.y, camera.z));
        Assert.Equal(x + 7, Find("BackGround").transform.position.x, 1);
    }

    [Fact]
    public void SpaceJumpsTwiceWithATiltUntilLandingOnGround()
    {
        var player = Play();
        Input.Press(KeyCode.Space);
        Engine.Run(0.5f);
        // With no gravity in this engine, velocities only add up. One jump gives 6, a second gives
        // 12, and a third press before landing adds nothing.
        Assert.Equal(6, Velocity().y);
        Assert.Equal(15, player.transform.eulerAngles.z);
        for (int i = 0; i < 2; i++) { Input.Press(KeyCode.Space); Engine.Frame(); }
        Assert.Equal(12, Velocity().y);

        player.SendMessage("OnCollisionEnter2D", new Collision2D(Find("Ground")));
        Assert.Equal(0, player.transform.eulerAngles.z);
        for (int i = 0; i < 3; i++) { Input.Press(KeyCode.Space); Engine.Frame(); }
        // After landing, three presses allow two more jumps: 12 + 6 + 6 = 24.
        Assert.Equal(24, Velocity().y);
    }

    [Fact]
    public void OverlappingJumpsTiltNoFurtherThan45Degrees()
    {
        var player = Play();
        for (int i = 0; i < 2; i++) { Input.Press(KeyCode.Space); Engine.Frame(); }
        var angles = Enumerable.Range(0, 60).Select(_ => { Engine.Frame(); return player.transform.eulerAngles.z; }).ToList();
        // Over the next 60 frames, the tilt must reach 45 and go no further.
        Assert.Equal(45, angles.Max());
    }

    [Fact]
    public void FinishContactKnocksBackOnceAndShowsDeadThreeSecondsLater()
    {
        var player = Play();
        player.SendMessage("OnCollisionEnter2D", new Collision2D(Find("Rock")));
        // 2.9 s is 174 frames, short of the 180 frames of three seconds, so the result is still
        // hidden.
        Engine.Run(2.9f);
        float x = player.transform.position.x;
        Assert.Equal((-4f, 4f), (Velocity().x, Velocity().y));
        Assert.Null(ResultText());
        Engine.Run(0.2f);
        Assert.Equal(x, player.transform.position.x);
        Assert.Equal("ステージ名：TestStage  Dead", ResultText());
    }

    [Fact]
    public void GoalTriggerPushesAndStopsThePlayerAndShowsClearThreeSecondsLater()
    {
        var player = Play();
        player.SendMessage("OnTriggerEnter2D", Find("Goal").GetComponent<Collider2D>());
        float x = player.transform.position.x;
        Engine.Run(2.9f);
        // The goal's push of (10, 0.2) stays as set, and the x read right after the trigger never
        // changes.
        Assert.Equal((10f, 0.2f), (Velocity().x, Velocity().y));
        Assert.Equal(x, player.transform.position.x);
        Assert.Null(ResultText());
        Engine.Run(0.2f);
        Assert.Equal("ステージ名：TestStage  Clear", ResultText());
    }

    [Fact]
    public void ResultButtonsRestartAndGoToStageSelectAndTitle()
    {
        var player = Play();
        player.SendMessage("OnCollisionEnter2D", new Collision2D(Find("Rock")));
        Engine.Run(3.1f);
        AssertPointingFades("Restart");

        Find("Restart").SendMessage("OnClickPointer");
        // After the click and one frame, the stage is built anew: no Player yet, the character
        // picker back, and time paused.
        Engine.Frame();
        Assert.Equal("TestStage", SceneManager.GetActiveScene().name);
        Assert.Null(Find("Player"));
        Assert.NotNull(Find("CharSelect"));
        Assert.Equal(0, Time.timeScale);

        Find("GameManager").SendMessage("ToStageSlect");
        // LoadScene replaces the scene at once here, so the name is checked with no frame in
        // between.
        Assert.Equal("StageSelect", SceneManager.GetActiveScene().name);
        Load("TestStage");
        Find("GameManager").SendMessage("ToTitle");
        Assert.Equal("Title", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void StageSelectAddsOneButtonASecondFrom1To3()
    {
        Load("StageSelect");
        var content = Find("Content").transform;
        // The first frame makes one button, and another comes each second up to nine, named 1-1
        // through 3-3.
        Assert.Equal(1, content.childCount);
        Engine.Run(1);
        Assert.Equal(2, content.childCount);
        Engine.Run(8);
        // Each button's child 1 is its Text, after the Image at 0.
        var names = Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i).GetChild(1).GetComponent<Text>().text);
        Assert.Equal(new[] { "1-1", "1-2", "1-3", "2-1", "2-2", "2-3", "3-1", "3-2", "3-3" }.Select(n => "Stage:" + n), names);
    }
}
