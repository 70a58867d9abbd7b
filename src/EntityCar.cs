using System;
using UnityEngine;

/// <summary>
/// The delivery car. setQuest sends it out (DELIVER) along its path; at the far end it hands over
/// the goods or takes the money (and the coin mark there), drives back (RETURN) and waits at home
/// (DONE) until it is tapped: then the quest's reward is paid, except for goods taken to a shop,
/// and the car is IDLE again. serializedCar always holds the car's save.
/// </summary>
public class EntityCar : EntityBase
{
	public static string serializedCar = string.Empty;

	[NonSerialized]
	public carStateEnum carState = carStateEnum.IDLE;
	/// <summary>
	/// The coin mark of the building the car fetches money from; it goes when the money is taken.
	/// </summary>
	[NonSerialized]
	public GameObject coinMark;
	[NonSerialized]
	public QuestType quest;
	[NonSerialized]
	public carDestEnum destination;

	private Pather path;
	private Vector3 home;

	public override void AfterWake()
	{
		WhoAmI = EntityTypes.CAR;
		path = GetComponent<Pather>();
		home = transform.position;
	}

	void Start()
	{
		lounch();
	}

	public static void Unserialize()
	{
		if (!String.IsNullOrEmpty(serializedCar) && GUID.instance.Car != null)
			GUID.instance.Car.LoadParameters(new JSONObject(serializedCar));
	}

	public void setQuest(QuestType pQuest, carDestEnum pDestination)
	{
		quest = pQuest;
		destination = pDestination;
		carState = carStateEnum.DELIVER;
		drive(false, true);
		save();
	}

	/// <summary>
	/// Ends any trip at once: the car is home, its reward paid, and ready for an order.
	/// </summary>
	public void MakeIdle()
	{
		if (path != null)
			path.stopMove(false);
		myTrans.position = home;
		if (carState == carStateEnum.DELIVER)
			takeCoinMark();
		collect();
	}

	void drive(bool back, bool fromStart)
	{
		if (path == null || path.points == null || path.points.Length < 2)
		{
			wayDone();
			return;
		}

		path.first = fromStart;
		path.doMove(back);
	}

	/// <summary>
	/// Sent by the Pather at the end of the way.
	/// </summary>
	void wayDone()
	{
		if (carState == carStateEnum.DELIVER)
		{
			takeCoinMark();
			carState = carStateEnum.RETURN;
			save();
			drive(true, false);
		}
		else if (carState == carStateEnum.RETURN)
		{
			carState = carStateEnum.DONE;
			save();
			ChangeViewState(AnimationSituation.READY);
			Training.changeState(EnableAction.CAR_COME, gameObject);
		}
	}

	void takeCoinMark()
	{
		if (coinMark != null)
			coinMark.SetActive(false);
		coinMark = null;
	}

	void collect()
	{
		if (quest != null && destination != carDestEnum.SHOP_PRODUCT)
		{
			foreach (QuestItem item in quest.rewardItems)
				PlayerItems.AddItem(item.itemName, item.count, gameObject);
		}

		quest = null;
		carState = carStateEnum.IDLE;
		save();
		ChangeViewState(AnimationSituation.DEFAULT);
	}

	public override void OnClick()
	{
		if (carState == carStateEnum.DONE)
			collect();

		Training.changeState(EnableAction.CAR_CLICK, gameObject);
	}

	public override PlaintState ActionState()
	{
		return PlaintState.NONE;
	}

	public override void AttachToParent()
	{
	}

	public override JSONObject Serialize()
	{
		JSONObject data = new JSONObject(JSONObject.Type.OBJECT);
		data.AddField("st", (int)carState);
		data.AddField("d", (int)destination);
		if (quest != null)
			data.AddField("q", quest.serialize(false, true));
		return data;
	}

	/// <summary>
	/// A car saved on its way starts that leg again: out from home, or back from the far end.
	/// </summary>
	public override void LoadParameters(JSONObject data)
	{
		carState = data.HasField("st") ? (carStateEnum)(int)data.GetField("st").n : carStateEnum.IDLE;
		destination = data.HasField("d") ? (carDestEnum)(int)data.GetField("d").n : carDestEnum.SIMPLE;
		quest = data.HasField("q") ? new QuestType(data.GetField("q"), true) : null;
		coinMark = null;

		if (carState == carStateEnum.DELIVER)
			drive(false, true);
		else if (carState == carStateEnum.RETURN)
			drive(true, true);
		else if (carState == carStateEnum.DONE)
			ChangeViewState(AnimationSituation.READY);
	}

	void save()
	{
		serializedCar = Serialize().print();
	}
}
