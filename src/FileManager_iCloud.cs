/*
 * Behaves as FileManager_Local; its only member is an empty constructor chaining to the base
 * constructor.
 */
using UnityEngine;


public class FileManager_iCloud : FileManager_Local {

	public FileManager_iCloud() : base() {
	}
}
