using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The start: Unity's part. Runs the game's server on 127.0.0.1, builds the scene, steps frames
/// until the game has loaded, prints the player and saves as the game does when its window closes.
/// The save lives in Application.persistentDataPath, so a second run prints it back.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		GameServer server = MainScene.StartServer(Path.Combine(Application.persistentDataPath, "server"));
		try
		{
			bool saved = PlayerPrefs.HasKey(Profile.PREFS_KEY);
			MainScene.Build();
			if (!MainScene.Load())
			{
				Console.WriteLine("the game did not load");
				return 1;
			}

			Console.WriteLine(saved ? "Saved player (" + Application.persistentDataPath + ")" : "New player");
			Console.WriteLine("level " + Player.instance.level + ", experience " + Player.instance.experience);
			Console.WriteLine("tutorial " + (Training.Active ? ((TranStateNums)Player.instance.tutstep).ToString() : "done"));
			Console.WriteLine("coins " + PlayerItems.itemCount(PlayerItems.coinName) + ", rubies " + PlayerItems.itemCount(PlayerItems.rubyName));
			Console.WriteLine("items:");
			foreach (string item in PlayerItems.instance.itemsKeys())
				Console.WriteLine("  " + item + " x" + PlayerItems.itemCount(item));
			Console.WriteLine("quests:");
			foreach (QuestListItem it in GUID.instance.facedQList.getItems())
				Console.WriteLine("  " + it.quest.name + " " + it.quest.checkProgress(0, true) + "/" + Total(it.quest));

			Game.instance.windowClosing(string.Empty);
			Frames.Step(2);
			return 0;
		}
		finally
		{
			server.Stop();
		}
	}

	static int Total(StoryQuest pQuest)
	{
		int sum = 0;
		foreach (int count in pQuest.counts)
			sum += count;
		return sum;
	}
}
