/*
 * Finds an item set by name, giving null when none matches.
 */
using System;

public class ItemManager : Singleton<ItemManager>
{
	public ItemSet[] itemSets = null;

	public ItemSet GetItemSet(string setName)
	{
		return Array.Find(itemSets, s => s.name == setName);
	}
}
