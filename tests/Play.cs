using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Drives the example program as a player would: typed commands, then what the screen holds.
/// </summary>
static class Play
{
	public static void Start(string prefsFile = null, bool deleteData = false)
	{
		Host.Start(deleteData, prefsFile);
		Host.Settle();
	}

	public static void Do(params string[] commands)
	{
		foreach (string command in commands)
			Assert.Null(Host.Run(command));
	}

	/// <summary>
	/// What the commands printed to standard output.
	/// </summary>
	public static string Printed(params string[] commands)
	{
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		try
		{
			Do(commands);
		}
		finally
		{
			Console.SetOut(console);
		}
		return printed.ToString();
	}

	/// <summary>
	/// What the action wrote to standard error, where Debug writes.
	/// </summary>
	public static string Logged(Action action)
	{
		TextWriter console = Console.Error;
		StringWriter logged = new StringWriter();
		Console.SetError(logged);
		try
		{
			action();
		}
		finally
		{
			Console.SetError(console);
		}
		return logged.ToString();
	}

	public static void ToStage(bool tutorialDone = true)
	{
		if (tutorialDone)
			PlayerPrefs.SetInt("tutorial", 1);
		Do("tap PlayButton_TitleScreen", "tap PlayButton_Upgrade", "tap Level01");
	}

	public static SaveController Save
	{
		get { return GameController.current.GetSaveController(); }
	}

	public static GameObject Find(string name)
	{
		return GameObject.Find(name);
	}

	public static bool Taps(string name)
	{
		return Engine.TakesTaps(Find(name));
	}

	public static string Text(string name)
	{
		return Find(name).GetComponent<Text>().text;
	}

	public static string Text(string parent, string name)
	{
		return Find(parent).transform.Find(name).GetComponent<Text>().text;
	}

	public static string TempFile()
	{
		string file = Path.GetTempFileName();
		File.WriteAllText(file, "");
		return file;
	}
}
