using UnityEngine;

/// <summary>
/// Comments (terms) that the commentator says, one at random each time.
/// </summary>
public class CommentMessageBag : MonoBehaviour
{
	public string[] comments = new string[0];
	public float duration = 3.0f;

	public void Speak()
	{
		if (comments.Length > 0)
		{
			CommentManager.Instance.Show(comments[Random.Range(0, comments.Length)], duration);
		}
	}
}
