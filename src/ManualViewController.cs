/*
 * Shows the game manual as a window that pauses the game while open. Opening stops time and the
 * GameManager timer and loads the English or default manual image, and closing resumes both.
 */
using UnityEngine;
using UnityEngine.UI;

public class ManualViewController : BaseViewController 
{
	[SerializeField]
	private Button _closeButton = null ;

    [SerializeField]
	private Image _manualImage;

    private void Awake()
    {
		_closeButton.onClick.AddListener( () => CloseWindow());        
    }

	protected override void OnOpenWindow() 
	{
		Time.timeScale = 0;
		GameManager.StopTimer();

        if (Localization.language == Localization.Langage.English.ToString())
        {
            _manualImage.sprite = Resources.Load<Sprite>("TAP_UI/menu_Setting/setting_manual01 e");
        }
        else
        {
            _manualImage.sprite = Resources.Load<Sprite>("TAP_UI/menu_Setting/setting_manual01");
        }
    }

	protected override void OnCloseWindow() 
	{
		// Restores a time scale of 1, not whatever scale was in effect before the window opened.
		Time.timeScale = 1;
		GameManager.StartTimer();
	}
}
