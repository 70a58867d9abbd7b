/*
 * One dialog is reused for buying a closed terrain and for several refusal or info messages. init
 * sets buy mode, where the button buys myTerrain. The other setters fill the title and text, hide
 * the price and icon, and switch to info mode. DoIt acts on the mode: it buys, or opens the stored
 * link and quits the application. Hiding restores Control and, after NETerrs, points the camera at
 * Terrains.actualTab.
 */
using System;
using UnityEngine;

public class TerrainBuyWindow : MonoBehaviour
{
	closedTerrain myTerrain;
	public UILabel text;
	public UILabel label;
	public UILabel buttonLabel;
	public UILabel price;
	public GameObject icon;

	/// <summary>
	/// ActInfo selects buy mode in DoIt. Relock makes OnHide move the camera back to the current
	/// terrain tab.
	/// </summary>
	bool ActInfo = true;
	bool Relock = false;

	String link = String.Empty;
	
	public void init(closedTerrain pTerr)
	{
		myTerrain = pTerr;
		price.gameObject.SetActive(true);
		icon.SetActive(true);
		// Only the first coin entry is shown, and with none the price label keeps its previous
		// text. link is not cleared here, but DoIt ignores it while ActInfo is true.
		foreach (ItemPrice item in myTerrain.price)
		{
			if (item.typeName == "coin")
			{
				price.text = item.count.ToString();
				break;
			}
		}
		text.text = Language.GetValue("EXPAND_TERRITORY_TEXT_" + myTerrain.terrainNumber, string.Empty, string.Empty);
		label.text = Language.GetValue("EXPAND_TERRITORY", string.Empty, string.Empty);
		buttonLabel.text = Language.GetValue("EXPAND_TERRITORY_ACT", string.Empty, string.Empty);
		ActInfo = true;
		Relock = false;
	}
	
	public void NELevel(int level)
	{
		label.text = Language.GetValue("EXPAND_TERRITORY", string.Empty, string.Empty);
		text.text = Language.GetValue("EXPAND_TERRITORY_FAIL", level.ToString(), string.Empty);
		buttonLabel.text = Language.GetValue("CLOSE", string.Empty, string.Empty);
		price.gameObject.SetActive(false);
		icon.SetActive(false);
		ActInfo = false;
		Relock = false;
		link = String.Empty;
	}

	public void NETerrs()
	{
		label.text = Language.GetValue("EXPAND_TERRITORY", string.Empty, string.Empty);
		text.text = Language.GetValue("EXPAND_TERRITORY_ELDERS", string.Empty, string.Empty);
		buttonLabel.text = Language.GetValue("CLOSE", string.Empty, string.Empty);
		price.gameObject.SetActive(false);
		icon.SetActive(false);
		ActInfo = false;
		// Only this message sets Relock, so closing it returns the camera to Terrains.actualTab.
		Relock = true;
		link = String.Empty;
	}

	public void QuartLev(int pLevel)
	{
		label.text = Language.GetValue("EXPAND_CITY", string.Empty, string.Empty);
		text.text = Language.GetValue("EXPAND_CITY_FAIL", pLevel.ToString(), string.Empty);
		buttonLabel.text = Language.GetValue("CLOSE", string.Empty, string.Empty);
		price.gameObject.SetActive(false);
		icon.SetActive(false);
		ActInfo = false;
		Relock = false;
		link = String.Empty;
	}

	public void BuildLev(int pLevel, string keyName)
	{
		label.text = Language.GetValue(keyName, string.Empty, string.Empty);
		text.text = Language.GetValue("BULDING_LVL_FAIL", pLevel.ToString(), string.Empty);
		buttonLabel.text = Language.GetValue("CLOSE", string.Empty, string.Empty);
		price.gameObject.SetActive(false);
		icon.SetActive(false);
		ActInfo = false;
		Relock = false;
		link = String.Empty;
	}

	public void MSG(string pTitle, string pText, string goButtonText = "", string pLink = "")
	{
		label.text = pTitle;
		text.text = pText;
		price.gameObject.SetActive(false);
		icon.SetActive(false);
		ActInfo = false;
		Relock = false;
		link = pLink;
		// The custom button text is used only when both a link and a text are given; otherwise the
		// button reads CLOSE.
		if (pLink != String.Empty && goButtonText != String.Empty) {
			buttonLabel.text = goButtonText;
		} else {
			buttonLabel.text = Language.GetValue("CLOSE", string.Empty, string.Empty);
		}

	}

	
	public bool visible
	{
		get
		{
			return gameObject.activeSelf;
		}
		set
		{
			ShowHideTweener sh = GetComponent<ShowHideTweener>();
			if (value) 
			{
				Control.Disable();
				gameObject.SetActive(true);
				if (sh)
				{
					sh.Show();
				}
			}
			else 
			{
				if (sh)
				{
					sh.Hide();
				}
				else
				{
					OnHide();
				}
			}
		}
	}
	
	public void DoIt()
	{
		// In info mode with no link, DoIt does nothing here.
		if (ActInfo) 
		{
			myTerrain.buy();
		} else if (link != String.Empty) {
			Application.OpenURL(link);
			Application.Quit();
		}
	}
	
	void OnHide()
	{
		gameObject.SetActive(false);
		Control.Enable();
		if (Relock && Terrains.actualTab != null) {
			IsoCameraMove.SetTarget(Terrains.actualTab, false, false);
		}
	}
	
}
