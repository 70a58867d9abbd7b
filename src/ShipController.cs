using UnityEngine;

// Class for define behaviour and state of ship
public class ShipController : MonoBehaviour
{
	/// <summary>
	/// Cycle: AWAY → ARRIVING → STOP → DEPARTURE → AWAY.
	/// </summary>
	public enum ShipState
    {
        AWAY = 0,
        ARRIVING,
        STOP,
        DEPARTURE
    }

    /// <summary>
    /// Negative speed means both arrival and departure move toward -x: from 6.4, stop at -4.58,
    /// leave past -42.
    /// </summary>
    private const float SHIP_MAX_SPEED = -1.0f;                      // Constant - Ship speed for move to dest
    private const float SHIP_STAY_POS_X = -4.58f;					// Constant - Point to stop ship
    private const float SHIP_IN_POS_X = 6.4f;						// Constant - Point to start see ship
    private const float SHIP_OUT_POS_X = -42f;					// Constant - Point to exit ship
    private const float SHIP_ACC_DISTANCE = 3.0f;
    private const float SHIP_MIN_ACC = 0.2f;

	public GameObject shipSprite;
	
	private static ShipController instance;							// Static ShipController object
	
	private ShipState shipState;                                    // Ship state FSD
	
	private StatePlayer animationPlayer;
	private SpriteSheetMovieClipBehaviour sprite;
	
	public PercentView swimAnimation;
	
	private float shipSpeed = SHIP_MAX_SPEED;
	private float speedMultiplier = 1f;
	
	public static ShipController Instance
	{
		get
		{
			return instance;
		}
	}
	
	void Awake()
    {
		// Only the first ShipController becomes the static instance.
		if (instance == null)
		{
        	instance = this;
		}
		
		// Inactive children are included. At least one SpriteSheetMovieClipBehaviour must exist,
		// or indexing [0] throws.
		sprite = gameObject.GetComponentsInChildren<SpriteSheetMovieClipBehaviour>(true)[0];
	}
	
	// Get the state of the ship
    public ShipState GetShipState()
    {
        return shipState;
    }
 
    // Set the state of the ship
    public void SetShipState(ShipState state)
    {
        switch (state)
        {
            case ShipState.AWAY:
			PlaySpriteAnimation(false);
                shipState = ShipState.AWAY;
                shipSprite.SetActive(false);
                break;
            case ShipState.ARRIVING:
			PlaySpriteAnimation(true);
                shipState = ShipState.ARRIVING;
                shipSprite.SetActive(true);
                transform.localPosition = new Vector3(SHIP_IN_POS_X, transform.localPosition.y, transform.localPosition.z);
                break;
            case ShipState.STOP:
			PlaySpriteAnimation(false);
                shipSprite.SetActive(true);
                shipState = ShipState.STOP;
                transform.localPosition = new Vector3(SHIP_STAY_POS_X, transform.localPosition.y, transform.localPosition.z);
                // Call event of stoped ship in wharf
                EntityWharf.instance.OnShipStop();
                break;
            case ShipState.DEPARTURE:
			PlaySpriteAnimation(true);
                shipSprite.SetActive(true);
                shipState = ShipState.DEPARTURE;
                break;
        }
    }
	
	void PlaySpriteAnimation(bool play)
	{
		if (sprite == null)
		{
			return;
		}
		
		if (play)
		{
			// Playing starts from frame 2, and stopping shows frame 0.
			sprite.gotoAndStopFrame = 2;
			sprite.playing = true;
		}
		else
		{
			sprite.gotoAndStopFrame = 0;
			sprite.playing = false;
		}
		
		// Awake is called again so the new frame and playing flag take effect.
		sprite.Awake();
	}
	
	void MoveShip()
	{
		// Within 3 units of the stop point on either side, speed scales with distance. At 1.5
		// units speed is 0.5 of max; at 0.3 units, 0.1 is raised to the 0.2 floor.
		float distToStop = transform.localPosition.x - SHIP_STAY_POS_X;
		if ((distToStop >= -SHIP_ACC_DISTANCE && transform.localPosition.x <= SHIP_STAY_POS_X) ||
			(distToStop <= SHIP_ACC_DISTANCE && transform.localPosition.x >= SHIP_STAY_POS_X))
		{
			// Set every frame the ship is within easing range, whether arriving or leaving.
			EntityWharf.instance.showArrivalNotification = true;
			if (distToStop < 0)
			{
				distToStop = -distToStop;
			}
			speedMultiplier = distToStop / SHIP_ACC_DISTANCE;
			if (speedMultiplier < SHIP_MIN_ACC)
			{
				speedMultiplier = SHIP_MIN_ACC;
			}
			// Distances past SHIP_ACC_DISTANCE inside the range still cap at full speed.
			if (speedMultiplier > 1)
			{
				speedMultiplier = 1f;
			}
		}
		else
		{
			speedMultiplier = 1f;
		}
		
		// Translate works in local space along x. Because of the 0.2 floor, the ship keeps moving
		// and crosses the stop point.
		transform.Translate(speedMultiplier * shipSpeed * Time.deltaTime, 0, 0);
	}

    void Update()
    {
        if (shipState == ShipState.ARRIVING)
        {
            // Moving the ship to the stop place
            MoveShip();

            // The ship overshoots slightly, and STOP snaps it back to the stop x.
            if (transform.localPosition.x <= SHIP_STAY_POS_X) // If ship came to dest point for stop ship
            {
                SetShipState(ShipState.STOP);
                if (SoundControl.instance.enableSounds) audio.Play();
            }
        }
        else if (shipState == ShipState.DEPARTURE)
        {
            // Moving the ship away from wharf
            MoveShip();

            // Both phases move left, so departure ends once x drops to -42.
            if (transform.localPosition.x <= SHIP_OUT_POS_X) // If ship on point for exit - set state is AWAY
            {
                SetShipState(ShipState.AWAY);
            }
        }
    }
}
