/// <summary>
/// A hidden-object round: the ingredients to find on the farm (count 1 once found) and the item,
/// named like the recipe, that finding them all pays.
/// </summary>
[System.Serializable]
public class HORecipe
{
	public string name;
	public ItemPrice[] ingridients;
}
