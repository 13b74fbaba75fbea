// The host's part that the engine plays for these scripts: loads TestStage, runs its frames, and
// hands the player's typed commands to the scripts as the scene's event triggers, buttons and
// physics would.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Subscribing first matters: LoadScene raises sceneLoaded at once, and only that handler fills the
// new scene, so without it TestStage would be empty. The first frame then runs each script's
// Start.
SceneManager.sceneLoaded += Scenes.Build;
SceneManager.LoadScene("TestStage");
Engine.Frame();

string line;
// Commands run until input ends, and frames run only when a command asks for them, so nothing
// moves between commands.
while ((line = Console.ReadLine()) != null)
{
    // Runs of spaces give no empty words, and a blank line is skipped.
    var word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (word.Length == 0) continue;
    if (word[0] == "show" && word.Length == 1)
    {
        Console.WriteLine($"scene {SceneManager.GetActiveScene().name}, timeScale {Time.timeScale}");
        foreach (var root in SceneManager.GetActiveScene().GetRootGameObjects()) Show(root, "");
    }
    else if (word[0] == "wait" && word.Length == 2 && float.TryParse(word[1], out var seconds)) Engine.Run(seconds);
    else if (word[0] == "press" && word.Length == 2 && Enum.TryParse<KeyCode>(word[1], out var key))
    {
        // Press only queues the key. The frame's Input.NextFrame makes GetKeyDown true for that
        // frame alone, and the next frame clears it.
        Input.Press(key);
        Engine.Frame();
    }
    else if (word[0] == "send" && word.Length == 3 || (word[0] == "hit" || word[0] == "enter") && word.Length == 2)
    {
        var target = GameObject.Find(word[1]);
        var player = GameObject.Find("Player");
        if (target == null) Console.WriteLine($"{word[1]} is not active in the scene");
        else if (word[0] == "send")
        {
            // LoadScene makes a new Scene object, so a different reference after the message shows
            // that the method loaded a scene.
            var scene = SceneManager.GetActiveScene();
            target.SendMessage(word[2]);
            // A scene that loads runs its first frame, as at the start.
            if (SceneManager.GetActiveScene() != scene) Engine.Frame();
        }
        else if (player == null) Console.WriteLine("Player is not active in the scene");
        else if (word[0] == "hit") player.SendMessage("OnCollisionEnter2D", new Collision2D(target));
        else if (target.GetComponent<Collider2D>() == null) Console.WriteLine($"{word[1]} has no trigger");
        else player.SendMessage("OnTriggerEnter2D", target.GetComponent<Collider2D>());
    }
    else Console.WriteLine("commands: wait SECONDS, press Space, send OBJECT METHOD, hit OBJECT, enter OBJECT, show");
}

// An inactive object is left out with all its children, which matches what GameObject.Find can
// see. Each level adds two spaces of indent.
static void Show(GameObject gameObject, string indent)
{
    if (!gameObject.activeSelf) return;
    var transform = gameObject.transform;
    // Angles print as stored in [0, 360), so a tilt of -15 shows as 345.
    var line = $"{indent}{gameObject.name} ({transform.position.x:0.##}, {transform.position.y:0.##}, {transform.position.z:0.##}) z {transform.eulerAngles.z:0.##}";
    if (gameObject.GetComponent<Image>() is Image image) line += $" colour {image.color.r},{image.color.g},{image.color.b}";
    if (gameObject.GetComponent<Text>() is Text text) line += $" text \"{text.text}\"";
    if (gameObject.GetComponent<Rigidbody2D>() is Rigidbody2D body) line += $" velocity ({body.velocity.x:0.##}, {body.velocity.y:0.##})";
    Console.WriteLine(line);
    for (int i = 0; i < transform.childCount; i++) Show(transform.GetChild(i).gameObject, indent + "  ");
}
