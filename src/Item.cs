using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Something the player can unlock: a mission, a costume, a booster... Its stars come from its
/// challenges. Whether it is unlocked is saved in the save game, under the item's name.
/// </summary>
public class Item : MonoBehaviour
{
	public string iconName = string.Empty;
	public string displayName = string.Empty;
	public bool available = true;
	public bool discounted = false;
	public bool isNew = false;
	public List<Challenge> challenges = new List<Challenge>();

	public bool IsAvailable { get { return available; } }
	public bool IsDiscounted { get { return discounted; } }
	public bool IsNew { get { return isNew && !Unlocked; } }
	public bool Unlocked { get { return SaveGameManager.Current.unlockedItems.Contains(name); } }

	public int MaxStars
	{
		get
		{
			int stars = 0;
			challenges.ForEach(c => stars += c.stars);
			return stars;
		}
	}

	public int CurrentStars
	{
		get
		{
			int stars = 0;
			challenges.ForEach(c => stars += c.IsComplete ? c.stars : 0);
			return stars;
		}
	}
}
