using UnityEngine;

/// <summary>
/// A manager that exists once in the scene; X.Instance and Singleton&lt;X&gt;.Instance are the same
/// object.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : Singleton<T>
{
	static T s_instance;

	public static T Instance
	{
		get { return s_instance; }
	}

	protected virtual void Awake()
	{
		s_instance = (T)this;
	}
}
