/*
 * Fills the hidden-object panel for a recipe. Button 0 shows the recipe result, each later button
 * i shows ingredient i−1 with its found state and hint price, and spare buttons are hidden. Once a
 * second it shows the running round's time on button 0.
 */
using UnityEngine;

public class HOContainer : MonoBehaviour {


	public HoButtonScript[] hoButtons;

	float refreshTimer = 0f;

    public void Init(HORecipe recipe)
    {
    	float rate;
		switch (HiddenObjectProcessor.hintCount)
		{
			case 0: rate = 0.4f;
				break;
		    case 1: rate = 0.4f;
                break;
            case 2: rate = 0.8f;
				break;
            case 3: rate = 1.6f;
				break;
			default: rate = 2.0f;
				break;
		}
		
    	// Price grows with the square of the level: hintCount 2 gives rate 0.8, so at level 10 the
    	// price is 0.8 × 100 = 80.
    	int price = (int) (rate * Player.instance.level*Player.instance.level);
        int unfoundCount = 0;

        for (int i = 0; i < hoButtons.Length; i++)
        {
            
        	hoButtons[i].gameObject.SetActive(true);
        	
            if (i == 0)
            {
            	
                hoButtons[0].init(recipe.name, false, 0, "1");
                continue;
            }

            if (recipe.ingridients.Length >= i)
            {
                hoButtons[i].init(recipe.ingridients[i - 1].typeName, (recipe.ingridients[i - 1].count != 0), price, string.Empty);
                if (recipe.ingridients[i - 1].count == 0)
                    unfoundCount++;
            }
            else
            {
                hoButtons[i].gameObject.SetActive(false);
            }
        }

        // With no ingredient left to find, the reward is given immediately.
        if (unfoundCount == 0)
        {
            HiddenObjectProcessor.instance.doRewart();
        }

    }
	
	
	void FixedUpdate()
	{
		
		refreshTimer -= Time.fixedDeltaTime;
		
		if(refreshTimer < 0)
		{
			
			refreshTimer = 1f;
			
			
			
			
			if(HiddenObjectProcessor.timeStatus < 0 && hoButtons[0].gameObject.activeSelf == true)
			{
				// While a round runs, timeStatus holds the negated deadline, so the positive
				// deadline is what goes to ConvertTime.
				string text = Clocks.ConvertTime (0-HiddenObjectProcessor.timeStatus);
				hoButtons[0].showTime(text);
				
			}
		}
	}

}
