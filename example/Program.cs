// The engine's part: builds scene "Main" and the two prefabs, reads the mouse as typed commands,
// runs the frames and prints what happens.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
    public static void Main(string[] args)
    {
        Start(args.Length > 1 ? int.Parse(args[0]) : 1000, args.Length > 1 ? int.Parse(args[1]) : 800);
        Console.WriteLine("commands: move X Y, press, release, wait SECONDS, skip, restart");
        for (string line; (line = Console.ReadLine()) != null;)
            Run(line);
    }

    // Sets the screen, holds the prefabs in Resources, loads scene "Main" and runs its first frame.
    public static void Start(int width, int height)
    {
        Screen.width = width;
        Screen.height = height;
        Input.mousePosition = new Vector3(width / 2, height / 2, 0);
        Input.leftButton = false;
        Resources.Add("Prefabs/EnemyShooter", EnemyShooter());
        Resources.Add("Prefabs/Asteroid", Asteroid());
        SceneManager.Register("Main", BuildMain);
        SceneManager.LoadScene("Main");
        Engine.Frame();
    }

    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                case "move": Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0); break;
                case "press": Input.leftButton = true; break;
                case "release": Input.leftButton = false; break;
                case "wait":
                    for (int frames = (int)MathF.Round(Number(words[1]) / Engine.FrameTime); frames > 0; frames--)
                        Engine.Frame();
                    Console.WriteLine(State());
                    break;
                case "skip": GameObject.Find("DialogEnder").SetActive(false); break;
                case "restart":
                    // As in the engine, the scene's first frame runs before the player can click again.
                    GameObject.Find("GameManager").GetComponent<GameManager>().Restart();
                    Engine.Frame();
                    break;
                default: throw new FormatException();
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is NullReferenceException)
        {
            Console.WriteLine("cannot do \"" + line + "\"; commands: move X Y, press, release, wait SECONDS, skip, restart");
        }
    }

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    public static string State()
    {
        GameObject player = GameObject.Find("Player"), enemies = GameObject.Find("Enemies");
        Transform ui = GameObject.Find("UI").transform;
        var intro = ui.GetChild(0).GetComponent<dialogMover>();
        var live = enemies == null ? Array.Empty<string>() :
            enemies.GetComponentsInChildren<EnemyShip>().Select(s => "ship" + s.transform.position + " hp " + s.m_HP)
            .Concat(enemies.GetComponentsInChildren<Bullet>().Select(b => "asteroid" + b.transform.position + " hp " + b.m_HP));
        return string.Format(CultureInfo.InvariantCulture, "t={0:0.00} player{1} hp {2} | earth {3} | {4} | panels: {5} | dialog x: {6} | camera {7}",
            Time.time, player.transform.position, player.GetComponent<PlayerShip>().m_HP,
            GameObject.Find("Earth").GetComponent<Image>().color, string.Join(", ", live.DefaultIfEmpty("no enemies")),
            string.Join(" ", Enumerable.Range(0, 3).Select(ui.GetChild).Where(p => p.gameObject.active).Select(p => p.gameObject.name)),
            string.Join(" ", new[] { intro.Portrait, intro.Name, intro.nameShadow, intro.Dialog }.Select(g => g.transform.position.x.ToString("0"))),
            GameObject.Find("Main Camera").GetComponent<Camera>().rect);
    }

    static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0)
    {
        var go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent.transform);
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    static void Body(GameObject go, float mass, float radius)
    {
        go.AddComponent<Image>();
        go.AddComponent<Rigidbody2D>().mass = mass;
        go.AddComponent<CircleCollider2D>().radius = radius;
    }

    static GameObject EnemyShooter()
    {
        GameObject ship = Make("EnemyShooter");
        Body(ship, 2, 20);
        ship.AddComponent<EnemyShip>();
        Make("Muzzle", ship, 30);
        return ship;
    }

    static GameObject Asteroid()
    {
        GameObject asteroid = Make("Asteroid");
        Body(asteroid, 0.01f, 5);
        asteroid.AddComponent<Bullet>();
        return asteroid;
    }

    static AudioSource Sound(GameObject go, string clip, float length)
    {
        var source = go.AddComponent<AudioSource>();
        source.clip = new AudioClip(clip, length);
        return source;
    }

    static void BuildMain()
    {
        GameObject camera = Make("Main Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<cameraResizer>();
        Make("GameManager").AddComponent<GameManager>();

        GameObject audio = Make("AudioManager");
        audio.AddComponent<AudioSource>();
        var sounds = audio.AddComponent<audioManager>();
        sounds.GravityOn = new AudioClip("GravityOn", 0.5f);
        sounds.GravityLoop = new AudioClip("GravityLoop", 2f);
        sounds.GravityOff = new AudioClip("GravityOff", 0.5f);
        sounds.Exploder = Sound(Make("Exploder", audio), "Explosion", 1f);
        sounds.Collider = Sound(Make("Collider", audio), "Collision", 0.3f);

        GameObject canvas = Make("Canvas");
        canvas.AddComponent<WavesManager>();
        GameObject earth = Make("Earth", canvas);
        var earthImage = earth.AddComponent<Image>();
        earthImage.color = new Color(0.2f, 0.6f, 1f);
        earth.AddComponent<CircleCollider2D>().radius = 50;
        earth.AddComponent<Earth>().m_Earth = earthImage;

        GameObject player = Make("Player", canvas);
        player.AddComponent<PlayerShip>()._audioManager = sounds;
        player.AddComponent<Animator>();
        player.AddComponent<Rigidbody2D>().isKinematic = true;
        player.AddComponent<CircleCollider2D>().radius = 20;
        Make("Enemies", canvas);

        GameObject ui = Make("UI", canvas);
        GameObject introPanel = Make("Intro", ui);
        var intro = introPanel.AddComponent<dialogMover>();
        (intro.Portrait, intro.destPortrait) = (Make("Portrait", introPanel, -900, -250), -400);
        (intro.Name, intro.destName) = (Make("Name", introPanel, -800, -180), -250);
        (intro.nameShadow, intro.destNameShadow) = (Make("NameShadow", introPanel, -797, -183), -247);
        (intro.Dialog, intro.destDialog) = (Make("Dialog", introPanel, -1000, -300), 50);
        Make("DialogEnder", introPanel, 400, -350);
        Make("GameOver", ui).SetActive(false);
        Make("Win", ui).SetActive(false);
    }
}
