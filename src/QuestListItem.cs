/*
 * Drives one quest row: it shows the quest icon and a status badge, opens the story on click, and
 * slides to a target y set by moveTo. prognum carries the last progress reading between checks, so
 * check can tell a real change from the first reading.
 */
using UnityEngine;

public class QuestListItem : MonoBehaviour
{
	public UISprite     done;
	public UISprite     face;		
	public StoryQuest	quest;
	public UILabel		label;
	public int			noPos;
			
	private Vector3	_moveTo = Vector3.zero;
	
	private bool 	moving 		= false;
	private float	step 		= 0;
	
	public	int		prognum = -1;
	
	private const float SMALL_ICON_SCALE_MULT = 0.7f;

	public void 
	moveTo(int pPos)
	{
		_moveTo	= new Vector3(0, pPos, 0f);
		
		// The step per frame is sized so the move takes about half a second at the current frame
		// rate: 250 units at 0.02 s per frame gives 10 units per frame, or 25 frames.
		step	= (transform.localPosition.y - pPos ) * Time.deltaTime / 0.5f;
		
		if(step < 0)step = -step;		
		
		moving	= true;
	}
		
	// Update is called once per frame
	void Update () 
	{
		if(moving)
		{
			transform.localPosition = Vector3.MoveTowards( transform.localPosition, _moveTo, step );
			
			// Snaps to the target once it is within 0.1 units.
			if (Vector3.SqrMagnitude(transform.localPosition - _moveTo) < .01f) 
			{
				moving = false;
				transform.localPosition	= _moveTo;
				_moveTo = Vector3.zero;
			}
		}
	}
	
	public void OnPress( bool isPressed )
	{
		if( isPressed )Control.GUIClick = true;
	}

	public void
	init(StoryQuest inQuest)
	{
		quest = inQuest;
		quest.progress = false;
		face.spriteName = quest.getIcon(0);
		face.MakePixelPerfect();
		prognum = -1;
		check();
	}
	
	public void
	check()
	{
		if(quest == null)return;

		face.spriteName = quest.getIcon(face.spriteName);
		face.MakePixelPerfect();
		
		int newprog = quest.checkProgress(0, true);
		
		// A prognum of -1 marks the first reading, which never sets progress; after that, any
		// change in the reading does.
		if(newprog != prognum && prognum >= 0)
		{
			quest.progress = true;	
		}
		
		prognum = newprog;
		
		label.gameObject.SetActive(false);
		
		// Badge priority is done first, then not yet seen (with the label shown), then progress;
		// otherwise no badge is shown.
		if(quest.checkDone())
		{
			done.spriteName = "ico_but_ok";
			done.MakePixelPerfect();
			done.gameObject.SetActive(true);
		}
		else
		{
			if(!quest.seen)
			{
				label.gameObject.SetActive(true);
				done.spriteName = "stiker_new";
				done.MakePixelPerfect();
				done.gameObject.SetActive(true);
			}
			else if(quest.progress)
			{
				done.spriteName = "but_ico_update";
				done.MakePixelPerfect();
				done.gameObject.SetActive(true);
			}
			else
			{
				done.gameObject.SetActive(false);
			}
		}
	}

	public void 
	OnClick()
	{
		GUID.instance.openStory(quest);
	}
}
