using UnityEngine;

/// <summary>
/// Instantiates its prefab under itself the first time it is asked for.
/// </summary>
public class PrefabReference : MonoBehaviour
{
	public GameObject prefab = null;

	GameObject m_instance = null;

	public T GetInstance<T>() where T : Component
	{
		if (!m_instance)
		{
			m_instance = Instantiate(prefab, transform);
			m_instance.SetActive(true);
		}
		return m_instance.GetComponent<T>();
	}
}
