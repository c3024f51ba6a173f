/*
 * Plays the start's level as the player would, one scenario per test. Each test loads a fresh
 * level and temporary save with Game.Load, then acts through clicks, key presses, Unity messages
 * or direct calls. Time advances only through Host.Step, so step counts stand for durations.
 * Results are read from the player, level objects, UI labels and the save, and from console output
 * captured by Game.Shown, where sounds and warnings appear as text.
 */
using System.IO;
using UnityEngine;
using Xunit;

// What the player does in the start's level, a test each
public class PlayTests
{
	[Fact]
	public void WalkByClicking()
	{
		Game.Load();
		// Splitting on the sound's text yields 2 parts only if the sound occurs once, so the
		// second click on the same point must play no sound.
		string shown = Game.Shown(() => { Game.Click(10, 0); Game.Click(10, 0); });
		Assert.Equal(2, shown.Split("sounds walk-target").Length);
		Assert.True(WalkTarget.instance.gameObject.activeSelf);
		// 100 steps cover the 10 units. Precision 0 compares rounded values, which fits the walk
		// stopping within 0.5 units of its target.
		Host.Step(100);
		Vector3 stop = Player.instance.transform.position;
		Assert.Equal(10, stop.x, 0);
		Game.Click(-80, 20); // the game UI's tool slot
		Host.Step(50);
		// Exact equality: a click on a UI widget must start no walk at all.
		Assert.Equal(stop, Player.instance.transform.position);
	}

	[Fact]
	public void UseObjectByClicking()
	{
		Game.Load();
		Player.instance.rigidbody.isKinematic = true; // held: the walk gives up
		Game.Click(10, 0);
		// Held in place, the player counts stuck steps; 60 exceeds the 51 after which the walk
		// gives up, so that walk has ended before the next click.
		Host.Step(60);
		Player.instance.rigidbody.isKinematic = false;
		// The click at (-30, 0) must lead the player to the dynamite box, which the asserts below
		// read.
		Game.Click(-30, 0);
		Host.Step(150);
		// SetAction stores the action's enum value in the animator's Action float.
		Assert.Equal((float)StickmanAction.Interacting, Player.instance.GetComponent<Animator>().GetFloat("Action"));
		Assert.True(Game.Find<DynamiteBox>().GetComponent<Animator>().GetBool("Plunge"));
	}

	[Fact]
	public void Jump()
	{
		Game.Load();
		Rigidbody body = Player.instance.rigidbody;
		Game.Press(KeyCode.Space);
		// The jump sets the vertical velocity to 25 at once, with no step in between.
		Assert.Equal(25, body.velocity.y);
		Host.Step(10);
		Game.Press(KeyCode.Space);
		// Pressed again ten steps later, while still in the air, the jump must not reset the
		// velocity to 25.
		Assert.NotEqual(25, body.velocity.y);
		Game.Press(KeyCode.Equals);
		Assert.Equal(30, Player.instance.jumpHeight);
		Game.Press(KeyCode.Minus);
		Game.Press(KeyCode.F);
		// These 150 steps let the player land. After the keys pressed above, a second press ten
		// steps into this jump does give 25 again.
		Host.Step(150);
		Game.Press(KeyCode.Space);
		Host.Step(10);
		Game.Press(KeyCode.Space);
		Assert.Equal(25, body.velocity.y);
		Player.instance.DisableMovement();
		Game.Press(KeyCode.Space);
		// Disabled movement blocks the jump, and so, below, does death.
		Assert.True(body.velocity.y < 25);
		Player.instance.EnableMovement();
		Player.instance.Hurt(10, DamageSource.Generic);
		Game.Press(KeyCode.Space);
		Assert.True(body.velocity.y < 25);
	}

	[Fact]
	public void HurtAndDie()
	{
		Game.Load();
		// Sets up state that death must clear: hardcore DLC progress, a running cutscene and an
		// unfinished drawing.
		DLCManager.instance.isDLC = DLCManager.instance.isHardcore = true;
		SaveGameManager.instance.saveData.drawnBelowLevel = 3;
		MainCamera.instance.inCutscene = true;
		CutsceneController.instance.current = new GameObject("Cutscene").AddComponent<Cutscene>();
		DrawingManager.instance.currentDrawing = new GameObject("Drawing").AddComponent<Drawing>();
		Player.instance.Hurt(4, DamageSource.Ink);
		// 10 - 4 leaves 6; the next hit of 6 brings health to 0, which is enough to die.
		Assert.Equal(6, Player.instance.health);
		Player.instance.Hurt(6, DamageSource.Ink);
		Host.Step();
		Assert.True(Player.instance.isDead);
		Assert.False(CutsceneController.instance.current || GameScreen.instance.gameUI.activeSelf || DrawingManager.instance.currentDrawing);
		// Hardcore death resets the Drawn Below level and leaves a backup of the save file.
		Assert.Equal(0, SaveGameManager.instance.saveData.drawnBelowLevel);
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "save.json.bak")));
		Assert.Equal("Ink", GameScreen.instance.deathLabel.text);
	}

	[Fact]
	public void Respawn()
	{
		Game.Load();
		Checkpoint spawn = Game.Find<Checkpoint>();
		bool loaded = false;
		// Set when the checkpoint's LevelReload loads the scene named Next.
		Host.scenes["Next"] = () => loaded = true;
		spawn.levelReload = new GameObject("Reload").AddComponent<LevelReload>();
		spawn.levelReload.level = "Next";
		spawn.changeBackgroundColor = true;
		spawn.newBackgroundColor = EpicColors.Blue;
		MusicQueue theme = new GameObject("Theme").AddComponent<MusicQueue>();
		theme.clip = new AudioClip();
		spawn.queueOnRespawn = new[] { theme, new GameObject("Alarm").AddComponent<MusicQueue>() };
		// The second track is queued and dequeued, so the first track's clip must end up playing.
		spawn.dequeueOnRespawn = new[] { spawn.queueOnRespawn[1] };
		Player player = Player.instance;
		player.Equip(new GameObject("Sword").AddComponent<CanvasDrawing>());
		// Dies while holding a sword, which respawn must take away.
		player.Die();
		Host.Step();
		Game.Click(0, -10); // the death menu's retry button
		// Checked right after the retry click, with no extra step: position, health of 5 and life
		// are restored at once.
		Assert.Equal(new Vector3(0, 7, 0), player.transform.position);
		Assert.Equal(5, player.health);
		Assert.False(player.isDead);
		Assert.Null(player.activeTool);
		Assert.True(loaded);
		Assert.Equal(EpicColors.Blue, MainCamera.instance.camera.backgroundColor);
		Assert.Same(theme.clip, MusicController.instance.GetComponent<AudioSource>().clip);
	}

	[Fact]
	public void Tools()
	{
		Game.Load();
		CanvasDrawing sword = new GameObject("Sword").AddComponent<CanvasDrawing>();
		sword.toolType = ToolType.Sword;
		Player.instance.Equip(sword);
		// Equipping writes the tool type to the save and its enum name to the tool label;
		// unequipping resets the saved type to None.
		Assert.Equal(ToolType.Sword, SaveGameManager.instance.saveData.selectedTool);
		Assert.Equal("Sword", GameScreen.instance.toolLabel.text);
		Player.instance.Unequip();
		Assert.Equal(ToolType.None, SaveGameManager.instance.saveData.selectedTool);

		GameObject theirs = Game.Box("Crate", new Vector3(0, 2, 0), 2);
		theirs.AddComponent<CarriedObject>();
		// This crate is meant for another stickman, so the player, standing at the same spot, must
		// not pick it up.
		theirs.AddComponent<EquipOnCollide>().targetStickman = new GameObject("Friend").AddComponent<Stickman>();
		GameObject mine = Game.Box("Crate", new Vector3(0, 2, 0), 2);
		mine.AddComponent<CarriedObject>();
		// With no target set, this crate goes to the player.
		mine.AddComponent<EquipOnCollide>();
		Host.Step(2);
		Assert.Same(mine.GetComponent<CarriedObject>(), Player.instance.activeTool);
		Assert.False(theirs.GetComponent<CarriedObject>().carried);
	}

	[Fact]
	public void Messages()
	{
		Game.Load();
		CapsuleCollider capsule = Player.instance.capsuleCollider;
		// Publishing to the player key toggles its capsule collider according to the message text.
		Messenger.instance.Publish("player", new Message(this, "disablecollider"));
		Assert.False(capsule.enabled);
		Messenger.instance.Publish("player", new Message(this, "enablecollider"));
		Assert.True(capsule.enabled);
		Messenger.instance.Publish("player", new Message(this, "fallhole"));
		// fallhole throws the player downward at 35 or faster.
		Assert.True(Player.instance.rigidbody.velocity.y <= -35);

		capsule.enabled = true;
		PlayerMessengerTrigger trigger = Game.Box("Hole", new Vector3(0, 2, 0), 2).AddComponent<PlayerMessengerTrigger>();
		trigger.key = "player";
		trigger.message = "disablecollider";
		Host.Step();
		// On overlap, the trigger sent disablecollider and then deactivated itself.
		Assert.False(capsule.enabled || trigger.gameObject.activeSelf);
	}

	[Fact]
	public void Presence()
	{
		Game.Load();
		PlayerTrigger trigger = Game.Box("Zone", new Vector3(0, 2, 0), 4).AddComponent<PlayerTrigger>();
		PlayerTrigger persistent = Game.Box("Zone", new Vector3(0, 2, 0), 4).AddComponent<PlayerTriggerPersistent>();
		// Both zones overlap the spawn, so two steps mark the player present in each.
		Host.Step(2);
		Assert.True(trigger.playerIsPresent && persistent.playerIsPresent);
		Player.instance.Die();
		Host.Step();
		// Death clears presence in both zones, the persistent kind included.
		Assert.False(trigger.playerIsPresent || persistent.playerIsPresent);
	}

	[Fact]
	public void IntroAndWalkingOnWalls()
	{
		Game.Load();
		Player player = Player.instance;
		player.DisableMovement();
		// IntroFinished is sent as a Unity message; it plays the monologue, re-enables movement
		// and shows the bubble.
		Assert.Contains("sounds monologue", Game.Shown(() => player.SendMessage("IntroFinished")));
		Assert.True(player.allowMovement);
		UILabel bubble = player.speechBubble.GetComponent<UILabel>();
		Assert.True(bubble.enabled);
		Assert.Equal("Let's go!", bubble.text);
		// 130 steps outlast the bubble's display time.
		Host.Step(130);
		Assert.False(bubble.enabled);

		player.SetYWalking(true);
		// Walking on walls turns gravity off, and StopMovement and the walk then zero vertical
		// speed.
		Assert.False(player.rigidbody.useGravity);
		Assert.Equal(Quaternion.Euler(0, 0, 0), WalkTarget.instance.transform.rotation);
	}

	[Fact]
	public void GraphicsQuality()
	{
		Game.Load();
		// Set before the manager is created, so it applies the Low shaders when it starts.
		SaveGameManager.instance.saveData.graphicsLevel = GraphicsLevel.Low;
		MeshRenderer water = Game.Box("Water", new Vector3(0, -50, 0), 1).AddComponent<MeshRenderer>();
		// Registering the water as a liquid puts its shader under the manager too.
		Liquids.instance.liquids = new[] { water.GetComponent<Collider>() };
		QualityManager manager = new GameObject("Quality").AddComponent<QualityManager>();
		manager.terrain = new GameObject("Canyon").AddComponent<MeshRenderer>();
		manager.fog = new GameObject("Fog").AddComponent<MeshRenderer>();
		// The boxes give the buttons colliders, which UIButton.isEnabled reads and writes.
		manager.graphicsLeft = Game.Box("Left", new Vector3(0, -60, 0), 1).AddComponent<UIButton>();
		manager.graphicsRight = Game.Box("Right", new Vector3(0, -70, 0), 1).AddComponent<UIButton>();
		manager.text = new GameObject("Level").AddComponent<UILabel>();
		Host.Step(2);
		Assert.Equal("CanyonShaderSimple", manager.terrain.material.shader.name);
		Assert.Equal("FogShaderSimple", manager.fog.material.shader.name);
		Assert.Equal("LiquidSimple", water.material.shader.name);
		Assert.Equal("Low", manager.text.text);
		manager.graphicsLevel = GraphicsLevel.High;
		Host.Step();
		Assert.Equal("CanyonShaderBeautiful", manager.terrain.material.shader.name);
		// At High, the right button is disabled.
		Assert.False(manager.graphicsRight.isEnabled);
	}

	[Fact]
	public void Rain()
	{
		Game.Load();
		GameObject pond = Game.Box("Pond", new Vector3(60, 2, 20), 1);
		// Interacting with the pond completes the mark; its drawing type is set to Rain just
		// below.
		pond.AddComponent<GenericInteractable>().callMethods.Add(Game.Mark(out Drawing filled));
		pond.GetComponent<GenericInteractable>().drawingType = DrawingType.Rain;
		Rainable pondRain = pond.AddComponent<Rainable>();
		Rainable flower = Game.Box("Flower", new Vector3(60, 2, 20), 1).AddComponent<RainableAnimationTrigger>();
		flower.gameObject.AddComponent<Animator>();
		// After five steps, the level's dead tree counts one hit and the pond's interaction fires
		// without counting rain. The flower counts four hits and sets its animator's Trigger.
		Host.Step(5);
		Assert.Equal(1, Game.Find<DeadTree>().rainCount);
		Assert.True(filled.completed);
		Assert.Equal(0, pondRain.rainCount);
		Assert.Equal(4, flower.rainCount);
		Assert.True(flower.GetComponent<Animator>().GetBool("Trigger"));
	}

	[Fact]
	public void RisingInk()
	{
		Game.Load();
		RisingInk ink = Game.Find<RisingInk>();
		// Delays are shortened to 1 so spilling and rising begin within the 60 steps.
		ink.spillDelay = ink.riseDelay = 1;
		Host.Step(60);
		Assert.True(ink.particleSystem.isPlaying && ink.particleSystem.emission.enabled);
		Assert.True(ink.inkCollider.transform.localScale.x > 1 && !ink.switchedColliders);
		// After 50 more steps, the ink switches from its first collider to its second.
		Host.Step(50);
		Assert.True(ink.switchedColliders && !ink.collider1.enabled && ink.collider2.enabled);
		Assert.True(ink.transform.position.y > 0);
		// Placed in the ink, the player loses 0.25 health over two steps, from 10 down to 9.75.
		Player.instance.transform.position = new Vector3(-60, 2, 0);
		Host.Step(2);
		Assert.Equal(9.75f, Player.instance.health);
	}

	[Fact]
	public void Dynamite()
	{
		Game.Load();
		DynamiteBox box = Game.Find<DynamiteBox>();
		Dynamite dynamite = Game.Find<Dynamite>();
		GameObject rock = dynamite.rocks[0];
		dynamite.callMethods.Add(Game.Mark(out Drawing blasted));
		box.OnInteraction();
		Assert.True(dynamite.GetComponent<Animator>().GetBool("Explode"));
		Assert.False(box.GetComponent<Rigidbody>().isKinematic);
		Host.Step(10);
		// The rock survives 10 steps and is gone after 20; a destroyed Unity object tests false.
		Assert.True(rock);
		Host.Step(10);
		Assert.False(rock || dynamite.GetComponent<Collider>().enabled);
		Assert.True(dynamite.particles.activeSelf && blasted.completed);
	}

	[Fact]
	public void Elevator()
	{
		Game.Load();
		Elevator elevator = Game.Find<Elevator>();
		ElevatorGearBox gearBox = Game.Find<ElevatorGearBox>();
		// At start, the elevator goes up and its gear box is powered.
		Assert.True(elevator.anim.GetBool("GoUp") && gearBox.GetComponent<Animator>().GetBool("Powered"));
		Player player = Player.instance;
		player.transform.position = new Vector3(40, 2, 0);
		Host.Step(2);
		// Standing on the elevator parents the player to the platform, so both move together.
		Assert.Same(elevator.platform.transform, player.transform.parent);
		Assert.True(elevator.anim.GetBool("Descend"));
		elevator.SendMessage("DetachPlayerDescending");
		Assert.Null(player.transform.parent);
		Assert.True(player.allowMovement);

		// Crush on ControlPanel resets fakePowered.
		gearBox.fakePowered = true;
		Messenger.instance.Publish("ControlPanel", new Message(this, "Crush"));
		Assert.False(gearBox.fakePowered);
	}

	[Fact]
	public void SecretStickman()
	{
		Game.Load();
		EasterEggDrawingShareTrigger secret = Game.Find<EasterEggDrawingShareTrigger>();
		// Walking into the trigger grants Pirate, records it as collected and destroys the
		// trigger.
		Player.instance.transform.position = new Vector3(20, 2, -20);
		Host.Step();
		Assert.True(GameScreen.instance.recieveDrawingPopup.activeSelf);
		Assert.Contains("Pirate", SaveGameManager.instance.saveData.collectedSecretStickmen);
		Assert.False(secret);
	}

	[Fact]
	public void ReceiveSharedDrawing()
	{
		Game.Load();
		string folder = Directory.CreateTempSubdirectory().FullName;
		// The server answers GET /drawings/{id} with {id}.json, so the fixture is copied under the
		// id.
		File.Copy(Path.Combine(System.AppContext.BaseDirectory, "secret.json"), Path.Combine(folder, "b6bad1f021e140988ed89bfb951ffc76.json"));
		Game.Receive(folder, "b6bad1f021e140988ed89bfb951ffc76");
		// The popup's label carries the received drawing's name.
		Assert.Equal("Pirate", GameScreen.instance.recieveDrawingLabel.text);
	}

	[Fact]
	public void EventTriggers()
	{
		Game.Load();
		EventDelegateTrigger trigger = Game.Box("Door", new Vector3(10, 2, 0), 2).AddComponent<EventDelegateTrigger>();
		trigger.targetTag = "Player";
		trigger.callMethods.Add(Game.Mark(out Drawing done));
		// One step with the player elsewhere, then one inside: the trigger fires and deactivates.
		Host.Step();
		Player.instance.transform.position = new Vector3(10, 2, 0);
		Host.Step();
		Assert.True(done.completed);
		Assert.False(trigger.gameObject.activeSelf);
	}

	[Fact]
	public void Colours()
	{
		Assert.Equal(EpicColors.Blue, EpicColors.GetColorFromEnum(EpicColor.Blue));
		// Exact colour lookups work both ways; an unknown colour gives None and prints Color not
		// found.
		Assert.Equal(EpicColor.Peach, EpicColors.GetEnumFromColor(new Color32(235, 168, 108, 255)));
		Assert.Contains("Color not found", Game.Shown(() => Assert.Equal(EpicColor.None, EpicColors.GetEnumFromColor(Color.white))));
	}

	[Fact]
	public void SmallEffects()
	{
		Host.Clear();
		PolyTransTest swap = new GameObject("Swap").AddComponent<PolyTransTest>();
		swap.polys = new GameObject("Polys");
		swap.trans = new GameObject("Trans");
		// Polys are hidden at start, and any click swaps the two.
		Host.Step();
		Assert.False(swap.polys.activeSelf);
		Game.Click(0, 0);
		Assert.True(swap.polys.activeSelf && !swap.trans.activeSelf);

		GameObject ending = new GameObject("Ending");
		Animator animator = ending.AddComponent<Animator>();
		ending.AddComponent<QuitAfterAnim>();
		MeshRenderer water = ending.AddComponent<MeshRenderer>();
		ending.AddComponent<RenderQueueOffset>().offset = 5;
		Host.Step();
		ending.SendMessage("AnimationEnd");
		Assert.False(animator.enabled);
		// 2005 is the material's 2000 queue plus the offset of 5.
		Assert.Equal(2005, water.material.renderQueue);
	}
}
