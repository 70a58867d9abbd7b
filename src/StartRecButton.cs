/*
 * On release, if TOWNSHOP_SELL is enabled, either starts the town shop's quest or closes the shop
 * and points the player elsewhere.
 */
using UnityEngine;

public class StartRecButton : MonoBehaviour
{
	void OnPress(bool isPressed)
	{
		if (!isPressed)
        {
			if (Training.isEnabled( EnableAction.TOWNSHOP_SELL)) 
			{
				if ( TownShop.instance.isReady() )
				{
					// During training a busy car is made idle first, so the check below can take
					// the quest path.
					if ( Training.Active && GUID.instance.Car.carState != carStateEnum.IDLE ) GUID.instance.Car.MakeIdle();
					// A car that is still busy blocks the quest, so the shop closes and the camera
					// moves to the car.
					if ( GUID.instance.Car.carState != carStateEnum.IDLE )
					{
						TownShop.instance.visible = false;
						IsoCameraMove.SetTarget( GUID.instance.Car.gameObject, false, false );
					}
					else
					{
						QuestType quest = TownShop.instance.getQuest();
						// Every required item is checked before doIt; the first shortfall is
						// reported and the shop closes without calling doIt.
						foreach ( QuestItem qi in quest.requiredItems )
						{
							if ( PlayerItems.itemCount( qi.itemName ) < qi.count )
							{
								GUID.instance.notEnought( quest, true, false );
								TownShop.instance.visible = false;
								return;
							}
						}
						TownShop.instance.doIt( quest );
						TownShop.instance.visible = false;				
					}
				}
				else
				{
					GUID.instance.callFriends( true );
				}
			}
		}
	}
}
