/*
 * Drives the settings window: each button click updates the shared system status or audio volume,
 * plays a click sound and redraws which buttons are visible. Awake calls Init, which binds every
 * button and then calls Refresh. Refresh shows one button of each on/off pair and one of the two
 * language buttons, based on GameManager._systemStatus and Localization.language. The manual and
 * credit buttons open their child windows. Restore and the debug buttons forward to PaymentManager
 * and GameManager.
 */
using UnityEngine;

public class SettingViewController : BaseViewController
{
    [SerializeField]
    private UnityEngine.UI.Button _bgmOnButton;
    [SerializeField]
    private UnityEngine.UI.Button _bgmOffButton;
    [SerializeField]
    private UnityEngine.UI.Button _seOnButton;
    [SerializeField]
    private UnityEngine.UI.Button _seOffButton;
    [SerializeField]
    private UnityEngine.UI.Button _langEngButton;
    [SerializeField]
    private UnityEngine.UI.Button _langJpButton;
    [SerializeField]
    private UnityEngine.UI.Button _manualButton;
    [SerializeField]
    private UnityEngine.UI.Button _creditButton;
    [SerializeField]
    private UnityEngine.UI.Button _closeButton;

    [SerializeField]
    private UnityEngine.UI.Button _RestoreButton;

	#region DEBUG関連
	[SerializeField]
	private UnityEngine.UI.Button _debugAddGold;
	[SerializeField]
	private UnityEngine.UI.Button _debugAddMaterial;
	[SerializeField]
	private UnityEngine.UI.Button _debugGetAllWeapon;
	[SerializeField]
	private UnityEngine.UI.Button _debugAllAllyMaxLevel;
	#endregion

	[SerializeField]
    private ManualViewController _manualWindow;
    [SerializeField]
    private StaffViewController _staffWindow;

    private void Awake()
    {
        Init();
    }

    /// <summary>
    /// Each button's listeners are cleared before one is added, so calling Init more than once
    /// leaves exactly one handler per button.
    /// </summary>
    public void Init()
    {
        // The visible button shows the current state, and clicking it sets the opposite. Refresh
        // shows _bgmOnButton only while BGM is unmuted, and its click passes true to mute it.
        _bgmOnButton.onClick.RemoveAllListeners();
        _bgmOnButton.onClick.AddListener(() => { PushBGMSwitchButton(true); });

        _bgmOffButton.onClick.RemoveAllListeners();
        _bgmOffButton.onClick.AddListener(() => { PushBGMSwitchButton(false); });

        _seOnButton.onClick.RemoveAllListeners();
        _seOnButton.onClick.AddListener(() => { PushSESwitchButton(true); });

        _seOffButton.onClick.RemoveAllListeners();
        _seOffButton.onClick.AddListener(() => { PushSESwitchButton(false); });

        // The same toggle rule holds for language. _langEngButton is visible while the language is
        // English, and its click switches to Japanese. _langJpButton does the reverse.
        _langEngButton.onClick.RemoveAllListeners();
        _langEngButton.onClick.AddListener(() => { PushLangageButton(Localization.Langage.Japanese); });

        _langJpButton.onClick.RemoveAllListeners();
        _langJpButton.onClick.AddListener(() => { PushLangageButton(Localization.Langage.English); });

        _manualButton.onClick.RemoveAllListeners();
        _manualButton.onClick.AddListener(() => { PushManualButton(); });

        _creditButton.onClick.RemoveAllListeners();
        _creditButton.onClick.AddListener(() => { PushCreditButton(); });

        _RestoreButton.onClick.RemoveAllListeners();
        _RestoreButton.onClick.AddListener(() => { PaymentManager.Instance.Restore(); });

        _closeButton.onClick.RemoveAllListeners();
        _closeButton.onClick.AddListener(() => { CloseWindow(); });

		#region DEBUG関連
		_debugAddGold.onClick.RemoveAllListeners();
		_debugAddGold.onClick.AddListener(() => { GameManager.getInstance().DebugAddGold(); });

		_debugAddMaterial.onClick.RemoveAllListeners();
		_debugAddMaterial.onClick.AddListener(() => { GameManager.getInstance().DebugAddOrb(); });

		_debugGetAllWeapon.onClick.RemoveAllListeners();
		_debugGetAllWeapon.onClick.AddListener(() => { GameManager.getInstance().DebugGetAllWeapon(); });

		_debugAllAllyMaxLevel.onClick.RemoveAllListeners();
		_debugAllAllyMaxLevel.onClick.AddListener(() => { GameManager.getInstance().DebugGetAllAllyMaxLevel(); });

		#endregion

		// Refresh runs last so the visible buttons match the stored status as soon as the window
		// initialises.
		Refresh();
    }


    /// <summary>
    /// Each SetActive pair takes complementary conditions, so exactly one mute button per pair is
    /// shown. Each language button is shown only when Localization.language equals that enum name.
    /// </summary>
    void Refresh()
    {
        _bgmOnButton.gameObject.SetActive(!GameManager._systemStatus._isBgmMute);
        _bgmOffButton.gameObject.SetActive(GameManager._systemStatus._isBgmMute);
        _seOnButton.gameObject.SetActive(!GameManager._systemStatus._isSeMute);
        _seOffButton.gameObject.SetActive(GameManager._systemStatus._isSeMute);
        _langEngButton.gameObject.SetActive(Localization.language == Localization.Langage.English.ToString());
        _langJpButton.gameObject.SetActive(Localization.language == Localization.Langage.Japanese.ToString());
    }

    public void PushBGMSwitchButton(bool isMute)
    {
        // The flag is stored first, and the volume is derived from it: muted gives 0, unmuted
        // gives 1.
        GameManager._systemStatus._isBgmMute = isMute;
        AudioManager.getInstance().bgmVolume = GameManager._systemStatus._isBgmMute ? 0 : 1;
        AudioManager.getInstance().PlaySE(AudioManager.SEList.btn);
        Refresh();
    }

    public void PushSESwitchButton(bool isMute)
    {
        GameManager._systemStatus._isSeMute = isMute;
        AudioManager.getInstance().seVolume = GameManager._systemStatus._isSeMute ? 0 : 1;
        AudioManager.getInstance().PlaySE(AudioManager.SEList.btn);
        Refresh();
    }

    /// <summary>
    /// Localization is switched first, then the choice is saved into system status and UpdateStatus
    /// is called, and Refresh swaps the visible language button last.
    /// </summary>
    public void PushLangageButton(Localization.Langage lang)
    {
        Localization.ChangeLangage(lang);

        GameManager._systemStatus.langage = lang;
        GameManager.getInstance().UpdateStatus();
        AudioManager.getInstance().PlaySE(AudioManager.SEList.btn);
        Refresh();
    }

    public void PushManualButton()
    {
        // This window's RectTransform sizeDelta is zeroed before the manual window opens. The same
        // steps are repeated for the credit window below.
        var rect = (this.gameObject.transform as RectTransform);
        rect.sizeDelta = Vector2.zero;
          _manualWindow.OpenWindow();
        AudioManager.getInstance().PlaySE(AudioManager.SEList.btn);
    }

    public void PushCreditButton()
    {
        var rect = (this.gameObject.transform as RectTransform);
        rect.sizeDelta = Vector2.zero;
         _staffWindow.OpenWindow();
        AudioManager.getInstance().PlaySE(AudioManager.SEList.btn);
    }

    /// <summary>
    /// Plays the click sound before starting the purchase restore. The _RestoreButton listener
    /// bound in Init calls Restore without any sound.
    /// </summary>
    public void RestoreButton()
    {
        AudioManager.getInstance().PlaySE(AudioManager.SEList.btn);
        PaymentManager.Instance.Restore();
    }

    /// <summary>
    /// Both hooks are overridden empty, so opening or closing settings does no extra work here.
    /// </summary>
    protected override void OnOpenWindow()
    {
    }

    protected override void OnCloseWindow()
    {
    }
}
