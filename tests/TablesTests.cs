using Xunit;

public class TablesTests
{
	[Fact]
	public void QuestTablePricesItemsFromTheTableAfterItsHeaderRow()
	{
		QuestTable.Load();
		Assert.Equal(3, QuestTable.ItemPrice("corn"));
		Assert.Equal(1, QuestTable.ItemPrice("corn", true));
		Assert.Contains(QuestTable.buildings["train"], q => q.name == "wheat");
	}
}
