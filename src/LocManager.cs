using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Translations from the terms table (Resources/terms.txt: a term, then one column a language,
/// tab separated, the languages named in the first line). The language is saved; a term with no
/// translation shows as itself.
/// </summary>
public class LocManager : Singleton<LocManager>
{
	public string termsResource = "terms";

	List<string> m_languages = new List<string>();
	Dictionary<string, string[]> m_terms = new Dictionary<string, string[]>();

	string CurrentLanguage { get { return PlayerPrefs.GetString("language", m_languages[0]); } }

	protected override void Awake()
	{
		base.Awake();
		string[] lines = Resources.Load<TextAsset>(termsResource).text.Replace("\r", string.Empty).Split('\n');
		m_languages.AddRange(lines[0].Split('\t'));
		m_languages.RemoveAt(0);
		for (int i = 1; i < lines.Length; i++)
		{
			string[] columns = lines[i].Split('\t');
			m_terms[columns[0]] = columns;
		}
	}

	public bool IsCurrentLanguage(string languageName)
	{
		return CurrentLanguage == languageName;
	}

	public void SetLanguage(string languageName)
	{
		PlayerPrefs.SetString("language", languageName);
	}

	public string GetTranslation(string term)
	{
		string[] columns;
		if (string.IsNullOrEmpty(term) || !m_terms.TryGetValue(term, out columns))
		{
			return term;
		}
		int index = m_languages.IndexOf(CurrentLanguage) + 1;
		return index > 0 && index < columns.Length && columns[index].Length > 0 ? columns[index] : columns[1];
	}
}
