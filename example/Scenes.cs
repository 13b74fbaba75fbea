using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's scenes, built in code when each one loads: only the objects and components that the
/// scripts look up or are bound to. A blank child named after a piece of art stands in for it.
/// </summary>
public static class Scenes
{
    public static void Build(Scene scene)
    {
        if (scene.name == "TestStage") TestStage();
        if (scene.name == "StageSelect") StageSelect();
    }

    static void TestStage()
    {
        Make("GameManager").AddComponent<GameManager>();

        var result = Make("Result").transform;
        Make("StageText", result).AddComponent<Text>();
        Make("DistanceText", result).AddComponent<Text>();
        var restart = Make("Restart", result);
        restart.AddComponent<Image>();
        restart.AddComponent<StartButtonUI>();

        // Set as the engine's loader sets a serialized field.
        var generator = Make("Generator").AddComponent<Generator>();
        typeof(Generator).GetField("players", BindingFlags.Instance | BindingFlags.NonPublic)
            .SetValue(generator, new[] { Character("Kimo"), Character("Ikuchimu") });

        var charSelect = Make("CharSelect");
        charSelect.AddComponent<CharSeleUIParent>();
        foreach (var name in new[] { "Kimo", "Ikuchimu" })
        {
            var picture = Make(name, charSelect.transform);
            picture.AddComponent<Image>();
            picture.AddComponent<CharSeleUI>();
        }

        Make("Main Camera").AddComponent<MoveCamera>();
        Make("BackGround");
        Make("Ground").tag = "Ground";
        Make("Rock").tag = "Finish";
        var goal = Make("Goal");
        goal.tag = "Goal";
        goal.AddComponent<Collider2D>();
    }

    static void StageSelect()
    {
        Make("StageSelecter").AddComponent<StageSelecter>();
        Make("Content");

        var button = Make("SelectBack");
        Make("Image", button.transform).AddComponent<Image>();
        Make("Text", button.transform).AddComponent<Text>();
        Resources.Register("SelectBack", button);
    }

    /// <summary>A character prefab.</summary>
    static GameObject Character(string name)
    {
        var prefab = Make(name);
        prefab.AddComponent<Player>();
        prefab.AddComponent<Rigidbody2D>();
        Make(name + " art", prefab.transform);
        Resources.Register("Characters/" + name, prefab);
        return prefab;
    }

    static GameObject Make(string name, Transform parent = null)
    {
        var gameObject = new GameObject(name);
        if (parent != null) gameObject.transform.SetParent(parent, false);
        return gameObject;
    }
}
