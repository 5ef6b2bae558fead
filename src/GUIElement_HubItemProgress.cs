/*
 * Shows an item's icon and its earned over total stars; setting Item refreshes both.
 */
using UnityEngine;

public class GUIElement_HubItemProgress : MonoBehaviour
{
	public GUIButton button = null;
	public UISprite iconSprite = null;
	public GUIElement_CommonStar star = null;

	Item m_item = null;

	public Item Item
	{
		get { return m_item; }
		set
		{
			m_item = value;
			iconSprite.spriteName = value.iconName;
			star.Setup(value.CurrentStars, value.MaxStars);
		}
	}
}
