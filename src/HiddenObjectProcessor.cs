/*
 * Runs timed hidden-object rounds. A recipe is chosen, one hidden object is placed for each
 * unfound ingredient, and clicks mark ingredients as found. Finding all of them grants the recipe
 * item and starts a 12-hour cooldown. timeStatus carries the state: negative means a round ending
 * at −timeStatus, positive means a cooldown ending at timeStatus, and zero means idle. FixedUpdate
 * regenerates when either deadline passes, each change is saved to the static SerializedData JSON,
 * and hit checks hidden objects before flowers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HiddenObjectProcessor : MonoBehaviour {

    public HORecipe[] recipes;

    /// <summary>
    /// Index into recipes; −1 means no recipe is active.
    /// </summary>
    private int currentRecipe = -1;

    public static String SerializedData;

    public static HiddenObjectProcessor instance; 
    public hiddenGameObject HOPrefab;

    public static long timeStatus = 0;

    public HOContainer container;

    /// <summary>
    /// Drives hint pricing in HOContainer and is saved with the round; doRewart resets it to zero.
    /// </summary>
    public static int hintCount;

    /// <summary>
    /// The panel shows only while this is set and a round is running.
    /// </summary>
    private bool interfaceEnabled = false;

    /// <summary>
    /// Set by Regenerate so that the next objects go to fixed spots; createHObjects clears it after
    /// one use.
    /// </summary>
    private bool defaultGen = false;

    public static List<hiddenGameObject> HObjects = new List<hiddenGameObject>();

    private static int timeDelay = 60 * 12 * 60; //12 hours

    void Awake(){
        instance = this;
    }

    public void Hide()
    {
        interfaceEnabled = false;
        doShowInterface();
    }

    public void Show()
    {
        interfaceEnabled = true;
        doShowInterface();
    }

    private void doShowInterface()
    {     
         if(interfaceEnabled && timeStatus <0)
        {
			if(container.gameObject.activeSelf != true)
			{
				container.gameObject.SetActive(true);
			}
        }
        else
        {

			   if(container.gameObject.activeSelf != false)
				{
					container.gameObject.SetActive(false);
				}

           
        }
    }

    /// <summary>
    /// Clears flowers and hidden objects; destroyHObjects also zeroes timeStatus, which stops
    /// FixedUpdate's checks. On the player's own farm, when training allows, the round saved in
    /// SerializedData comes back with doLoad (a running one recreates its unfound objects, a
    /// cooldown keeps its time); without doLoad or a saved round a new round of a random recipe
    /// starts. Flowers are respawned from their saved timers.
    /// </summary>
    public void Regenerate(bool doLoad = false, bool pDef = false)
    {
        defaultGen = pDef;

        FlowersProcessor.killAll();
        
        destroyHObjects();
        if (Profile.MyFarm && Training.isEnabled(EnableAction.HIDDEN_GEN, string.Empty))
        {
            if (!(doLoad && load()))
            {
                currentRecipe = UnityEngine.Random.Range(0, recipes.Length);
                // All ingredients start unfound, so createHObjects places one object for each.
                foreach (ItemPrice ingredient in recipes[currentRecipe].ingridients)
                    ingredient.count = 0;
                // A negative deadline marks a running round: at Clocks.time 1000 it is −44200, and
                // the round ends once the time passes 44200.
                timeStatus = 0 - (Clocks.time + timeDelay);
            }
            if (timeStatus < 0)
                createHObjects();
            serialize(true);

            FlowersProcessor.instance.generate();
        }
    }


    private static List<string> myPlaces;
    /// <summary>
    /// Candidate spots are computed on first use and cached statically from then on.
    /// </summary>
    public static List<string> places
    {
        get
        {
            if (myPlaces == null)
            {
                myPlaces = Chestprocessor.feelPlaces(new Vector4(-0.25f, -2.25f, 13.5f, 14f));
            }

            return myPlaces;
        }
    }

	/// <summary>
	/// Fixed spots go to unfound ingredients in order, with the fifth and later sharing the last
	/// spot; otherwise each gets a free place from places.
	/// </summary>
	private void createHObjects()
	{

		HORecipe recipe = recipes[currentRecipe];
		
		Vector3 place;
		int i = 0;
		foreach (ItemPrice ingredient in recipe.ingridients) {
		
		if(ingredient.count == 0)
            {
                if (defaultGen)
                {
                    switch (i++)
                    {
                        case 0:
                            place = new Vector3(8.5f, 0f, 0.25f);
                            break;
                        case 1:
                            place = new Vector3(1.75f, 0f, -1f);
                            break;
                        case 2:
                            place = new Vector3(11f, 0f, -1f);
                            break;
                        case 3:
                            place = new Vector3(0.75f, 0f, 12.25f);
                            break;
                        default:
                            place = new Vector3(4.75f, 0f, 12.25f);
                            break;
                    }
                }
                else
                {
                    place = Chestprocessor.findFreePlace(places);    
                }				
				
				
				GameObject go = (GameObject)GameObject.Instantiate(HOPrefab.gameObject);
				go.transform.parent = gameObject.transform;
				go.name = go.name.Replace("(Clone)", string.Empty);
				go.transform.position = place;
				
				hiddenGameObject ho = go.GetComponent<hiddenGameObject>();
				ho.spriteName = ingredient.typeName;
				
				HObjects.Add(ho);
			}
		}

        defaultGen = false;

		// Activated for Init, which grants the reward at once if nothing is unfound;
		// doShowInterface then hides the panel unless the interface is enabled.
		container.gameObject.SetActive(true);
	
		container.Init(recipe);

        doShowInterface();

	}

	private void destroyHObjects()
	{
		container.gameObject.SetActive(false);
		timeStatus = 0;
        foreach (hiddenGameObject ho in HObjects)
		{
			// DestroyImmediate removes them within this call, before Regenerate creates the new
			// ones.
			DestroyImmediate(ho.gameObject);
		}
		
		HObjects.Clear ();
	}
	
	/// <summary>
	/// Either deadline leads to a fresh round: a finished cooldown, or a round whose time ran out.
	/// </summary>
	void FixedUpdate()
	{
        if (timeStatus != 0)
        {

            if (timeStatus > 0)
            {
                if (Clocks.time > timeStatus)
                {

                    Regenerate(false, false);

                    
                }
            }
            else if (timeStatus < 0)
            {
                if (Clocks.time > 0 - timeStatus)
                {
                    currentRecipe = -1;
                    Regenerate(false, false);

                   
                }
            }
        }
	}

	/// <summary>
	/// Reads what serialize wrote; false when no round was saved.
	/// </summary>
	private bool load()
	{
		JSONObject data = new JSONObject(SerializedData ?? String.Empty);
		// Nothing counts as saved when the key is missing or only an idle state (recipe −1 with
		// time "0") was stored.
		if (!data.HasField("no") || (data.GetField("no").n < 0 && data.GetField("time").str == "0"))
			return false;

		currentRecipe = (int)data.GetField("no").n;
		timeStatus = long.Parse(data.GetField("time").str);
		hintCount = data.HasField("hint") ? (int)data.GetField("hint").n : 0;
		if (currentRecipe >= 0)
			foreach (ItemPrice ingredient in recipes[currentRecipe].ingridients)
				ingredient.count = data.HasField(ingredient.typeName) ? 1 : 0;
		return true;
	}

	/// <summary>
	/// Writes each found ingredient name with value 1, the recipe index under "no", timeStatus as a
	/// string under "time", and "hint" only when positive. The cached string is returned unchanged
	/// unless pNow is set or it is empty.
	/// </summary>
	public static string serialize(bool pNow)
	{
        if (pNow || SerializedData == String.Empty)
        {



            var TextObj = new JSONObject(JSONObject.Type.OBJECT);


            if (instance.currentRecipe >= 0)
            {
                HORecipe recipe = instance.recipes[instance.currentRecipe];

                foreach (ItemPrice ingredient in recipe.ingridients)
                {
                    if (ingredient.count != 0)
                    {

                        TextObj.AddField(ingredient.typeName, 1);

                    }
                }

            }

            TextObj.AddField("no", instance.currentRecipe);

            TextObj.AddField("time", timeStatus.ToString());

            if (HiddenObjectProcessor.hintCount > 0)
            {

                TextObj.AddField("hint", HiddenObjectProcessor.hintCount);

            }

            SerializedData = TextObj.print();
        }
        return SerializedData;
	}
	
	/// <summary>
	/// Saves before re-initialising the container, because Init grants the reward and saves again
	/// when this was the last ingredient. The caller destroys the object.
	/// </summary>
	public void hitTo(hiddenGameObject ho)
	{
        
		HORecipe recipe = recipes[currentRecipe];	
		
		
		for (int i = 0; i < recipe.ingridients.Length; i++) {
			if(recipe.ingridients[i].typeName == ho.spriteName)
			{
				recipe.ingridients[i].count = 1;
			
			}
			
		}

        serialize(true);
		container.Init(recipe);
		
		
		HObjects.Remove(ho);

        
	}

    public static hiddenGameObject getHidden(string pName)
    {
        foreach (hiddenGameObject ho in HObjects)
        {
            if (ho.spriteName == pName)
            {
                return ho;
            }
        }

        return null;
    }

    public static hiddenGameObject getFirstHidden()
    {
        if (HObjects.Count > 0)
        {
            return HObjects[0];
        }
        else
            return null;
    }

    public static HoButtonScript getUnfoundButton()
    {
        HORecipe recipe = instance.recipes[instance.currentRecipe];

        for (int i = 0; i < recipe.ingridients.Length; i++)
        {
            if (recipe.ingridients[i].count == 0)
            {
                // Offset by one because button 0 shows the recipe result.
                return instance.container.hoButtons[i + 1];
            }
        }

        return null;
    }


	/// <summary>
	/// The item comes from the first remaining hidden object when there is one. The positive
	/// cooldown deadline makes doShowInterface hide the panel, and the cleared counts and hints are
	/// then saved.
	/// </summary>
	public void doRewart()
	{
		HORecipe recipe = recipes[currentRecipe];

        GameObject trg = null;
        if(HObjects.Count > 0)
        trg = HObjects[0].gameObject;

        PlayerItems.AddItem(recipe.name, 1,  trg, false, true);

		timeStatus = Clocks.time + timeDelay;
		
		doShowInterface();
        for (int i = 0; i < recipe.ingridients.Length; i++) {
		
	
            recipe.ingridients[i].count = 0;
				
			
		}


        hintCount = 0;

		serialize(true);
        
	}
	
	
	/// <summary>
	/// Needs training to allow hits and a mouse ray that hits the ground mask within 100 units. A
	/// hidden object within about 0.59 units of the hit point takes priority; otherwise the point
	/// is passed to the flowers.
	/// </summary>
	public static bool hit()
	{
        

            if (Training.isEnabled(EnableAction.HIDDEN_HIT, string.Empty))
            {

                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit, 100, (int)Control.instance.groundMask))
                {
                    Vector3 place = hit.point;

                    if (HObjects != null && HObjects.Count > 0)
                    {
                        foreach (hiddenGameObject ho in HObjects)
                        {
                            if ((ho.gameObject.transform.position - place).sqrMagnitude < 0.35)
                            {
                                instance.hitTo(ho);
                                ho.kill();
                                return true;
                            }
                        }
                    }

                    return FlowersProcessor.hit(place);
                }
            }

            return false;
	}
}
