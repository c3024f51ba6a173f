using System;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in's state is static
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Game
{
	// The start's level with a new save, started
	public static void Load()
	{
		// A fresh temp folder per load, so no test sees another's save.
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		Host.scenes["Level"] = Level.Build;
		SceneManager.LoadScene("Level");
		Host.Step(2);
	}

	public static T Find<T>() => UnityEngine.Object.FindObjectOfType<T>();

	// One frame with the mouse pressed at a screen point: the camera shows world X, Z
	public static void Click(float x, float z)
	{
		Host.SetInput(new Vector3(x, z, 0), true);
		Host.Step();
	}

	public static void Press(KeyCode key)
	{
		Host.SetInput(Input.mousePosition, false, key);
		Host.Step();
	}

	public static GameObject Box(string name, Vector3 position, float size)
	{
		GameObject box = new GameObject(name);
		box.transform.position = position;
		BoxCollider collider = box.AddComponent<BoxCollider>();
		collider.size = new Vector3(size, size, size);
		// Triggers report overlaps without pushing the player.
		collider.isTrigger = true;
		return box;
	}

	// A delegate that completes the drawing it gives
	public static EventDelegate Mark(out Drawing mark)
	{
		mark = new GameObject("Mark").AddComponent<Drawing>();
		// Complete is found by name through reflection, so it must stay a public method without
		// parameters.
		return new EventDelegate(mark, "Complete");
	}

	// What the stand-in wrote
	public static string Shown(Action run)
	{
		TextWriter console = Console.Out;
		StringWriter shown = new StringWriter();
		Console.SetOut(shown);
		try
		{
			run();
		}
		finally
		{
			// This is restored in finally, so a failing run leaves no later test writing into the
			// capture.
			Console.SetOut(console);
		}
		return shown.ToString();
	}

	// ReceiveDrawingTester asks the sharing server, serving the folder, for the drawing of that id
	public static void Receive(string folder, string id)
	{
		// The popup is hidden first, so only this receive can reopen it.
		GameScreen.instance.recieveDrawingPopup.SetActive(false);
		using (SharingServer server = new SharingServer(folder))
		{
			new GameObject("Sharing").AddComponent<SharingService>().serverAddress = server.address;
			ReceiveDrawingTester tester = new GameObject("Tester").AddComponent<ReceiveDrawingTester>();
			tester.recieveID = id;
			tester._recieveTestDrawing = true;
			string shown = "";
			// 500 steps with 10 ms sleeps give the server thread about five seconds. The loop also
			// ends on the success or failure text.
			for (int i = 0; i < 500 && !shown.Contains("RecieveDrawing on") && !shown.Contains("not be received"); i++)
			{
				shown += Shown(() => Host.Step());
				Thread.Sleep(10);
			}
		}
	}
}
