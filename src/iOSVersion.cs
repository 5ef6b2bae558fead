using System.Text.RegularExpressions;
using UnityEngine;

public class iOSVersion {

	static Regex versionMatcher = new Regex(@"OS\ (\d+)\.(\d+)\.?(\d?)", RegexOptions.IgnoreCase | RegexOptions.Singleline);

	/// <summary>
	/// Always returns three entries: major, minor and patch. Any number that is absent or
	/// unparsable becomes 0, so a version with no patch gives patch 0.
	/// </summary>
	public static int[] Get() {
		// Capture the version and build the resulting array
		int[] version = new int[3];
		
		Match m = versionMatcher.Match(SystemInfo.operatingSystem);
		
		// Get the major, minor and patch numbers
		for (int i = 0; i < 3; i++)
			if (m == null || i >= m.Groups.Count || !m.Groups[i+1].Success || !int.TryParse(m.Groups[i+1].Value, out version[i])) {
				version[i] = 0;
			}
		// Defaults to [0,0,0] when nothing matches.
		return version;
	}
}
