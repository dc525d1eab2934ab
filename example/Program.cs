// The host's part: the scenes and prefabs built in code, and the frames its input asks for.
using System;
using System.Linq;
using System.Reflection;
using Cinemachine;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;

public static class Program {
    public static Transform Camera;
    public static CinemachineVirtualCamera VirtualCamera;
    public static Volume Volume;
    public static Material Fade = new();

    /// <summary>
    /// Resets Engine and the scene list, then builds the Main scene's objects. Level content is not
    /// made here but by the sceneLoaded handler, which ignores the scene name, so every level
    /// loaded afterwards gets the same map.
    /// </summary>
    public static void Build(params string[] map) {
        Engine.Clear();
        // Index 0 is Main and indices 1 to 5 are the levels, so loading or unloading a scene by
        // build index goes through this array.
        SceneManager.BuildScenes = "Main Level1 Level2 Level3 Level4 Level5".Split();
        SceneManager.sceneLoaded = name => MakeLevel(map);
        var manager = Make<LevelManager>("Level Manager");
        manager.FadeMaterial = Fade;
        // Both are non-public instance fields of LevelManager; if either is renamed, GetField
        // returns null and SetValue throws.
        foreach (var (field, value) in new[] { ("Speed", 0.5f), ("MaxCutoff", 1f) }) {
            typeof(LevelManager).GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(manager, value);
        }
        var sound = Make<SoundController>("Sound Controller");
        sound.AudioNextLevel = sound.gameObject.AddComponent<AudioSource>();
        Camera = Make<FollowPlayer>("Main Camera").transform;
        Camera.position = new(0, 0, -10);
        VirtualCamera = Make<FindPlayer>("Virtual Camera").gameObject.AddComponent<CinemachineVirtualCamera>();
        Volume = Make<DisableOnKey>("Volume").gameObject.AddComponent<Volume>();
    }

    private static T Make<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    /// <summary>
    /// Map row 0 is the top, so it is written at pixel y = map.Length − 1. For the map " E", "# ",
    /// the E lands at (1, 1) and the # at (0, 0). Only #, P, O and E get a colour, with the
    /// character code as red. Spaces and the ends of short rows keep the default colour, which
    /// matches no table entry.
    /// </summary>
    private static void MakeLevel(string[] map) {
        var level = Make<LevelGenerator>("Level");
        level.Map = new Texture2D(map.Max(row => row.Length), map.Length);
        for (var y = 0; y < map.Length; y++) {
            for (var x = 0; x < map[y].Length; x++) {
                level.Map.SetPixel(x, map.Length - 1 - y, "#POE".Contains(map[y][x]) ? new Color(map[y][x], 0, 0) : default);
            }
        }
        level.Colors = new ColorToPrefabData { ColorsToPrefab = "#POE".Select(c => new ColorToPrefab { color = new Color(c, 0, 0), prefab = Prefab(c) }).ToArray() };
    }

    private static GameObject Prefab(char c) {
        var prefab = new GameObject($"{c}");
        // Prefabs stay inactive, so Engine's frame loop, physics and tag searches skip them; only
        // the copies made from them take part.
        prefab.activeSelf = false;
        prefab.AddComponent<BoxCollider2D>().isTrigger = c == 'E';
        prefab.layer = c == '#' ? LayerMask.NameToLayer("CanJumpOn") : 0;
        if (c == 'E') {
            prefab.AddComponent<LevelLoader>();
        } else if (c != '#') {
            prefab.tag = "Player";
            prefab.AddComponent<Rigidbody2D>();
            prefab.AddComponent<Animator>();
            prefab.AddComponent<MovementAnimator>();
            // P gets PlayerInput and O gets OppositeInput, and both are used through their
            // PlayerMovement base.
            PlayerMovement player = c == 'P' ? prefab.AddComponent<PlayerInput>() : prefab.AddComponent<OppositeInput>();
            player.WalkSound = prefab.AddComponent<AudioSource>();
            player.JumpSound = prefab.AddComponent<AudioSource>();
        }
        return prefab;
    }

    private static void Main(string[] args) {
        Build(args.Length > 0 ? args : ["#          #", "# O  P   E #", "############"]);
        // Each input line is a frame count followed by the keys to hold. For example, "5 d space"
        // runs five 0.02 s frames with D and Space held, then prints the state. A line that does
        // not start with a number throws.
        for (var (frames, line) = (0, ""); (line = Console.ReadLine()) != null;) {
            var words = line.Split();
            for (var i = int.Parse(words[0]); i > 0; i--, frames++) {
                Engine.Frame(0.02f, words[1..]);
            }
            Console.WriteLine($"frame {frames}: camera {Camera.position} on {VirtualCamera.Follow?.gameObject.name}, volume {Volume.enabled}, cutoff {Fade.GetFloat("Cutoff"):0.00}, {string.Join(" ", SceneManager.Loaded)}, exit sound {SoundController.Instance.AudioNextLevel.isPlaying}");
            foreach (var player in Engine.Objects.Where(o => o.activeSelf && o.tag == "Player").Select(o => o.GetComponent<PlayerMovement>())) {
                var bools = "IsRising IsFalling IsRight IsLeft".Split().Where(player.GetComponent<Animator>().GetBool);
                Console.WriteLine($"  {player.gameObject.name} {player.transform.position} {(Vector3)player.rb.velocity} {string.Join(" ", bools)} walk {player.WalkSound.isPlaying} jump {player.JumpSound.isPlaying}");
            }
        }
    }
}
