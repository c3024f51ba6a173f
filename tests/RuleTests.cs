/*
 * Tests the rules and error paths beneath the play scenarios: what is refused, reset, saved or
 * passed along. Each test loads a fresh level with Game.Load, changes one condition, steps Host by
 * hand and checks the outcome. Step counts, and Time.deltaTime where it is set, decide how much
 * time passes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The rules and error paths beneath what the player does
public class RuleTests
{
	[Fact]
	public void ToolTheObjectDoesNotSupportCancels()
	{
		Game.Load();
		DynamiteBox box = Game.Find<DynamiteBox>();
		// The box now takes only a pickaxe while a sword is held, so walking up to it must neither
		// plunge it nor leave it targeted.
		box.supportedToolTypes = new List<ToolType> { ToolType.Pickaxe };
		CanvasDrawing sword = new GameObject("Sword").AddComponent<CanvasDrawing>();
		sword.toolType = ToolType.Sword;
		Player.instance.Equip(sword);
		Game.Click(-30, 0);
		Host.Step(150);
		Assert.False(box.GetComponent<Animator>().GetBool("Plunge") || box.targeted);
	}

	[Fact]
	public void PreventDamageKeepsThePlayerAliveAndTheDeathMenuShowsOnce()
	{
		Game.Load();
		MainCamera.instance.preventDamage = true;
		Player.instance.Hurt(20, DamageSource.Generic);
		// preventDamage stops a 20-point hit from killing.
		Assert.False(Player.instance.isDead);
		MainCamera.instance.preventDamage = false;
		Player.instance.Hurt(1, DamageSource.Generic);
		// With prevention off, a hit of 1 is enough to die and show the menu.
		Host.Step();
		Assert.Equal("Generic", GameScreen.instance.deathLabel.text);
		GameScreen.instance.deathMenu.SetActive(false);
		// Hidden by hand, the menu stays hidden a step later, so it is shown once per death rather
		// than every step.
		Host.Step();
		Assert.False(GameScreen.instance.deathMenu.activeSelf);
	}

	[Fact]
	public void TheSaveIsWhatTheNextStartLoadsAndRespawnNeedsASelectedStickman()
	{
		Game.Load();
		SaveGameManager.instance.saveData.graphicsLevel = GraphicsLevel.Med;
		SaveGameManager.instance.SaveGameData();
		// A new manager reads the file just written; the asserts after this rely on it becoming
		// SaveGameManager.instance.
		SaveData loaded = new GameObject("Save").AddComponent<SaveGameManager>().saveData;
		Assert.Equal(GraphicsLevel.Med, loaded.graphicsLevel);
		Assert.True(SaveGameManager.instance.GetSelectedData(out DrawingData stickman, DrawingType.Stickman));
		Assert.Equal("Stick", stickman.name);
		loaded.selectedDrawings.Clear();
		Assert.False(SaveGameManager.instance.GetSelectedData(out stickman, DrawingType.Stickman));
		// With no selected stickman, respawn throws.
		Assert.Throws<Exception>(() => RespawnManager.instance.Respawn());
	}

	[Fact]
	public void RespawnWithNoCheckpointLoadsTheSceneAgain()
	{
		Game.Load();
		Player before = Player.instance;
		RespawnManager.instance.activeCheckpoint = null;
		// With no checkpoint, respawn reloads the scene: after one step, the old player is
		// destroyed and a new one exists.
		RespawnManager.instance.Respawn();
		Host.Step();
		Assert.False(before);
		Assert.True(Player.instance);
	}

	[Fact]
	public void AutomaticQualityStepsAfterThreeSecondsWithinItsLevels()
	{
		Game.Load();
		new GameObject("FPS").AddComponent<HUDFPS>();
		QualityManager manager = new GameObject("Quality").AddComponent<QualityManager>();
		Time.deltaTime = 0.1f;
		// At 0.1 s a step, 30 steps make 3 s and quality is still Beautiful. 10 more steps (4 s)
		// drop it to Normal, and 80 more drop it to Simple.
		Host.Step(30);
		Assert.Equal(QualityLevel.Beautiful, manager.quality);
		Host.Step(10);
		Assert.Equal(QualityLevel.Normal, manager.quality);
		Host.Step(80);
		Assert.Equal(QualityLevel.Simple, manager.quality);
		Time.deltaTime = 0.01f;
		// At 0.01 s a step, 250 steps make 2.5 s, under three seconds, so quality holds. 950 more
		// steps (9.5 s) bring it back up to Beautiful.
		Host.Step(250);
		Assert.Equal(QualityLevel.Simple, manager.quality);
		Host.Step(950);
		Assert.Equal(QualityLevel.Beautiful, manager.quality);
	}

	[Fact]
	public void WiresCarryTheTestAndAnUnpoweredBoxLeavesTheDynamite()
	{
		Game.Load();
		DynamiteBox box = Game.Find<DynamiteBox>();
		Dynamite dynamite = Game.Find<Dynamite>();
		// Without propagation, only the dynamite's own state changes and the box stays activated;
		// with propagation, the wires carry false to the box.
		dynamite.Test(false, false);
		Assert.True(box.wireable.activated);
		dynamite.Test(true, false);
		Assert.False(box.wireable.activated);
		// An unpowered box shows its unpowered particles, and the dynamite does not explode.
		box.OnInteraction();
		Host.Step(20);
		Assert.True(box.unpoweredParticles.activeSelf && dynamite.rocks[0]);
		Assert.False(dynamite.exploded);
	}

	[Fact]
	public void MessengerForgetsUnsubscribedHandlers()
	{
		Game.Load();
		int calls = 0;
		Action<Message> count = message => calls++;
		Messenger.instance.Subscribe("door", count);
		Messenger.instance.Publish("door", new Message(this, "open"));
		// Unsubscribe needs the same delegate instance. Publishing to a key with no subscribers
		// does nothing, so the count stays at 1.
		Messenger.instance.Unsubscribe("door", count);
		Messenger.instance.Publish("door", new Message(this, "open"));
		Messenger.instance.Publish("nobody", new Message(this, "open"));
		Assert.Equal(1, calls);
	}

	[Fact]
	public void EventTriggerWaitsForItsDelayAndTag()
	{
		Game.Load();
		EventDelegate mark = Game.Mark(out Drawing done);
		EventDelegateTrigger other = Game.Box("Gate", new Vector3(0, 2, 0), 2).AddComponent<EventDelegateTrigger>();
		// This trigger waits for the Enemy tag, so the player never fires it, even though both
		// triggers share the mark.
		other.targetTag = "Enemy";
		other.callMethods.Add(mark);
		EventDelegateTrigger waiting = Game.Box("Door", new Vector3(0, 2, 0), 2).AddComponent<EventDelegateTrigger>();
		waiting.persistent = true;
		waiting.readyDelay = 0.5f;
		waiting.callMethods.Add(mark);
		// 20 steps fall short of the 0.5 s ready delay, and 30 steps reach it.
		Host.Step(20);
		Assert.False(done.completed);
		Host.Step(10);
		Assert.True(done.completed);
		Assert.False(other.triggered);
	}

	[Fact]
	public void AnUnknownSharedDrawingShowsNoPopup()
	{
		Game.Load();
		// There is no file for this id, so the server answers 404 and no popup appears.
		Game.Receive(Directory.CreateTempSubdirectory().FullName, "unknown");
		Assert.False(GameScreen.instance.recieveDrawingPopup.activeSelf);
	}

	[Fact]
	public void ACollectedSecretStickmanIsGoneAtStart()
	{
		Game.Load();
		SaveGameManager.instance.saveData.collectedSecretStickmen.Add("Pirate");
		// Saved before reloading, so the reloaded level removes the collected secret's trigger.
		SaveGameManager.instance.SaveGameData();
		SceneManager.LoadScene("Level");
		Host.Step(2);
		Assert.Null(Game.Find<EasterEggDrawingShareTrigger>());
	}

	[Fact]
	public void ElevatorCarriesThePlayerToTheConnectingOne()
	{
		Game.Load();
		Elevator first = Game.Find<Elevator>();
		Elevator next = Level.Elevator(new Vector3(80, 0, 20));
		first.connectingElevator = next;
		Host.Step();
		Player.instance.transform.position = new Vector3(40, 2, 0);
		Host.Step(2);
		// NextElevator moves the player onto the connecting platform; only that elevator's detach
		// gives movement back.
		first.SendMessage("NextElevator");
		Assert.Same(next.platform.transform, Player.instance.transform.parent);
		first.SendMessage("DetachPlayerDescending");
		Assert.False(Player.instance.allowMovement);
		next.SendMessage("DetachPlayerDescending");
		Assert.True(Player.instance.allowMovement);
	}

	[Fact]
	public void FinalElevatorAscendsAndRunsTheEnding()
	{
		Game.Load();
		Elevator final = Level.Elevator(new Vector3(80, 0, -20));
		final.ReverseDirection = final.finalElevator = true;
		final.fakeLocation = new Vector3(0, 2, 0);
		final.onEnding.Add(Game.Mark(out Drawing ended));
		Host.Step();
		Player.instance.transform.position = new Vector3(80, 2, -20);
		Host.Step(30);
		Assert.Same(final.platform.transform, Player.instance.transform.parent);
		// GoToEnding moves the player to fakeLocation and runs onEnding.
		final.SendMessage("GoToEnding");
		Assert.Equal(new Vector3(0, 2, 0), Player.instance.transform.position);
		Assert.True(ended.completed);
	}
}
