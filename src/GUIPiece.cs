using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A part of the GUI shared by several screens, shown and hidden on its own.
/// </summary>
public class GUIPiece : MonoBehaviour
{
	static Dictionary<Type, GUIPiece> s_pieces = new Dictionary<Type, GUIPiece>();

	public bool IsShowing { get { return gameObject.activeSelf; } }

	public static T Get<T>() where T : GUIPiece
	{
		GUIPiece piece;
		s_pieces.TryGetValue(typeof(T), out piece);
		return (T)piece;
	}

	protected virtual void Awake()
	{
		s_pieces[GetType()] = this;
	}

	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
