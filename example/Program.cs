using System;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: starts the title scene, turns typed commands into taps, touches and waits, runs
/// the frames and prints the screen.
/// </summary>
public static class Host
{
	/// <summary>
	/// Builds the title scene afresh, with PlayerPrefs read from prefsFile; Settle runs it.
	/// </summary>
	public static void Start(bool deleteData = false, string prefsFile = null)
	{
		PlayerPrefs.filePath = null;
		Engine.Reset();
		PlayerPrefs.filePath = prefsFile;
		Scenes.deleteData = deleteData;
		Scenes.Register();
		Engine.LoadScene("TitleScreen");
	}

	/// <summary>
	/// Runs the queued touches' frames, then frames while the engine is busy with a transition.
	/// </summary>
	public static void Settle()
	{
		do
			Frame();
		while (Input.touchQueue.Count > 0);
		for (int i = 0; i < 600 && Engine.Busy; i++)
			Frame();
	}

	/// <summary>
	/// The tip that the loading overlay showed during the last command, if it showed.
	/// </summary>
	public static string loadingTip;

	private static void Frame()
	{
		Engine.Frame();
		GameObject overlay = GameObject.Find("LoadingInterface");
		if (overlay != null)
			loadingTip = overlay.transform.Find("Tip").GetComponent<Text>().text;
	}

	public static void Wait(float seconds)
	{
		float end = Time.unscaledTime + seconds - 0.001f;
		while (Time.unscaledTime < end)
			Frame();
	}

	/// <summary>
	/// Runs one command; returns what went wrong, or null.
	/// </summary>
	public static string Run(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		string command = words.Length > 0 ? words[0] : "screen";
		string argument = words.Length > 1 ? words[1].Trim() : "";
		GameObject target = Engine.Objects().FirstOrDefault(o => o.name == argument && o.activeInHierarchy && o.GetComponent<Button>() != null);
		string error = null;
		loadingTip = null;
		switch (command)
		{
		case "tap":
			if (target == null)
				return "no button " + argument;
			if (!Engine.Tap(target))
				error = argument + " takes no taps now";
			break;
		case "hold":
		case "release":
			if (target == null)
				return "no button " + argument;
			if (command == "hold")
				Engine.PointerEnter(target);
			else
				Engine.PointerExit(target);
			break;
		case "touch":
			Input.touchQueue.Enqueue(new[] { new Touch { position = new Vector2(540, 960), phase = TouchPhase.Began } });
			break;
		case "drag":
			float dx;
			if (!float.TryParse(argument, out dx))
				return "drag takes a number of pixels";
			Vector2 at = new Vector2(540, 960);
			Input.touchQueue.Enqueue(new[] { new Touch { position = at, phase = TouchPhase.Began } });
			for (int i = 1; i <= 6; i++)
			{
				at.x += dx / 6;
				Input.touchQueue.Enqueue(new[] { new Touch { position = at, deltaPosition = new Vector2(dx / 6, 0), phase = i < 6 ? TouchPhase.Moved : TouchPhase.Ended } });
			}
			break;
		case "wait":
			float seconds;
			if (!float.TryParse(argument, out seconds))
				return "wait takes a number of seconds";
			Wait(seconds);
			break;
		case "screen":
			return null;
		default:
			return "commands: tap NAME, hold NAME, release NAME, touch, drag DX, wait SECONDS, screen, quit";
		}
		Settle();
		return error;
	}

	/// <summary>
	/// The scene's name, then each active object under a canvas that has a text, a button or images.
	/// </summary>
	public static string Screen()
	{
		StringBuilder screen = new StringBuilder("== " + Engine.sceneName + " ==\n");
		foreach (GameObject canvas in Engine.Objects().Where(o => o.activeInHierarchy && o.GetComponent<Canvas>() != null))
			Print(canvas.transform, 0, screen);
		return screen.ToString();
	}

	private static void Print(Transform node, int depth, StringBuilder screen)
	{
		Text text = node.GetComponent<Text>();
		Button button = node.GetComponent<Button>();
		Image image = node.GetComponent<Image>();
		string line = null;
		Transform[] children = Enumerable.Range(0, node.childCount).Select(node.GetChild).Where(c => c.gameObject.activeSelf).ToArray();
		if (children.Length > 0 && children.All(c => c.GetComponent<Image>() != null && c.childCount == 0))
		{
			// A row of images, such as upgrade slots, on one line.
			var runs = children.Select(c => c.GetComponent<Image>().sprite?.name).GroupBy(n => n).Select(g => g.Count() + " " + g.Key);
			screen.Append(new string(' ', depth * 2)).Append(node.name + ": " + string.Join(", ", runs)).Append('\n');
			return;
		}
		if (text != null)
			line = node.name + ": " + text.text;
		if (button != null)
			line = (line ?? node.name) + (Engine.TakesTaps(node.gameObject) ? " [tap]" : " [no taps]");
		if (image != null && line == null)
			line = node.name + ": " + (image.sprite != null ? image.sprite.name : "bar") + (node.localScale.x != 1 ? " " + Math.Round(node.localScale.x * 100) + "%" : "");
		if (line != null)
			screen.Append(new string(' ', depth * 2)).Append(line).Append('\n');
		foreach (Transform child in children)
			Print(child, depth + 1, screen);
	}

	public static void Main(string[] args)
	{
		Start(args.Contains("--delete-data"), "playerprefs.txt");
		Settle();
		Console.Write(Screen());
		string line;
		while (!Engine.quitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
		{
			string error = Run(line);
			if (error != null)
				Console.WriteLine("! " + error);
			if (loadingTip != null)
				Console.WriteLine("(loading overlay: " + loadingTip + ")");
			Console.Write(Engine.quitRequested ? "(the game quit)\n" : Screen());
		}
	}
}
