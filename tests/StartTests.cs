/*
 * Start-up tests run a full game start against a local server in a temporary folder. The first
 * checks a new player's profile, starting items, tutorial step and arriving train. The second
 * changes coins and terrain, saves, then resets the world on the same folder and checks that a
 * second build and load reads those changes back. Each test stops the server and deletes the
 * folder in finally, after one last frame.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void ANewPlayerLoadsWithTheStartingKitAndStartsInTheTutorial()
	{
		string folder = TestWorld.Reset();
		GameServer server = MainScene.StartServer(Path.Combine(folder, "server"));
		try
		{
			MainScene.Build();
			Assert.True(MainScene.Load());

			Assert.True(Profile.loaded);
			Assert.Equal(1, Player.instance.level);
			// A new player starts with 100 coins, 10 rubies and 5 corn, among 18 item keys.
			Assert.Equal(100, PlayerItems.itemCount(PlayerItems.coinName));
			Assert.Equal(10, PlayerItems.itemCount(PlayerItems.rubyName));
			Assert.Equal(5, PlayerItems.itemCount("corn"));
			Assert.Equal(18, PlayerItems.instance.itemsKeys().Length);
			Assert.Contains(GUID.instance.facedQList.getItems(), it => it.quest.name == "SQ_CORN");
			Assert.True(PlayerPrefs.HasKey(Profile.PREFS_KEY));

			Assert.True(Training.Active);
			Assert.Equal((int)TranStateNums.TRAIN_FOLLOW, Player.instance.tutstep);
			Assert.False(GUID.instance.traningWindow.visible);
			TrainController train = TrainController.Instance;
			Assert.Equal(TrainController.TrainState.ARRIVING, train.GetTrainState());
			Assert.True(train.trainSprite.activeSelf);
			float x = train.transform.localPosition.x;
			Frames.Run(1f);
			// The arriving train's local x must drop after one unit of frames.
			Assert.True(train.transform.localPosition.x < x);
		}
		finally
		{
			// One last frame runs before the server stops and the folder is deleted.
			Frames.Step();
			server.Stop();
			Directory.Delete(folder, true);
		}
	}

	[Fact]
	public void ASecondStartReadsTheSaveBack()
	{
		string folder = TestWorld.Reset();
		GameServer server = MainScene.StartServer(Path.Combine(folder, "server"));
		try
		{
			MainScene.Build();
			Assert.True(MainScene.Load());
			PlayerItems.AddItem(PlayerItems.coinName, 50, null);
			Terrains.instance.getByNumber(1).buy();
			// Closing a window with an empty name, then one frame, saves the profile.
			Game.instance.windowClosing(string.Empty);
			Frames.Step();

			// Reset on the same folder keeps the save; 100 starting coins + 50 gives the 150
			// checked next.
			TestWorld.Reset(folder);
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
			Directory.Delete(folder, true);
		}
	}
}
