using System;
using UnityEngine;

/// <summary>
/// An online account in the accounts panel: its toggle links or unlinks it, and its error button
/// shows while it has an error.
/// </summary>
public class GUIElement_HubSettingsAccount : MonoBehaviour
{
	public UISprite iconSprite = null;
	public UILabel nameLabel = null;
	public UISprite processingSprite = null;
	public GUIButton toggleButton = null;
	public GUIButton errorButton = null;

	public Action<GUIElement_HubSettingsAccount> ShowLinkErrorClicked;

	OnlineAccount m_account = null;

	public OnlineAccount Account
	{
		get { return m_account; }
		set
		{
			m_account = value;
			iconSprite.spriteName = value.iconName;
			GUIUtils.SetTerm(nameLabel, value.displayName);
			Refresh();
		}
	}

	void Awake()
	{
		toggleButton.Clicked += OnToggleButtonClicked;
		errorButton.Clicked += OnErrorButtonClicked;
	}

	void Update()
	{
		Refresh();
	}

	void Refresh()
	{
		toggleButton.IsSelected = m_account.IsLinked;
		processingSprite.gameObject.SetActive(m_account.IsProcessing);
		errorButton.gameObject.SetActive(m_account.HasError);
	}

	void OnToggleButtonClicked(GUIButton button)
	{
		if (button.IsSelected)
		{
			m_account.ManualLink();
		}
		else
		{
			m_account.ManualUnlink();
		}
	}

	void OnErrorButtonClicked(GUIButton button)
	{
		if (ShowLinkErrorClicked != null)
		{
			ShowLinkErrorClicked(this);
		}
	}
}
