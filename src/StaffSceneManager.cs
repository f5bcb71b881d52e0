/*
 * Staff screen whose button loads the Battle scene by name.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class StaffSceneManager : MonoBehaviour 
{
	[SerializeField] private Button gotoBattleButton;
	[SerializeField] private Text versionText;

	void Start () 
	{
		gotoBattleButton.onClick.AddListener(new UnityAction(OnClickGotoBattle));
	}

	private void OnClickGotoBattle()
	{
		Application.LoadLevel("Battle");
	}
}
