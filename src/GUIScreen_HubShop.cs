using System;

public class GUIScreen_HubShop : GUIScreen
{
	[Serializable]
	public class Tab
	{
		public string[] itemSetNames = new string[0];
	}

	public Tab[] tabs = null;

	public Item SelectedItem { get; private set; }

	public void SelectItem(Item item)
	{
		SelectedItem = item;
	}
}
