/*
 * The scene's one Player, set in Awake, is what the static methods use. AddExperience raises the
 * level for as long as experience reaches the next threshold, then tells the entities, listeners
 * and GUI and saves. Serialize and Unserialize move the level, experience, tutorial step, bonus
 * day and rating flag to and from a short-keyed JSON string.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's level, experience and small settings. Levels come from the "levels" table: the total experience each level starts at.
/// </summary>
public class Player : MonoBehaviour
{
	public static Player instance;

	public static event PlayerHandler LevelUpEvent;

	public static string lastBonusDay = string.Empty;
	public static int BonusDayNo;
	public static bool needLike = true;

	public int level = 1;
	public int experience;
	public int tutstep;
	public string serializedProfile = string.Empty;

	/// <summary>
	/// The index is the level and the value is the total experience that level starts at. Levels
	/// missing from the table stay 0.
	/// </summary>
	private static List<int> levelExperience;

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// Total experience needed for pLevel; levels past the table cannot be reached.
	/// </summary>
	static int ExperienceFor(int pLevel)
	{
		if (levelExperience == null)
		{
			levelExperience = new List<int>();
			Dictionary<string, int> offs = new Dictionary<string, int>();
			foreach (string line in Tables.GetTable("levels").lines)
			{
				string[] cells = line.Split('\t');
				if (cells[0].Trim() == string.Empty) continue;
				if (cells[0].Trim() == "level")
				{
					for (int i = 0; i < cells.Length; i++) offs[cells[i].Trim()] = i;
					continue;
				}
				int lev = TableBase.GetInt(cells, offs["level"], 0);
				while (levelExperience.Count <= lev) levelExperience.Add(0);
				levelExperience[lev] = TableBase.GetInt(cells, offs["experience"], 0);
			}
		}
		if (pLevel >= levelExperience.Count)
			return int.MaxValue;
		return levelExperience[pLevel];
	}

	/// <summary>
	/// A new level is told to every entity (OnLevelUp) and to the listeners of LevelUpEvent, and
	/// the level-up window shows.
	/// </summary>
	public static void AddExperience(int count)
	{
		instance.experience += count;
		bool up = false;
		// Several levels can be gained at once. With thresholds 0, 0, 100 and 250 for levels 0 to
		// 3, a player at level 1 with 80 experience who gains 200 has 280, which passes 100 and
		// 250 and reaches level 3.
		while (instance.experience >= ExperienceFor(instance.level + 1))
		{
			instance.level++;
			up = true;
		}
		if (!up)
			return;

		foreach (EntityBase entity in FindObjectsOfType(typeof(EntityBase)))
			entity.SendMessage("OnLevelUp", SendMessageOptions.DontRequireReceiver);
		if (LevelUpEvent != null)
			LevelUpEvent();
		GUID.instance.showLevelUp();
		// The new level is saved at once.
		Profile.instance.SaveNow(true);
	}

	public void doRate()
	{
		needLike = false;
		Profile.instance.SaveNow();
	}

	public static void Unserialize()
	{
		JSONObject data = new JSONObject(instance.serializedProfile);
		// Each missing field falls back to a default: level 1, 0 experience, tutorial at
		// TRAIN_FOLLOW, an empty bonus day, bonus day number 0, and rating still wanted.
		instance.level = data.HasField("lvl") ? (int)data.GetField("lvl").n : 1;
		instance.experience = data.HasField("exp") ? (int)data.GetField("exp").n : 0;
		instance.tutstep = data.HasField("tut") ? (int)data.GetField("tut").n : (int)TranStateNums.TRAIN_FOLLOW;
		lastBonusDay = data.HasField("bd") ? data.GetField("bd").str : string.Empty;
		BonusDayNo = data.HasField("bdn") ? (int)data.GetField("bdn").n : 0;
		needLike = data.HasField("like") ? data.GetField("like").b : true;
		// A stored step other than NONE resumes the tutorial at that step.
		if (instance.tutstep != (int)TranStateNums.NONE)
			Training.resume((TranStateNums)instance.tutstep);
	}

	public static string Serialize()
	{
		JSONObject data = new JSONObject(JSONObject.Type.OBJECT);
		data.AddField("lvl", instance.level);
		data.AddField("exp", instance.experience);
		data.AddField("tut", instance.tutstep);
		data.AddField("bd", lastBonusDay);
		data.AddField("bdn", BonusDayNo);
		data.AddField("like", needLike);
		// The string is also kept in serializedProfile, which Unserialize reads back.
		instance.serializedProfile = data.print();
		return instance.serializedProfile;
	}
}
