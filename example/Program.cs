// The engine's part, no more: builds the race scene, level 1, in code, runs a frame for each line read
// from standard input and prints what changed: the screen, the time scale and what the stand-ins print.
using System;
using System.Linq;
using UnityEngine;

public class Program
{
	public static pauseMenu menu;

	public static playerCheckpoints player;

	public static playerCheckpoints rival;

	private static string screen;

	private static float timeScale = -1f;

	public static void Main(string[] args)
	{
		if (args.Length == 2)
		{
			Screen.width = int.Parse(args[0]);
			Screen.height = int.Parse(args[1]);
		}
		Load();
		string line;
		while ((line = Console.ReadLine()) != null && Step(line))
		{
		}
	}

	public static void Load()
	{
		GameObject.scene.Clear();
		Application.loadedLevel = 1;
		Application.levelToLoad = -1;
		new GameObject("input") { tag = "Input" }.AddComponent<ACInput>();
		player = new GameObject("player car") { tag = "player" }.AddComponent<playerCheckpoints>();
		rival = new GameObject("rival car").AddComponent<playerCheckpoints>();
		ranking ranking = new GameObject("level control") { tag = "level control" }.AddComponent<ranking>();
		ranking.racers = new playerCheckpoints[] { player, rival };
		ranking.player = player;
		ranking.finishAudio = new GameObject("finish sound").AddComponent<AudioSource>();
		menu = new GameObject("pause menu").AddComponent<pauseMenu>();
		menu.mainMenuTexture = Placeholder("main menu");
		menu.restartGameTexture = Placeholder("restart");
		menu.resumeGameTexture = Placeholder("resume");
		new GameObject("checkpoint") { tag = "checkpoint" }.AddComponent<Collider>();
		new GameObject("finish line") { tag = "finish" }.AddComponent<Collider>();
		Send("Awake");
	}

	// A blank texture, named for the button it stands for.
	private static GUITexture Placeholder(string name)
	{
		GUITexture placeholder = new GameObject(name).AddComponent<GUITexture>();
		placeholder.texture = new Texture { name = name };
		return placeholder;
	}

	// Runs one input line; false once level 0, the main menu, is loaded.
	public static bool Step(string line)
	{
		string[] words = line.Split(' ');
		string trigger = words[words.Length - 1];
		int frames = 1;
		switch (words[0])
		{
			case "esc":
				Input.keyDown = KeyCode.Escape;
				break;
			case "click":
				GUI.tap = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0f);
				break;
			case "background":
				menu.OnApplicationPause(true);
				break;
			case "crash":
				menu.OnPlayerDeath();
				break;
			case "frames":
				frames = int.Parse(words[1]);
				break;
		}
		if (trigger == "checkpoint" || trigger == "finish")
		{
			(words[0] == "rival" ? rival : player).OnTriggerEnter(GameObject.FindWithTag(trigger).GetComponent(typeof(Collider)) as Collider);
		}
		for (int i = 0; i < frames; i++)
		{
			if (!Frame())
			{
				return false;
			}
		}
		return true;
	}

	private static bool Frame()
	{
		Send("Update");
		GUI.drawn.Clear();
		Send("OnGUI");
		Input.keyDown = KeyCode.None;
		GUI.tap = null;
		string shown = string.Join("\n", GUI.drawn);
		if (shown != screen)
		{
			screen = shown;
			Console.WriteLine(shown == "" ? "-- no menu --" : "-- screen --\n" + shown);
		}
		if (Time.timeScale != timeScale)
		{
			timeScale = Time.timeScale;
			Console.WriteLine("time scale " + timeScale);
		}
		if (Application.levelToLoad == 0)
		{
			Console.WriteLine("level 0 loaded: the main menu, not in this project; the run ends");
			return false;
		}
		if (Application.levelToLoad == 1)
		{
			Console.WriteLine("level 1 loaded again");
			Load();
		}
		return true;
	}

	// Calls the method of that name on every behaviour of the scene, as Unity sends its messages, with
	// GUI.matrix identity again before each.
	private static void Send(string message)
	{
		foreach (Component component in GameObject.scene.SelectMany(obj => obj.components).ToList())
		{
			GUI.matrix = Matrix4x4.identity;
			component.GetType().GetMethod(message)?.Invoke(component, null);
		}
	}
}
