using System;
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
	static string NewSaveFolder()
	{
		Frames.Reset();
		string folder = Path.Combine(Path.GetTempPath(), "start-" + Guid.NewGuid().ToString("N"));
		Application.persistentDataPath = folder;
		return folder;
	}

	/// <summary>
	/// Frames.Reset runs no OnDestroy, so the scene's quest list and desk would keep listening to
	/// the items after it is gone.
	/// </summary>
	static void Unload()
	{
		if (GUID.instance != null)
			PlayerItems.ItemsUpdatedEvent -= GUID.instance.facedQList.checkAll;
		if (DeskBuilding.instance != null)
			PlayerItems.ItemsUpdatedEvent -= DeskBuilding.instance.check;
		Frames.Reset();
	}

	[Fact]
	public void ANewPlayerLoadsWithTheStartingKit()
	{
		string folder = NewSaveFolder();
		GameServer server = MainScene.StartServer(Path.Combine(folder, "server"));
		try
		{
			MainScene.Build();
			Assert.True(MainScene.Load());

			Assert.True(Profile.loaded);
			Assert.Equal(1, Player.instance.level);
			Assert.Equal(100, PlayerItems.itemCount(PlayerItems.coinName));
			Assert.Equal(10, PlayerItems.itemCount(PlayerItems.rubyName));
			Assert.Equal(5, PlayerItems.itemCount("corn"));
			Assert.Equal(18, PlayerItems.instance.itemsKeys().Length);
			Assert.Contains(GUID.instance.facedQList.getItems(), it => it.quest.name == "SQ_CORN");
			Assert.True(PlayerPrefs.HasKey(Profile.PREFS_KEY));
		}
		finally
		{
			Frames.Step();
			server.Stop();
			Unload();
			Directory.Delete(folder, true);
		}
	}

	[Fact]
	public void ASecondStartReadsTheSaveBack()
	{
		string folder = NewSaveFolder();
		GameServer server = MainScene.StartServer(Path.Combine(folder, "server"));
		try
		{
			MainScene.Build();
			Assert.True(MainScene.Load());
			PlayerItems.AddItem(PlayerItems.coinName, 50, null);
			Terrains.instance.getByNumber(1).buy();
			Game.instance.windowClosing(string.Empty);
			Frames.Step();

			Unload();
			MainScene.Build();
			Assert.True(MainScene.Load());

			Assert.Equal(150, PlayerItems.itemCount(PlayerItems.coinName));
			Assert.Equal(5, PlayerItems.itemCount("corn"));
			Assert.True(Terrains.instance.enTerrs[1]);
			Assert.True(Terrains.instance.getByNumber(1).terrainEnabled);
		}
		finally
		{
			Frames.Step();
			server.Stop();
			Unload();
			Directory.Delete(folder, true);
		}
	}
}
