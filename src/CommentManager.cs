using UnityEngine;

/// <summary>
/// The commentator: shows one comment at a time for a while.
/// </summary>
public class CommentManager : Singleton<CommentManager>
{
	public UILabel label = null;

	float m_hideTime = 0.0f;

	public bool IsShowingCommentator { get { return Time.realtimeSinceStartup < m_hideTime; } }

	public void Show(string comment, float duration)
	{
		GUIUtils.SetTerm(label, comment);
		m_hideTime = Time.realtimeSinceStartup + duration;
		label.gameObject.SetActive(true);
	}

	void Update()
	{
		label.gameObject.SetActive(IsShowingCommentator);
	}
}
