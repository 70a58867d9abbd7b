using UnityEngine;

/// <summary>
/// A garden bed, unless its prefab names another kind (a factory). A seed is sown into an empty
/// bed (setJob with the seed's state), grows on the state timer, and the ripe crop is harvested,
/// which empties the bed again. A growing bed shows the view whose percent the growth has reached.
/// </summary>
public class EntityGardenBed : EntityBase
{
	private PercentView currentView;

	public override void AfterWake()
	{
		if (WhoAmI == EntityTypes.NONE)
			WhoAmI = EntityTypes.GARDENBED;
	}

	void Update()
	{
		if (lounched && currentSituation != null && currentSituation.animation == AnimationType.PERCENT
		    && currentSituation.views.Length > 0 && viewForPercent() != currentView)
			showView(viewForPercent());
	}

	public override bool setJob(string pName)
	{
		if (!base.setJob(pName))
			return false;

		Training.changeState(EnableAction.ENTITY_PLANT, gameObject);
		return true;
	}

	public override void ChangeViewState(AnimationSituation pSituation)
	{
		base.ChangeViewState(pSituation);

		currentView = null;
		if (currentSituation == null || currentSituation.views.Length == 0)
			return;

		if (currentSituation.animation == AnimationType.PERCENT)
			showView(viewForPercent());
		else
			currentView = currentSituation.views[0];
	}

	/// <summary>
	/// The last view whose percent the growth has reached; views are listed by rising percent.
	/// </summary>
	PercentView viewForPercent()
	{
		PercentView view = currentSituation.views[0];
		foreach (PercentView pView in currentSituation.views)
		{
			if (pView.percent <= percent)
				view = pView;
		}
		return view;
	}

	void showView(PercentView pView)
	{
		currentView = pView;
		if (pView.name != string.Empty && playAnimation(pView))
			Show();
		else
			Hide();
	}
}
