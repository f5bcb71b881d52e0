using UnityEngine;

/// <summary>
/// Test script: loads the localization table and logs one key.
/// </summary>
public class LocalizationTest : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // Load must run before Get.
        Localization.Load();
        Debug.Log(Localization.Get("Key"));
	}
	
}
