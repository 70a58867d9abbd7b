using System.Collections.Generic;
using pumpkin.swf;
using pumpkin.events;
using pumpkin.display;
using UnityEngine;

/// <summary>
/// Plays PercentView animations on a sprite-sheet clip. Anim entries are built on demand from SWF
/// frame labels.
/// </summary>
public class StatePlayerMC : StatePlayer {
	SpriteSheetMovieClipBehaviour mc;
	MovieClip tmpMC;
	float delayTimer;
	PercentView currentView;
	bool firstAnimationStart = true;
	
	/// <summary>
	/// Shared by every instance and keyed by "swf symbol", so clips of the same symbol reuse built
	/// anim tables instead of rescanning labels.
	/// </summary>
	static Dictionary<string, FramesCache> FramesCacheDict = new Dictionary<string, FramesCache>();
	
	protected override void Awake()
	{
		base.Awake();
		mc=transform.GetComponent<SpriteSheetMovieClipBehaviour>();
		if(!mc)
		{
			Debug.LogError(name+" doesnt have SpriteSheetMovieClipBehaviour");
			return;
		}
		symbolName=mc.symbolName;
		mc.spriteSheet.addEventListener(CEvent.COMPLETE, onAnimationComplete);
	}
	
	/// <summary>
	/// Returns -1 when there is no clip or sheet, the stage name is empty, or the label is missing.
	/// An empty symbol name keeps the current symbol.
	/// </summary>
	int getAnimationID(string pSymbolName, string pStageName)
	{

		if(mc==null)
			return -1;
		
		if(pStageName == string.Empty)
			return -1;
		
		if(mc.spriteSheet==null)
		{
			return -1;
		}
		
		if(pSymbolName==string.Empty)
		{
			pSymbolName=mc.symbolName;
		}else{
			if(mc.symbolName!=pSymbolName)
			{
			mc.symbolName=pSymbolName;
				// Changing the symbol re-runs Awake on the behaviour to rebuild the sheet, then
				// stops it so old frames do not keep playing. The label clip of the old symbol
				// is dropped, so labels are read from the new one.
				mc.Awake();
				mc.spriteSheet.stop();
				tmpMC=null;
			}
		}
		
		
		string cacheKey=mc.swf+" "+pSymbolName;
		//проверяем, есть ли в кеше информация об этой анимации
		if(FramesCacheDict.ContainsKey(cacheKey))
		{
			//если не инициализирован или другой #
			if(mc.spriteSheet.anims!=FramesCacheDict[cacheKey].anims)
			{
				mc.spriteSheet.animNameMap=FramesCacheDict[cacheKey].animNameMap;
				mc.spriteSheet.anims=FramesCacheDict[cacheKey].anims;
			}		
		}
		
		foreach(AnimInfo ai in mc.spriteSheet.anims)
		{
			if(ai.name==pStageName)
			{
				return ai.animId;
			}
		}

		int start = -1;
		
		if(tmpMC!=null)
		start = tmpMC.getFrameLabel(pStageName);

		
		//если нет такой анимации - посмотрим, можно ли создать мувик для нее
		if(start<0)
		{
		// Drop the listener before replacing the clip so the discarded one no longer calls
		// onAnimationComplete.
		if(tmpMC!=null)			
		tmpMC.removeAllEventListeners(CEvent.COMPLETE);
		
		tmpMC=new MovieClip(mc.swf, mc.symbolName);
		
		tmpMC.addEventListener( CEvent.COMPLETE, onAnimationComplete );		

		start = tmpMC.getFrameLabel(pStageName);		
		}
		
		if(start>0)
		{
			
			int end = tmpMC.getFrameLabel(pStageName+"_end");
			
			int frameCount;
			// A range runs from "name" to "name_end" inclusive. Start 10 and end 14 give 5 frames
			// with ids 9..13, one lower than the label frames. Without "_end" the anim is a single
			// frame.
			if(end>0)
			{
				frameCount=end-start+1;
			}else{
				frameCount=1;
			}
			
			int animID = mc.spriteSheet.addAnim(pStageName);
			
			AnimInfo ai = mc.spriteSheet.anims[animID] as AnimInfo;
			ai.frameIDs = new int[frameCount];

			for(int i = 0; i < frameCount; i++)
			{
				ai.frameIDs[i] = start+i-1;
			}
			
			if(!FramesCacheDict.ContainsKey(cacheKey))
			{
				FramesCacheDict.Add(cacheKey, new FramesCache(mc.spriteSheet.animNameMap, mc.spriteSheet.anims));
			}
			
			return ai.animId;
		}else{
			Debug.Log("framelabel ["+pStageName+"] not found in SWF "+mc.swf+" in symbol ["+mc.symbolName+"] "+(tmpMC.totalFrames==0 ? " no frames! " : string.Empty));
			
			// Lists every label frame by frame, so a misnamed stage can be matched against what
			// the symbol really has.
			for(int i=0; i<tmpMC.totalFrames; i++)
			{
				tmpMC.gotoAndStop(i);
				Game.Log(tmpMC.currentLabel);
			}
			
			return -1;		
		}

	}
	
	public override string	AnimationFile()
	{
		return mc.swf;
	}
	
	
	
	/// <summary>
	/// Проигрывает анимацию.
	/// </summary>
	/// <returns><c>true</c>, если нашло анимация была проиграна, <c>false</c> иначе.</returns>
	/// <param name="newView"> новое воплощение.</param>
	public override bool playAnimation(PercentView newView)
	{
		currentView=newView;
		int animID = getAnimationID(newView.SymbolName, newView.name);
			
		//установка символа
		if(newView.SymbolName!=string.Empty)
		{
			symbolName=newView.SymbolName;
		}
		
		
		if(animID>-1)
		{
			bool loopState=false;

			//флип спрайта
			if(newView.mirrorLR==mirrorType.YES)
			{
				revert = true;
			}else
			if(newView.mirrorLR==mirrorType.NO)
			{
				revert = false;		
			}else
			if(newView.mirrorLR==mirrorType.RANDOM)
			{				
				// RANDOM draws again on every call, including each delayed replay from
				// FixedUpdate.
				revert = (UnityEngine.Random.value>0.5 ? true : false);
			}

			//сначала обработаем анимации задержками
			if(newView.loop==loopType.DELAYED)
			{
				//основной таймер - задержка для последующей анимации
				delayTimer=UnityEngine.Time.time+UnityEngine.Random.value*newView.delayDelta+newView.delayMin;//Random.value отдает значение между 0 и 1;
				// если анимация запускается только в момент инициации состояния (а не в результате истечения таймера)
				if(firstAnimationStart)
				{
					firstAnimationStart=false;
					mc.spriteSheet.playAnim(animID);
					mc.spriteSheet.stop();
					return true;
				}				
			}else
			if(newView.loop==loopType.SYNC)
			{
				if(firstAnimationStart)
				{
					// Next multiple of 4 s; time 9.3 gives 12, so all SYNC clips replay on the
					// same beat.
					delayTimer = (Mathf.Floor(Time.time/4.0f)+1)*4.0f;
					firstAnimationStart=false;
					mc.spriteSheet.playAnim(animID);
					mc.spriteSheet.stop();
					return true;
				}else{
					
					// A call before the beat does nothing and still reports success.
					if(delayTimer>UnityEngine.Time.time)
					{
						return true;
					}else{
						delayTimer = (Mathf.Floor(Time.time/4.0f)+1)*4.0f;
					}
					
				}
			
		}else
			if(newView.loop==loopType.PERMANENT)
			{
				loopState=true;
			}
			
			// DELAYED and SYNC replays play once with loop off; only PERMANENT loops.
			mc.spriteSheet.playAnim(animID);
			mc.spriteSheet.loop=loopState;

			return true;		
		}
		
		Game.Log("animation "+newView.name+" not found in "+transform.parent.name);
		return false;
	}	
	
	void onAnimationComplete( CEvent e ) 
	{
		gameObject.SendMessage("OnAnimationComplete", null, SendMessageOptions.DontRequireReceiver);
		
		Completed();
	}


	/// <summary>
	/// Мониторинг задержек
	/// </summary>
	void	FixedUpdate()
	{
		// Replays DELAYED and SYNC views once their timer has passed.
		if(currentView!=null)
		{
			if(currentView.loop==loopType.DELAYED || currentView.loop==loopType.SYNC)
			{
				if(delayTimer<Time.time)
				{
					playAnimation(currentView);
				}
			}
		}
	}	

}
