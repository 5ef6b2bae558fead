/*
 * A hub screen whose tabs each list item set names; it remembers the selected item.
 */
using System;

public class GUIScreen_HubShop : GUIScreen
{
	[Serializable]
	public class Tab
	{
		public string[] itemSetNames = new string[0];
	}

	public Tab[] tabs = null;

	Item m_selectedItem = null;

	public Item SelectedItem { get { return m_selectedItem; } }

	public void SelectItem(Item item)
	{
		m_selectedItem = item;
	}
}
