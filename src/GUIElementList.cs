/*
 * Keeps an ordered list of elements cloned from one prefab under this object. Callers find, remove
 * and sort elements by a component type they name. The list order sets the sibling order and,
 * through UpdateElementPositions, each element's place.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list of GUI elements instantiated from one prefab under this object and stacked by
/// elementOffset; sorting them sorts the children too.
/// </summary>
public class GUIElementList : MonoBehaviour
{
	public GameObject elementPrefab = null;
	public Vector3 elementOffset = new Vector3(0.0f, -60.0f);
	public int maxElementCount = 100;

	List<GameObject> m_elements = new List<GameObject>();

	public int ElementCount { get { return m_elements.Count; } }
	/// <summary>
	/// The list's total extent: with the default offset (0, -60) and 3 elements it is (0, -180).
	/// </summary>
	public Vector3 AccumulatedSizeOffset { get { return elementOffset * m_elements.Count; } }

	public T AddElement<T>() where T : Component
	{
		GameObject element = Instantiate(elementPrefab, transform);
		// Activated so the clone shows even when the prefab itself is inactive.
		element.SetActive(true);
		m_elements.Add(element);
		// Null when the prefab has no T, though the element is still added to the list.
		return element.GetComponent<T>();
	}

	public T GetElementAt<T>(int index) where T : Component
	{
		return m_elements[index].GetComponent<T>();
	}

	/// <summary>
	/// Elements without a T are skipped, and the first match in list order wins.
	/// </summary>
	public T FindElement<T>(Predicate<T> match) where T : Component
	{
		foreach (GameObject element in m_elements)
		{
			T component = element.GetComponent<T>();
			if (component && match(component))
			{
				return component;
			}
		}
		return null;
	}

	public void RemoveElement<T>(Predicate<T> match) where T : Component
	{
		T component = FindElement<T>(match);
		if (component)
		{
			m_elements.Remove(component.gameObject);
			Destroy(component.gameObject);
		}
	}

	public int RemoveAllElements<T>(Predicate<T> match) where T : Component
	{
		int count = 0;
		// Loops over a copy because matching elements are removed from the list inside the loop.
		foreach (GameObject element in m_elements.ToArray())
		{
			T component = element.GetComponent<T>();
			if (component && match(component))
			{
				m_elements.Remove(element);
				Destroy(element);
				count++;
			}
		}
		return count;
	}

	public void ClearElements()
	{
		// Every game object has a Transform, so this removes every element.
		RemoveAllElements<Transform>(t => true);
	}

	public void SortElements<T>(Comparison<T> comparison) where T : Component
	{
		m_elements.Sort((a, b) => comparison(a.GetComponent<T>(), b.GetComponent<T>()));
		for (int i = 0; i < m_elements.Count; i++)
		{
			// Sibling order is set to match the sorted list.
			m_elements[i].transform.SetSiblingIndex(i);
		}
	}

	public void UpdateElementPositions()
	{
		for (int i = 0; i < m_elements.Count; i++)
		{
			// Element i sits at the offset times i, so the third element is at y -120; positions
			// change only when this is called.
			m_elements[i].transform.localPosition = elementOffset * i;
		}
	}
}
