/*
 * Moves the train sprite through a cycle of away, arriving, stopped and departing. SetTrainState
 * sets the position, visibility and wheel animation for each state. Update drives arriving and
 * departing trains through MoveTrain and switches to STOP at the platform x, or to AWAY past the
 * exit x. Stopping notifies EntityTrain and the training flow.
 */
using UnityEngine;

public class TrainController : MonoBehaviour {
	
	public enum TrainState {
		AWAY,
		ARRIVING,
		STOP,
		DEPARTURE
	}
	
	private const float TRAIN_MAX_SPEED = -1f;
	
	private const float TRAIN_STAY_POS_X = -6.58f;
	private const float TRAIN_IN_POS_X = 7.68f;
	private const float TRAIN_OUT_POS_X = -23f;
	
	private const float TRAIN_ACC_DISTANCE = 3f;
	private const float TRAIN_MIN_ACC = .2f;
	
	
	public GameObject trainSprite; 
	
	static TrainController instance;
	public static TrainController Instance {
		get {
			return instance;
		}
	}
		
	TrainState trainState;
	
	private StatePlayer animationPlayer;
	private SpriteSheetMovieClipBehaviour sprite;
	
	public PercentView trainAnimation;
	public Transform spawnPoint;
	
	float trainSpeed = TRAIN_MAX_SPEED;
	float speedMultiplier = 1f;
	
	void Awake() {
		// Only the first TrainController to wake becomes the shared instance.
		if(instance == null){
			Debug.Log("Set instance");
			instance = this;
		}
		
		// Takes the first sprite-sheet clip among the children, inactive ones included; at least
		// one must exist.
		sprite = gameObject.GetComponentsInChildren<SpriteSheetMovieClipBehaviour>(true)[0];
	}
	
	public TrainState GetTrainState() {
		return trainState;
	}
	
	
	public void SetTrainState(TrainState state) {
		switch(state) {
		case TrainState.AWAY:
			PlaySpriteAnimation(false);
			trainState = TrainState.AWAY;
			trainSprite.SetActive(false);
			break;
		case TrainState.ARRIVING:
			PlaySpriteAnimation(true);
			trainState = TrainState.ARRIVING;
			trainSprite.SetActive(true);
			
			if(Training.Active) 
			{
				// During training the train starts at x 0, only 6.58 units from the stop instead
				// of 14.26, so it arrives sooner.
				transform.localPosition = new Vector3(0f, transform.localPosition.y, transform.localPosition.z);
			} else 
			{
				transform.localPosition = new Vector3(TRAIN_IN_POS_X, transform.localPosition.y, transform.localPosition.z);
			}
			
			break;
		case TrainState.STOP:
			PlaySpriteAnimation(false);
			trainSprite.SetActive(true);
			trainState = TrainState.STOP;
			// Snaps to the exact stop x, since the last frame of movement can overshoot it.
			transform.localPosition = new Vector3(TRAIN_STAY_POS_X, transform.localPosition.y, transform.localPosition.z);
			EntityTrain.instance.OnTrainStop();
			Training.changeState(EnableAction.TO_TRAIN_STOP);
			break;
		case TrainState.DEPARTURE:
			PlaySpriteAnimation(true);
			trainSprite.SetActive(true);
			trainState = TrainState.DEPARTURE;
			break;
		}
	}
	
	void PlaySpriteAnimation(bool play) {
		if (sprite == null) return;
		if(play)
		{
			// Playing shows frame 2 and animates; stopped holds frame 1.
			sprite.gotoAndStopFrame = 2;
			sprite.playing = true;
		} else 
		{
			sprite.gotoAndStopFrame = 1;
			sprite.playing = false;
		}

		sprite.Awake();
	}
	
	void MoveTrain() {
		float delta = transform.localPosition.x - TRAIN_STAY_POS_X;
		// Within TRAIN_ACC_DISTANCE of the stop on either side, speed scales with the distance,
		// clamped to the range 0.2 to 1. At x -5.08, delta 1.5 gives 0.5. At the stop itself the
		// 0.2 floor lets a departing train start moving.
		if((delta >= -TRAIN_ACC_DISTANCE && transform.localPosition.x <= TRAIN_STAY_POS_X) || (delta <= TRAIN_ACC_DISTANCE && transform.localPosition.x >= TRAIN_STAY_POS_X)) {
			EntityTrain.instance.showArrivalNotification = true;
			if(delta < 0f) delta = -delta;
			speedMultiplier = delta / TRAIN_ACC_DISTANCE;
			if(speedMultiplier < TRAIN_MIN_ACC) speedMultiplier = TRAIN_MIN_ACC;
			if(speedMultiplier > 1f) speedMultiplier = 1f;
		} else {
			speedMultiplier = 1f;
		}
		
		// trainSpeed is negative, so the train moves along its negative x axis, toward the lower
		// thresholds that Update checks.
		transform.Translate(speedMultiplier * trainSpeed * Time.deltaTime, 0f, 0f);
	}
	
	void Update() {
		if(trainState == TrainState.ARRIVING) {
			MoveTrain();
			if(transform.localPosition.x <= TRAIN_STAY_POS_X) {
				SetTrainState(TrainState.STOP);
				if(SoundControl.instance.enableSounds) {
					audio.Play();
				}
			}
		} else if(trainState == TrainState.DEPARTURE) {
			MoveTrain();
			if(transform.localPosition.x <= TRAIN_OUT_POS_X) {
				SetTrainState(TrainState.AWAY);
			}
		}
	}
}
