/*
 * Builds the first level in code on the stub engine. The constructor empties the shared player
 * loop and names the layers. It then makes each object at its place through Make, Solid and
 * Trigger, adds the game's scripts and fills their private fields by reflection through Set. Play
 * drives whole frames with the given keys and mouse held, and Status reports players, tools, hook,
 * traps, camera and scene on one line. Order matters: PlayerLoop.Clear must run before any
 * GameObject is made, and input must exist before Player reads it.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The one level, built as its scene holds it: the objects, the game's scripts on them and the
/// fields that the scene sets, private ones by reflection as Unity's loader does.
/// </summary>
public class Level
{
    /// <summary>
    /// Layer numbers, turned into masks as 1 &lt;&lt; layer; Ground gives 64.
    /// </summary>
    public const int Ground = 6, Player1 = 7, Player2 = 8, Breakable = 9;
    public readonly GameObject player1, player2, breakable, phrase, camera;
    public readonly InputManager input;
    public readonly Grappler grappler;
    public readonly Hammer hammer;
    public readonly Transform hook;
    public readonly LineRenderer rope;
    public readonly ParticleSystem atkFx;
    public readonly Rigidbody[] blocks;

    public Level()
    {
        // Each new GameObject adds itself to the static PlayerLoop.objects, so without this a
        // second Level would keep the first one's objects, input and frame count.
        PlayerLoop.Clear();
        SceneManager.LoadScene("Level1");
        "Ground Player1 Player2 Breakable".Split().CopyTo(LayerMask.names, Ground);
        input = Make("InputManager", 0, 0).AddComponent<InputManager>();
        camera = Make("Main Camera", -11, 6);
        camera.tag = "MainCamera";
        // Make always puts z at 0, so the camera's -10 depth is set here.
        camera.transform.position = new Vector3(-11, 6, -10);
        camera.AddComponent<Camera>();

        // The two grounds span x -20 to 0 and 4 to 40 with their tops at y 0, leaving a gap from 0
        // to 4.
        Solid("Ground", -10, -0.5f, 20, 1, Ground);
        Solid("Ground", 22, -0.5f, 36, 1, Ground);
        // The ledge spans x -7 to -3 and y 6.5 to 7.5, so its underside is at 6.5.
        Solid("Ledge", -5, 7, 4, 1, Ground);
        // A wall from x -2.5 to -1.5 standing on the ground, 3 high.
        breakable = Solid("Breakable", -2, 1.5f, 1, 3, Breakable);
        breakable.tag = "Breakable";

        player1 = Player("Player1", -12, Player1);
        GameObject hand = Make("HandR", 0.5f, 0.5f, player1);
        rope = hand.AddComponent<LineRenderer>();
        // Rope and grappler stay off until the pickup turns the grappler on.
        rope.enabled = false;
        grappler = hand.AddComponent<Grappler>();
        grappler.enabled = false;
        GameObject gun = Make("GrappleGun", 0, 0, hand), rest = Make("HookRest", 0.5f, 0, hand);
        gun.SetActive(false);
        hook = Make("Hook", 0, 0, rest).transform;
        // The mask holds only Ground, so the hook can catch the grounds and the ledge but not the
        // wall or the players.
        Set(grappler, "pointer", Make("Pointer", 0, 0).transform, "hook", hook, "hookRestingPosition", rest.transform, "grappleMask", (LayerMask)(1 << Ground));

        player2 = Player("Player2", -10, Player2);
        hammer = player2.AddComponent<Hammer>();
        hammer.enabled = false;
        GameObject hammerObject = Make("Hammer", 0.5f, 0, player2), fx = Make("AttackFx", 1, 0, player2), hitPos = Make("HitPos", 0, 0, player2);
        hammerObject.SetActive(false);
        fx.SetActive(false);
        hitPos.transform.up = new Vector3(1, 0, 0);
        atkFx = fx.AddComponent<ParticleSystem>();
        // Player1 and Breakable give (1 << 7) | (1 << 9) = 128 + 512 = 640.
        Set(hammer, "hammer", hammerObject.transform, "inputManager", input, "atkFx", atkFx, "hitPos", hitPos.transform,
            "rb", player2.GetComponent<Rigidbody>(), "specialJumpExploPos", Make("SpecialJumpPos", 0, -1.5f, player2).transform,
            "playerMovement", player2.GetComponent<PlayerMovement>(), "layerMask", (LayerMask)(1 << Player1 | 1 << Breakable));

        CameraFollow follow = camera.AddComponent<CameraFollow>();
        follow.player1 = player1.transform;
        follow.player2 = player2.transform;
        follow.yOffSet = 2;

        // Trigger boxes are 2 high with their bottom on the ground; this one spans x -8 to -6.
        ObjectActivation pickup = Trigger("Pickup", -7, 2).AddComponent<ObjectActivation>();
        Set(pickup, "p1HandR", hand.transform, "p1testGrab", gun.transform, "player2", player2.transform, "hammer", hammerObject.transform);

        // Each block gets a BoxCollider and a Rigidbody, so the stub's physics moves it and pushes
        // it out of the grounds.
        blocks = new[] { 9, 10, 11 }.Select(x => Solid("Block", x, 5, 1, 1, 0).AddComponent<Rigidbody>()).ToArray();
        BlocksFall trap = Trigger("BlocksFall", 10, 2).AddComponent<BlocksFall>();
        for (int i = 0; i < 3; i++)
        {
            // The stub's step zeroes every frozen velocity axis, so the blocks hang at y 5 until
            // their constraints change.
            blocks[i].constraints = RigidbodyConstraints.FreezeAll;
            Set(trap, "rb" + (i + 1), blocks[i]);
        }

        // Spans x -40 to 60 at y -11 to -9, under both grounds and the gap.
        Killzone killzone = Trigger("Killzone", 10, 100, -10).AddComponent<Killzone>();
        killzone.player1 = player1;
        killzone.player2 = player2;

        GameObject end = Trigger("LevelEnd", 38, 2);
        EndLevel endLevel = end.AddComponent<EndLevel>();
        Set(endLevel, "sceneManagerScript", end.AddComponent<SceneManagerScript>(), "sceneName", "Level2");

        phrase = Make("Phrase", 20, 6);
        phrase.AddComponent<AnimationPhrase>();
    }

    private GameObject Player(string name, float x, int layer)
    {
        // The 1x2 box starts with its centre at y 4, falls and comes to rest on the ground with
        // its centre at y 1.
        GameObject player = Solid(name, x, 4, 1, 2, layer);
        player.tag = "Player";
        // Force-mode AddForce divides by this mass.
        player.AddComponent<Rigidbody>().mass = 10;
        PlayerMovement movement = player.AddComponent<PlayerMovement>();
        Set(movement, "inputManager", input, "modelTransform", Make("Model", 0, 0, player).transform);
        movement.groundLayer = 1 << Ground;
        // One unit below the centre, at the player's bottom edge.
        movement.groundCheck = Make("GroundCheck", 0, -1, player).transform;
        return player;
    }

    /// <summary>
    /// The position is set after parenting, so x and y are offsets from the parent, or world values
    /// when there is none.
    /// </summary>
    private static GameObject Make(string name, float x, float y, GameObject parent = null)
    {
        GameObject made = new GameObject(name);
        made.transform.SetParent(parent?.transform);
        made.transform.localPosition = new Vector3(x, y, 0);
        return made;
    }

    private static GameObject Solid(string name, float x, float y, float width, float height, int layer)
    {
        GameObject solid = Make(name, x, y);
        solid.layer = layer;
        solid.AddComponent<BoxCollider>().size = new Vector3(width, height, 1);
        return solid;
    }

    private static GameObject Trigger(string name, float x, float width, float y = 1)
    {
        GameObject trigger = Solid(name, x, y, width, 2, 0);
        trigger.GetComponent<BoxCollider>().isTrigger = true;
        return trigger;
    }

    // Fills a script's private fields, given as name, value, name, value...
    private static void Set(object script, params object[] fields)
    {
        // Names come in pairs with their values. An odd count throws IndexOutOfRangeException. A
        // name that is not a private instance field of the script's own type gives null and throws
        // NullReferenceException. Public fields are therefore assigned directly.
        for (int i = 0; i < fields.Length; i += 2)
            script.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, fields[i + 1]);
    }

    // Holds the named keys, mouse buttons and mouse position (@x,y) for that many frames.
    public void Play(int frames, params string[] held)
    {
        // Keys left out of this call are released; the mouse position is not cleared, so it keeps
        // the last @ value.
        Input.held.Clear();
        foreach (string name in held)
        {
            if (name.StartsWith("@"))
            {
                // "@1100,838" becomes (1100, 838, 0).
                float[] at = name.Substring(1).Split(',').Select(float.Parse).ToArray();
                Input.mousePosition = new Vector3(at[0], at[1], 0);
            }
            else Input.held.Add(name);
        }
        // Each frame is 0.02 s, so 50 frames play one second.
        for (int i = 0; i < frames; i++) PlayerLoop.Update();
    }

    public string Status()
    {
        SpringJoint joint = player1.GetComponent<SpringJoint>();
        // A SpringJoint on Player1 is read as attached, a hook without a parent as returning, and
        // anything else as at rest.
        string hookState = joint != null ? $"attached, rope length {joint.maxDistance:F2}" : hook.parent == null ? "returning" : "at rest";
        if (rope.enabled) hookState += $", rope {rope.GetPosition(0)} to {rope.GetPosition(1)}";
        return $"frame {Time.frameCount} | Player1 {Body(player1)} | Player2 {Body(player2)} | grappler {(grappler.enabled ? "on" : "off")}, hammer {(hammer.enabled ? "on" : "off")}"
            + $" | hook {hookState} | breakable {(breakable.activeInHierarchy ? "there" : "gone")} | blocks {string.Join(" ", blocks.Select(b => b.position))}"
            + $" | camera {camera.transform.position} | phrase scale {phrase.transform.localScale.x:F2} | scene {SceneManager.GetActiveScene().name}";
    }

    private static string Body(GameObject player) =>
        $"at {player.transform.position} moving {player.GetComponent<Rigidbody>().velocity} facing {(player.GetComponent<PlayerMovement>().lookingForward ? "right" : "left")}";
}
