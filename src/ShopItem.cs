using UnityEngine;

/// <summary>
/// One good of the shop. countLabel is shown only while the good can be bought; pressing such a
/// good puts a new one on the map to be placed, and placing it costs priceVal coins.
/// </summary>
public class ShopItem : MonoBehaviour
{
	public UISprite icon;
	public UILabel nameLabel;
	public UILabel priceLabel;
	public UILabel countLabel;
	public UILabel lockLabel;

	public ShopType type;
	public int priceVal;

	public void init(ShopType pType)
	{
		type = pType;
		name = type.name;
		icon.spriteName = type.name;
		icon.MakePixelPerfect();
		nameLabel.text = Language.GetValue(type.name);
		priceLabel.text = type.price;
		int.TryParse(type.price, out priceVal);

		bool open = type.disabled == null || type.disabled.type == disableTypes.none;
		countLabel.gameObject.SetActive(open);
		lockLabel.gameObject.SetActive(!open);
		if (open)
		{
			// An ExMaxCount of 0 puts no limit on the count, as in ShopTable.nowAvail.
			countLabel.text = type.ExMaxCount() == 0 ? string.Empty : (type.maxCount - type.ExMaxCount()).ToString();
		}
		else
		{
			lockLabel.text = Language.GetValue(type.disabled.type.ToString());
		}
	}

	void OnPress(bool isPressed)
	{
		if (!isPressed) return;
		Control.GUIClick = true;
		if (!countLabel.gameObject.activeSelf || !Training.isEnabled(EnableAction.SHOP_BUY, type.name)) return;

		GameObject go = (GameObject)Instantiate(Entities.GetEntityPrefab(type.name));
		go.name = type.name;
		go.transform.parent = PlayerEntities.instance.gameObject.transform;
		if (!go.activeSelf)
		{
			go.SetActive(true);
		}
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, 100, Control.instance.groundMask))
		{
			go.transform.position = hit.point;
		}
		go.GetComponent<EntityBase>().shopItem = this;
		Control.instance.ChangeCurrentTarget(go);
		if (ControlMoveTarget.Enable(true))
		{
			Control.enableTargetChange = false;
		}
		GUID.instance.CloseShop();
	}
}
