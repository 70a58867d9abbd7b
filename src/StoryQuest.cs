using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One story quest: one or more tasks, all needed, and a reward paid once the player completes it.
/// A task counts entities by name (ENTITY) or by name and state (STATE), checks a town building's
/// state (TOWNSTATE), counts items held (GETITEM), or counts events (SPEEDUP and the rest).
/// </summary>
[System.Serializable]
public class StoryQuest
{
	public string name;
	public string after = string.Empty;
	public int minLevel;
	public List<ItemPrice> reward = new List<ItemPrice>();

	public List<StoryQuestType> types = new List<StoryQuestType>();
	public List<string> targets = new List<string>();
	public List<string> states = new List<string>();
	public List<int> counts = new List<int>();
	public List<string> icons = new List<string>();
	public List<int> counters = new List<int>();

	public bool finished;
	public bool seen;
	public bool progress;

	public StoryQuest(string pName)
	{
		name = pName;
	}

	public void addTask(StoryQuestType pType, string pTarget, string pState, int pCount, string pIcon)
	{
		types.Add(pType);
		targets.Add(pTarget);
		states.Add(pState);
		counts.Add(pCount);
		icons.Add(pIcon);
		counters.Add(0);
	}

	int taskProgress(int i)
	{
		int have;
		switch (types[i])
		{
			case StoryQuestType.ENTITY:
				have = PlayerEntities.getEnteties(targets[i]).Length;
				break;
			case StoryQuestType.STATE:
				have = PlayerEntities.getEnteties(targets[i], states[i]).Length;
				break;
			case StoryQuestType.TOWNSTATE:
				EntityBase building = Sections.GetEntity<EntityBase>(targets[i]);
				have = building != null && building.currentState != null && building.currentState.name == states[i] ? counts[i] : 0;
				break;
			case StoryQuestType.GETITEM:
				have = PlayerItems.itemCount(targets[i]);
				break;
			default:
				have = counters[i];
				break;
		}
		return Mathf.Min(have, counts[i]);
	}

	/// <summary>
	/// Progress of task pTask, or with pAll the sum over the tasks from pTask on.
	/// </summary>
	public int checkProgress(int pTask, bool pAll)
	{
		if (!pAll)
			return taskProgress(pTask);
		int sum = 0;
		for (int i = pTask; i < types.Count; i++)
			sum += taskProgress(i);
		return sum;
	}

	public bool checkDone()
	{
		for (int i = 0; i < types.Count; i++)
		{
			if (taskProgress(i) < counts[i])
				return false;
		}
		return true;
	}

	public string getIcon(int pTask)
	{
		return icons[pTask];
	}

	/// <summary>
	/// The icon of the next unfinished task after the one showing pCurrent, so a quest of several
	/// tasks shows them in turn.
	/// </summary>
	public string getIcon(string pCurrent)
	{
		int start = icons.IndexOf(pCurrent);
		for (int n = 1; n <= icons.Count; n++)
		{
			int i = (start + n) % icons.Count;
			if (taskProgress(i) < counts[i])
				return icons[i];
		}
		return icons[0];
	}

	/// <summary>
	/// The list's order: done, then new, then changed, then the rest.
	/// </summary>
	public int getState()
	{
		if (checkDone()) return 3;
		if (!seen) return 2;
		if (progress) return 1;
		return 0;
	}
}
