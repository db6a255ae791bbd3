using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Does the engine's part: loads the scene that PlayerLogic expects, calls its Start, then runs one
// frame of 0.1 s for each line of standard input and prints the player's state after it.
public static class Program
{
    /// <summary>
    /// Set by Load and read by Frame and by the tests; a second Load replaces both.
    /// </summary>
    public static PlayerLogic player;
    public static Animator animator;

    public static void Main()
    {
        Load();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Console.WriteLine(Frame(line));
        }
    }

    public static void Load()
    {
        // Makes float parsing and the "0.00" formats use a dot on any machine, so words like
        // "at=2.5,1" parse the same everywhere.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // The GameObject constructor adds every object to the static scene, so without this a
        // second Load would leave the old ground, spawn and bullets visible to Raycast,
        // FindGameObjectWithTag and the bullet count.
        GameObject.scene.Clear();
        // The layer list is static, so the check stops it from growing on every Load.
        if (LayerMask.NameToLayer("Ground") < 0)
        {
            LayerMask.layers.Add("Ground");
        }
        Time.time = 0f;
        Time.deltaTime = 0.1f;
        Input.keys = new List<KeyCode>();

        GameObject ground = new GameObject("Ground");
        ground.layer = LayerMask.NameToLayer("Ground");
        ground.transform.position = new Vector3(0f, -0.5f, 0f);
        // A box 40 wide and 1 tall, centred at y = -0.5, so its top is at y = 0 and it spans x
        // from -20 to 20.
        ground.AddComponent<Collider2D>().size = new Vector2(40f, 1f);

        GameObject spawn = new GameObject("Spawn");
        spawn.tag = "PlayerSpawn";
        spawn.transform.position = new Vector3(2f, 0f, 0f);

        GameObject playerObject = new GameObject("Player");
        playerObject.transform.position = new Vector3(0f, 5f, 0f);
        player = playerObject.AddComponent<PlayerLogic>();
        playerObject.AddComponent<Rigidbody2D>();
        animator = playerObject.AddComponent<Animator>();
        player.graplertrue = playerObject.AddComponent<grapler>();
        // The feet sit 0.3 either side of the player and 0.05 above it; at x = 20.2 the left foot
        // is at 19.9, which is still over the ground.
        player.groundCheck1 = Child(playerObject, "GroundCheck1", -0.3f);
        player.groundCheck2 = Child(playerObject, "GroundCheck2", 0.3f);
        player.bulletSpeed = 8f;
        player.Healthbar = new GameObject("Healthbar");
        player.Healthbar.AddComponent<Slider>();
        player.endscreenpupup = new GameObject("EndScreen");
        player.Winscreen = new GameObject("WinScreen");
        player.ParticlePrefab = new GameObject("Particle");
        player.ParticlePrefab.AddComponent<Rigidbody2D>();
        player.modeManager = new GameObject("ModeManager");
        player.modeManager.AddComponent<modeManger>().PlayMode = true;

        // Start is sent last, after every field it may read has been assigned.
        player.SendMessage("Start");
    }

    private static Transform Child(GameObject parent, string name, float x)
    {
        Transform child = new GameObject(name).transform;
        child.parent = parent.transform;
        child.localPosition = new Vector3(x, 0.05f, 0f);
        return child;
    }

    // Runs one frame with the words of the line and returns the state line.
    public static string Frame(string line)
    {
        // Assigning a new list, instead of clearing the old one, keeps last frame's keys intact
        // for GetKeyDown.
        Input.keysLastFrame = Input.keys;
        Input.keys = new List<KeyCode>();
        Input.horizontal = 0f;
        bool grapple = false;
        bool edit = false;
        foreach (string word in line.Split(' ', StringSplitOptions.RemoveEmptyEntries))
        {
            int equals = word.IndexOf('=');
            // A word with a value keeps its '=' in the key, so a bare "at" reaches the default
            // case and is logged.
            string key = equals < 0 ? word : word.Substring(0, equals + 1);
            string[] values = word.Substring(equals + 1).Split(',');
            switch (key)
            {
                case "left": Input.horizontal = -1f; break;
                case "right": Input.horizontal = 1f; break;
                case "space": Input.keys.Add(KeyCode.Space); break;
                case "x": Input.keys.Add(KeyCode.X); break;
                case "c": Input.keys.Add(KeyCode.C); break;
                // A malformed value such as "at=2" or "damage=x" fails the guard, falls to
                // default, and is skipped.
                case "at=" when values.Length == 2 && float.TryParse(values[0], out float x)
                    && float.TryParse(values[1], out float y):
                    player.transform.position = new Vector3(x, y, 0f);
                    break;
                case "damage=" when values.Length == 1 && int.TryParse(values[0], out int damage):
                    player.TakeDamage(damage);
                    break;
                case "speed=" when values.Length == 1 && float.TryParse(values[0], out float amount):
                    player.movementspeedAdd += amount;
                    player.SpeedPowerUpActive = true;
                    break;
                case "respawn": player.Respawn(); break;
                case "star": player.starpowerupactive = true; break;
                case "spikes": player.damgedbyspikes = true; break;
                case "grapple": grapple = true; break;
                case "edit": edit = true; break;
                default: Console.Error.WriteLine("unknown word, left out: " + word); break;
            }
        }
        // Both flags are set on every frame, so grapple and edit last only for the frame whose
        // line names them.
        player.graplertrue.grappling = grapple;
        player.modeManager.GetComponent<modeManger>().PlayMode = !edit;
        // Time advances before Update, so the first frame reports t=0.1.
        Time.time += Time.deltaTime;
        player.SendMessage("Update");

        // Instantiate names copies with "(Clone)" appended. The scene is cleared only by Load, so
        // this count only grows within one run.
        List<GameObject> bullets = GameObject.scene.FindAll(o => o.name == player.ParticlePrefab.name + "(Clone)");
        // Lists the true bools first, then this frame's triggers; for example, "Running,Attack1".
        string anim = string.Join(",", animator.bools.Where(b => b.Value).Select(b => b.Key).Concat(animator.triggers));
        string state = $"t={Time.time:0.0} pos={Pair(player.transform.position)}"
            + $" vel={Pair(player.GetComponent<Rigidbody2D>().velocity)} grounded={player.grounded}"
            + $" speed={player.maxMoveSpeed:0.00} health={player.Health} bar={player.Healthbar.GetComponent<Slider>().value}"
            + $" dead={player.dead} end={player.endscreenpupup.activeSelf} win={player.Winscreen.activeSelf}"
            + $" scale={player.transform.localScale.x:0.00} boost={player.SpeedPowerUpActive}"
            + $" star={player.starpowerupactive} spikes={player.damgedbyspikes} anim={anim} bullets={bullets.Count}";
        if (bullets.Count > 0)
        {
            // The newest bullet is the last one in the list, because the constructor appends each
            // new object to the scene.
            state += " newest=" + Pair(bullets[bullets.Count - 1].GetComponent<Rigidbody2D>().velocity);
        }
        animator.triggers.Clear();
        return state;
    }

    private static string Pair(Vector2 v)
    {
        return $"{v.x:0.00},{v.y:0.00}";
    }
}
