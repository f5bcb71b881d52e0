/*
 * Manual screen that shows the English or the Japanese image to match the current language, with a
 * button that loads the Battle scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ManualSceneManager : MonoBehaviour {
	[SerializeField] private Button gotoBattleButton;

	[SerializeField] private GameObject _englishImage;
	[SerializeField] private GameObject _japaneseImage;
	
	void Awake () {
		// The check compares against the enum name "English", so any other language value shows
		// the Japanese image.
		if (Localization.language == Localization.Langage.English.ToString())
		{
			_englishImage.SetActive(true);
			_japaneseImage.SetActive(false);
		}
		else
		{
			_englishImage.SetActive(false);
			_japaneseImage.SetActive(true);
		}
	}
	void Start () {
		gotoBattleButton.onClick.AddListener(new UnityAction(OnClickGotoBattle));		
	}
	private void OnClickGotoBattle()
	{
		Application.LoadLevel("Battle");
	}
}
