/*
 * Component that holds a QuestType value on a game object; the shown code only stores it.
 */
using UnityEngine;

public class DeskJob : MonoBehaviour {
	public QuestType myQuest;
}
