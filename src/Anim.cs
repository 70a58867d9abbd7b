/*
 * Stops a sprite-sheet clip on the same object and registers its named animations from frame
 * labels in the SWF symbol. Each stage name in Stages marks a first frame, and an optional label
 * made of that name plus "_end" marks the last. The resulting name map and animation list are kept
 * in a static cache keyed by symbol name, so later instances, or later symbol changes, reuse them
 * without reading the SWF again.
 */
using UnityEngine;
using System.Collections;
using pumpkin.swf;
using pumpkin.display;
using System.Collections.Generic;

public class Anim : MonoBehaviour 
{
	public string[] Stages;
	
	/// <summary>
	/// Fetched in Awake, so play and changeSymbolTo need Awake to have run first.
	/// </summary>
	SpriteSheetMovieClipBehaviour mc;

	private class FramesCache
	{
		public Hashtable animNameMap;
		public ArrayList anims;
		
		public FramesCache(Hashtable pAnimNameMap, ArrayList pAnims) {
			animNameMap = pAnimNameMap;
			anims = pAnims;
		}
	}

	/// <summary>
	/// Shared by all instances and keyed only by symbol name, so the first build for a symbol
	/// decides its animations for everyone after it.
	/// </summary>
	static private Dictionary<string, FramesCache> FramesCacheDict = new Dictionary<string, FramesCache>();
	
	void Awake () 
	{	
		mc = GetComponent<SpriteSheetMovieClipBehaviour>();
		  
		mc.spriteSheet.stop();

		ParseAnimations ();
	}
	
	public void play(int id, bool loop = false)
	{
		mc.spriteSheet.playAnim(id);
		mc.spriteSheet.loop = loop;
	}
	
	public void play(string name, bool loop = false)
	{
		mc.spriteSheet.playAnim(name);
		mc.spriteSheet.loop = loop;
	}

	public void changeSymbolTo(string swf, string symbolName)
	{
		mc.swf = swf;
		mc.symbolName = symbolName;
		// Re-initialises the clip for the new swf and symbol before the stop and the parse below.
		mc.Awake();
		mc.spriteSheet.stop();

		ParseAnimations ();
	}

	void ParseAnimations()
	{
		if(FramesCacheDict.ContainsKey(mc.symbolName))
		{
			FramesCache cache = FramesCacheDict[mc.symbolName];
			mc.spriteSheet.animNameMap = cache.animNameMap;
			mc.spriteSheet.anims = cache.anims;
		}
		else
		{
			MovieClip mcSwf = new MovieClip(mc.swf, mc.symbolName);

			foreach(string stage in Stages)
			{	
				int frameS = mcSwf.getFrameLabel(stage);
				// Only a label that resolves to a frame above zero counts, so a stage with no
				// label in the symbol is skipped.
				if(frameS > 0)
				{
					int frameCount = 1;
					int frameE = mcSwf.getFrameLabel(stage + "_end");
					if(frameE > 0)
						frameCount = frameE - frameS + 1;
					
					int animIdx = mc.spriteSheet.addAnim(stage);
					pumpkin.display.AnimInfo animInfo = mc.spriteSheet.anims[animIdx] as pumpkin.display.AnimInfo;
					
					animInfo.frameIDs = new int[frameCount];
					// Labels count from one and frame IDs from zero: a stage at 5 with its end
					// label at 8 gives 4 frames, IDs 4 to 7.
					for(int i = 0; i<frameCount; i++)
						animInfo.frameIDs[i] = frameS + i - 1;
				}
			}
	
			FramesCacheDict.Add(mc.symbolName, new FramesCache(mc.spriteSheet.animNameMap, mc.spriteSheet.anims));
		}
	}
}
