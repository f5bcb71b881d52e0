/*
 * Credits window that pauses the game while it is open. Opening it sets timeScale to 0 and stops
 * the GameManager timer. Closing it restores both.
 */
using UnityEngine;

public class StaffViewController : BaseViewController
{
    [SerializeField]
    private UnityEngine.UI.Button _closeButton;

    [SerializeField]
    private UnityEngine.UI.Text versionText;

    void Awake()
    {
        _closeButton.onClick.AddListener(CloseWindow);
    }

    protected override void OnOpenWindow()
    {
        Time.timeScale = 0;
        GameManager.StopTimer();
    }

    protected override void OnCloseWindow()
    {
        Time.timeScale = 1;
        GameManager.StartTimer();
    }
}
