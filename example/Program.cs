// Plays Unity's part for the game, on the stand-in in stubs/UnityEngine: builds the scenes in code,
// loads "Start", turns typed commands into the player's mouse input and prints the screen as text.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static UnityEngine.Object;

CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
bool quit = false;
Application.quitting += () => quit = true;
Scenes.Register();
SceneManager.LoadScene("Start");
Engine.Frame();
Scenes.Print();
// The Quit and scene buttons of a scene that has none, such as "Game".
var buttons = (LevelManager)new GameObject("Buttons").AddComponent(typeof(LevelManager));
for (string line; !quit && (line = Console.ReadLine()) != null;)
{
    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    float Number(int index) => float.Parse(words[index]);
    LevelManager levels = FindObjectOfType<LevelManager>() ?? buttons;
    try
    {
        switch (words.Length > 0 ? words[0] : "")
        {
            case "click" when words.Length == 3:
                Scenes.Drag(Number(1), Number(1), Number(2), 0);
                break;
            case "swipe" when words.Length == 4:
                Scenes.Drag(Number(1), Number(2), Number(3), 0);
                break;
            case "wait" when words.Length == 2:
                Engine.Run(Number(1));
                break;
            case "button" when words.Length == 2:
                // The load takes effect at the end of a frame; the next frame starts its scripts.
                levels.LoadLevel(words[1]);
                Engine.Run(2 * Engine.Step);
                break;
            case "quit" when words.Length == 1:
                levels.QuitRequest();
                continue;
            default:
                throw new FormatException();
        }
        Scenes.Print();
    }
    catch (FormatException)
    {
        Console.WriteLine("commands: click X Y | swipe X1 X2 Y | wait S | button SCENE | quit");
    }
}

/// <summary>
/// The scenes as Unity's editor holds them, with the objects, names, tags and inspector values that the
/// scripts look up, and the player's mouse; art is left out.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.Scenes["Start"] = Start;
        Engine.Scenes["Game"] = Game;
        Engine.Scenes["End"] = End;
    }

    static void Start()
    {
        Engine.Add(Make("Music", typeof(AudioSource), typeof(MusicPlayer)));
        Engine.Add(Make("Buttons", typeof(LevelManager)));
    }

    /// <summary>
    /// The camera sees x 0 to 7 and y 0 to 11 over 700 by 1100 pixels; enemies fall from y 10.
    /// </summary>
    static void Game()
    {
        GameObject camera = Make("Main Camera", typeof(Camera));
        camera.transform.position = new Vector3(3.5f, 5.5f, -10);
        var view = camera.GetComponent<Camera>();
        view.orthographicSize = 5.5f;
        view.pixelWidth = 700;
        view.pixelHeight = 1100;
        Engine.Add(camera);
        GameObject score = Make("Score", typeof(Text), typeof(ScoreKeeper));
        score.GetComponent<Text>().text = "0";
        Engine.Add(score);
        Engine.Add(Make("Sound", typeof(AudioSource)));
        GameObject arrow = Make("Arrow 1");
        arrow.transform.position = new Vector3(5.434f, -0.26f, 0);
        Engine.Add(arrow);
        GameObject level = Make("LevelText", typeof(Text));
        level.GetComponent<Text>().text = "Level 1";
        Engine.Add(level);
        Engine.Add(Make("Health", typeof(Slider)));
        GameObject destroyer = Body("Destroyer", null, 4, typeof(Destroyer));
        destroyer.transform.position = new Vector3(3.5f, 32, 0);
        Engine.Add(destroyer);

        GameObject shot = Body("Shot", "LowProjectile", 0.15f, typeof(Rigidbody), typeof(MeshRenderer), typeof(AudioSource),
            typeof(ProjectileController), typeof(Counter));
        shot.GetComponent<ProjectileController>().speed = 250;
        GameObject controller = Make("GameController", typeof(GameController));
        var game = controller.GetComponent<GameController>();
        game.lowCapProj = shot;
        game.enemyObjects = new[] { Enemy("Cube"), Enemy("Sphere"), Enemy("Capsule") };
        game.spawnValues = new Vector3(0, 10, 0);
        Engine.Add(controller);
    }

    static void End()
    {
        GameObject highscore = Make("High score", typeof(Text));
        GameObject current = Make("Current score", typeof(Text), typeof(MyScore));
        current.GetComponent<MyScore>().highscore = highscore;
        Engine.Add(highscore);
        Engine.Add(current);
        Engine.Add(Make("Buttons", typeof(LevelManager)));
    }

    static GameObject Enemy(string name)
    {
        return Body(name, "Enemy Objects", 0.4f, typeof(Rigidbody), typeof(MeshRenderer), typeof(EnemyController));
    }

    static GameObject Make(string name, params Type[] componentTypes)
    {
        var gameObject = new GameObject(name);
        foreach (Type type in componentTypes)
        {
            gameObject.AddComponent(type);
        }
        return gameObject;
    }

    /// <summary>
    /// An object with a trigger collider, and a material for its renderer if it has one.
    /// </summary>
    static GameObject Body(string name, string tag, float radius, params Type[] componentTypes)
    {
        GameObject body = Make(name, componentTypes);
        body.tag = tag;
        var collider = (Collider)body.AddComponent(typeof(Collider));
        collider.isTrigger = true;
        collider.radius = radius;
        var renderer = body.GetComponent<MeshRenderer>();
        if (renderer != null)
        {
            renderer.sharedMaterial = new Material();
        }
        return body;
    }

    /// <summary>
    /// Presses at screen pixel (fromX, y) on the GameController's object (in Unity its collider
    /// covers the play area), holds seconds and a frame, drags to toX and releases.
    /// </summary>
    public static void Drag(float fromX, float toX, float y, float seconds)
    {
        GameObject target = FindObjectOfType<GameController>().gameObject;
        Input.mousePosition = new Vector3(fromX, y, 0);
        target.SendMessage("OnMouseDown");
        Engine.Run(seconds);
        Input.mousePosition = new Vector3(toX, y, 0);
        Engine.Frame();
        target.SendMessage("OnMouseDrag");
        target.SendMessage("OnMouseUp");
    }

    public static void Print()
    {
        Console.WriteLine($"== {Engine.Scene} ==");
        foreach (Text text in FindObjectsOfType<Text>())
        {
            Console.WriteLine($"{text.gameObject.name}: {text.text}");
        }
        var health = FindObjectOfType<Slider>();
        var game = FindObjectOfType<GameController>();
        if (game != null)
        {
            Console.WriteLine($"health {health.value}");
            Console.WriteLine($"gun {game.colorState} ({new[] { "", "red", "green", "blue" }[game.colorState]}), Arrow 1 at {At(GameObject.Find("Arrow 1"))}");
        }
        foreach (Component body in FindObjectsOfType<EnemyController>().Concat<Component>(FindObjectsOfType<ProjectileController>()))
        {
            Color color = body.GetComponent<MeshRenderer>().sharedMaterial.color;
            Console.WriteLine($"{(body is EnemyController ? "enemy" : "shot")} {Name(color)} at {At(body.gameObject)}");
        }
    }

    static string At(GameObject gameObject) => $"x {gameObject.transform.position.x:0.00} y {gameObject.transform.position.y:0.00}";

    static string Name(Color color) => color == Color.red ? "red" : color == Color.green ? "green" : color == Color.blue ? "blue" : "none";
}
