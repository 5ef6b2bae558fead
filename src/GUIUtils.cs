/// <summary>
/// Sets labels from translated terms; with arguments the translation is a format string, so {0}
/// with 3 shows 3.
/// </summary>
public static class GUIUtils
{
	public static string GetTermTranslation(string term)
	{
		return Singleton<LocManager>.Instance.GetTranslation(term);
	}

	public static void SetTerm(UILabel label, string term, params object[] args)
	{
		label.text = args.Length > 0 ? string.Format(GetTermTranslation(term), args) : GetTermTranslation(term);
	}
}
