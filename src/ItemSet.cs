using System;

/// <summary>
/// A named group of items. The equipped item is saved; by default it is the first unlocked one.
/// </summary>
[Serializable]
public class ItemSet
{
	public string name;
	public Item[] items;

	public Item EquippedItem
	{
		get
		{
			string equippedName;
			SaveGameManager.Current.equippedItems.TryGetValue(name, out equippedName);
			Item equipped = Array.Find(items, i => i.name == equippedName);
			return equipped ? equipped : Array.Find(items, i => i.Unlocked);
		}
	}
}
