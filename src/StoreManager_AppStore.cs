/*
 * Extends StoreManager_None with only a public storeId string and an empty constructor.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class StoreManager_AppStore : StoreManager_None {
	
	public string storeId;
	
	public StoreManager_AppStore() {
	}
	
}
