/*
 * Builds the whole test level in code: a Managers object with the singleton services, a top-down
 * camera, terrain whose top is at y 0, the UI, the player, then one of each level piece, each from
 * a small builder that uses Make, Box and Label. Pieces are tied together by assigning fields
 * directly. The order matters: Ui reads MainCamera.instance and RespawnManager.instance, so the
 * managers and camera come first, and the player is respawned last.
 */
using System;
using System.IO;
using Newtonsoft.Json;
using UnityEngine;

// The level, built in code as Unity would load its scene: the managers, the terrain (top at y 0),
// the player, the UI, and one of each level piece. The camera looks down: screen X, Y is world X, Z.
public static class Level
{
    /// <summary>
    /// Layer of clickable interaction colliders: Player turns it into the mask 1 &lt;&lt; 10, which
    /// is 1024, and DynamiteBox puts its Bounds on it.
    /// </summary>
    private const int InteractableLayer = 10;

    public static void Build()
    {
        GameObject managers = new GameObject("Managers");
        // Most of these set a static instance in Awake, which Unity runs as a component is added
        // to an active object; the rest of Build reads those instances.
        managers.AddComponent<Messenger>();
        managers.AddComponent<SaveGameManager>();
        managers.AddComponent<DrawingManager>();
        managers.AddComponent<DLCManager>();
        managers.AddComponent<CutsceneController>();
        managers.AddComponent<AudioSource>();
        managers.AddComponent<MusicController>();
        managers.AddComponent<Liquids>();
        managers.AddComponent<RespawnManager>();

        GameObject camera = Make("Main Camera", new Vector3(0, 50, 0));
        camera.transform.rotation = Quaternion.Euler(90, 0, 0);
        camera.AddComponent<Camera>();
        camera.AddComponent<MainCamera>();

        GameObject terrain = Make("Terrain", Vector3.zero);
        terrain.layer = LayerConstants.Terrain;
        // A 200 by 1 by 60 box shifted down by half its height spans y -1 to 0, so its top is the
        // ground.
        Box(terrain, new Vector3(200, 1, 60), false).center = new Vector3(0, -0.5f, 0);
        Make("Spawn", Vector3.zero).AddComponent<Checkpoint>().tag = "PlayerSpawn";
        Make("WalkTarget", Vector3.zero).AddComponent<WalkTarget>().sound = new AudioClip { name = "walk-target" };

        Ui();
        Player player = Player();
        Elevator(new Vector3(40, 0, 0));
        DynamiteBox(new Vector3(-30, 1, 0));
        Rain(new Vector3(60, 0, 20));
        RisingInk(new Vector3(-60, 0, 0));
        GameObject secret = Make("SecretStickman", new Vector3(20, 2, -20));
        Box(secret, new Vector3(4, 4, 4), true);
        // secret.json is read from beside the executable, and File.ReadAllText throws if it is
        // missing, which stops the build.
        secret.AddComponent<EasterEggDrawingShareTrigger>().drawing = new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "secret.json")));

        DrawingData stickman;
        // With no saved selection, stickman.json is given to ShowRecieveDrawing with select true,
        // which adds it to the save, selects it for its type and writes the file; if its type is
        // Stickman, the next run finds it here and skips this block.
        if (!SaveGameManager.instance.GetSelectedData(out stickman, DrawingType.Stickman))
        {
            stickman = JsonConvert.DeserializeObject<DrawingData>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "stickman.json")));
            GameScreen.instance.ShowRecieveDrawing(stickman, false, true);
        }
        // Runs after the block above, so by then the save holds a selected Stickman drawing.
        player.Respawn(player.transform.position);
    }

    // UI root far above the level; widgets stand at their screen point
    private static void Ui()
    {
        GameObject root = Make("UI Root", new Vector3(0, 1000, 0));
        root.AddComponent<UIRoot>();
        root.AddComponent<UICamera>();
        GameScreen screen = root.AddComponent<GameScreen>();
        screen.gameUI = Make("GameUI", Vector3.zero, root.transform);
        screen.toolLabel = Label("ToolSlot", new Vector3(-80, 20, 0), screen.gameUI);
        Box(screen.toolLabel.gameObject, new Vector3(10, 10, 1), false);

        screen.deathMenu = Make("DeathMenu", Vector3.zero, root.transform);
        screen.deathLabel = Label("Cause", new Vector3(0, 10, 0), screen.deathMenu);
        GameObject retry = Make("Retry", new Vector3(0, -10, 0), screen.deathMenu.transform);
        Box(retry, new Vector3(20, 10, 1), false);
        // EventDelegate names the method as a string, Respawn on RespawnManager.instance, so that
        // instance must exist when this line runs.
        retry.AddComponent<UIButton>().onClick.Add(new EventDelegate(RespawnManager.instance, "Respawn"));
        screen.deathMenu.SetActive(false);

        screen.recieveDrawingPopup = Make("RecieveDrawing", Vector3.zero, root.transform);
        screen.recieveDrawingLabel = Label("DrawingName", new Vector3(0, 30, 0), screen.recieveDrawingPopup);
        screen.recieveDrawingPopup.SetActive(false);

        MainCamera.instance.fadeOverlay = Make("Fade", Vector3.zero, root.transform);
        MainCamera.instance.fadeOverlay.SetActive(false);
    }

    private static Player Player()
    {
        GameObject body = Make("Player", new Vector3(0, 2, 0));
        body.tag = "Player";
        body.AddComponent<Rigidbody>();
        body.AddComponent<CapsuleCollider>();
        body.AddComponent<Animator>();
        body.AddComponent<AudioSource>();
        Make("InkHurt", Vector3.zero, body.transform).AddComponent<ParticleSystem>();
        GameObject bubble = Make("SpeechBubble", Vector3.zero, body.transform);
        bubble.AddComponent<UILabel>();
        bubble.AddComponent<SpeechBubble>();
        Player player = body.AddComponent<Player>();
        // The mask holds only bit 10, the layer given to the DynamiteBox Bounds collider.
        player.interactable = 1 << InteractableLayer;
        player.monologue = new AudioClip { name = "monologue" };
        return player;
    }

    public static Elevator Elevator(Vector3 at)
    {
        GameObject shaft = Make("Elevator", at);
        shaft.AddComponent<Animator>();
        shaft.AddComponent<AudioSource>();
        Elevator elevator = shaft.AddComponent<Elevator>();
        // The platform is 1 thick and shifted down by half, so its top sits at the elevator's
        // origin.
        Box(Make("Platform", Vector3.zero, shaft.transform), new Vector3(6, 1, 6), false).center = new Vector3(0, -0.5f, 0);
        GameObject trigger = Make("Trigger", Vector3.zero, shaft.transform);
        // Height 4 centered 2 up: the trigger covers y 0 to 4 above the platform.
        Box(trigger, new Vector3(6, 4, 6), true).center = new Vector3(0, 2, 0);
        trigger.AddComponent<PlayerTrigger>();
        // At local z 3 the wall stands on the platform's edge, since the 6 wide platform reaches 3
        // either side.
        elevator.collisionWall = Make("Wall", new Vector3(0, 0, 3), shaft.transform);

        GameObject gear = Make("GearBox", at + new Vector3(0, 0, 10));
        gear.AddComponent<Animator>();
        gear.AddComponent<AudioSource>();
        ElevatorGearBox gearBox = gear.AddComponent<ElevatorGearBox>();
        gearBox.elevator = elevator;
        gearBox.powerOnClip = new AudioClip { name = "power-on" };
        Wireable power = Make("PowerBox", at + new Vector3(5, 0, 10)).AddComponent<Wireable>();
        power.activated = true;
        gearBox.powerBoxes = new[] { power };
        return elevator;
    }

    private static void DynamiteBox(Vector3 at)
    {
        GameObject boxBody = Make("DynamiteBox", at);
        Box(boxBody, new Vector3(2, 2, 2), false);
        boxBody.AddComponent<Rigidbody>().isKinematic = true;
        boxBody.AddComponent<Animator>();
        boxBody.AddComponent<AudioSource>();
        Wireable boxPower = boxBody.AddComponent<Wireable>();
        DynamiteBox box = boxBody.AddComponent<DynamiteBox>();
        box.supportedToolTypes.Add(ToolType.None);
        box.interactionSound = new AudioClip { name = "plunger" };
        box.unpoweredParticles = Make("Sparks", Vector3.zero, boxBody.transform);
        box.unpoweredParticles.SetActive(false);
        GameObject bounds = Make("Bounds", Vector3.zero, boxBody.transform);
        // It goes on layer 10, the layer in the player's mask. At 3 wide against the box's 2, this
        // clickable area is slightly larger than the box.
        bounds.layer = InteractableLayer;
        Box(bounds, new Vector3(3, 3, 3), true);
        bounds.AddComponent<InteractableBounds>().interactableObject = box;
        GameObject reach = Make("Reach", Vector3.zero, boxBody.transform);
        Box(reach, new Vector3(8, 4, 8), true);
        // InteractableObject.Start finds this PlayerTrigger with GetComponentInChildren, because
        // playerTrigger is left unset.
        reach.AddComponent<PlayerTrigger>();

        GameObject stick = Make("Dynamite", at + new Vector3(0, 0, 20));
        Box(stick, new Vector3(2, 2, 2), false);
        stick.AddComponent<Animator>();
        Dynamite dynamite = stick.AddComponent<Dynamite>();
        dynamite.rocks = new[] { Box(Make("Rock", new Vector3(0, 1, 3), stick.transform), new Vector3(4, 4, 2), false).gameObject };
        dynamite.particles = Make("Blast", Vector3.zero, stick.transform);
        dynamite.particles.SetActive(false);

        // The links go both ways: the wire lists both nodes, and each node lists the wire.
        // Wireable.Test walks from a node's connectedWires to their connectedInputs.
        WireDrawing wire = Make("Wire", at).AddComponent<WireDrawing>();
        wire.connectedInputs.Add(boxPower);
        wire.connectedInputs.Add(dynamite);
        boxPower.connectedWires.Add(wire);
        dynamite.connectedWires.Add(wire);
        // Test sets boxPower active, then walks its one wire and sets activated on both inputs:
        // the box again and the dynamite.
        boxPower.Test(true, true);
    }

    private static void Rain(Vector3 at)
    {
        GameObject rain = Make("Rain", at + new Vector3(0, 5, 0));
        Box(rain, new Vector3(6, 10, 6), true);
        rain.AddComponent<Rigidbody>().isKinematic = true;
        rain.AddComponent<RainEffect>();
        GameObject tree = Make("DeadTree", at + new Vector3(0, 2, 0));
        tree.tag = "Tree";
        Box(tree, new Vector3(2, 4, 2), false);
        tree.AddComponent<Animator>();
        tree.AddComponent<DeadTree>();
    }

    // Spreads on the ground, then rises as a column
    private static void RisingInk(Vector3 at)
    {
        GameObject ink = Make("RisingInk", at);
        ink.AddComponent<ParticleSystem>();
        RisingInk rising = ink.AddComponent<RisingInk>();
        rising.riseDelay = 5;
        rising.riseSpeed = 0.5f;
        rising.inkCollider = Make("Ink", Vector3.zero, ink.transform);
        rising.inkCollider.AddComponent<MeshCollider>().isTrigger = true;
        BoxCollider column = Box(rising.inkCollider, new Vector3(1, 40, 1), true);
        // 40 high and centered 19.5 down, the column spans y -39.5 to 0.5, just above the ink's
        // origin. It starts disabled.
        column.center = new Vector3(0, -19.5f, 0);
        column.enabled = false;
        rising.inkCollider.AddComponent<PlayerTriggerPersistent>();
    }

    private static GameObject Make(string name, Vector3 position, Transform parent = null)
    {
        GameObject made = new GameObject(name);
        // The parent is set before localPosition, so the position is relative to the parent, or to
        // the world when parent is null.
        made.transform.parent = parent;
        made.transform.localPosition = position;
        return made;
    }

    private static BoxCollider Box(GameObject owner, Vector3 size, bool trigger)
    {
        BoxCollider box = owner.AddComponent<BoxCollider>();
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    private static UILabel Label(string name, Vector3 position, GameObject parent)
    {
        return Make(name, position, parent.transform).AddComponent<UILabel>();
    }
}
