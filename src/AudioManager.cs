/*
 * Plays background music and sound effects from clips under Resources. Awake builds one looping
 * music AudioSource and a pool of 40 effect AudioSources as child objects. It sets both volumes
 * from the GameManager mute flags and loads one clip per SEList value into a dictionary. PlaySE
 * hands a clip to the first idle pooled source, so up to 40 effects can overlap. Music volume
 * reaches the player at once, while effect volume is read only when an effect starts.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// AudioManager
/// BGM/SEの再生を担います
/// </summary>
public class AudioManager : SingletonMonoBehaviour<AudioManager>
{

  public enum BGMList
  {
    theme
  }
  public enum SEList
  {
    aquireItem, btn, exp, getCoin, LevUP, treUP, Skill, tabSl, tap, tap01, tap02, toTown
  }

  #region 調整可能数値群
  public const float MAX_BGM_VOLUME = 1f;
  public const float MAX_SE_VOLUME = 1f;
  #endregion 調整可能数値群

  public float bgmVolume
  {
    get { return this._bgmVolume; }
    set
    {
      this._bgmVolume = value;
      // Pushed straight to the player, so the setter needs _bgmPlayer, which Awake creates before
      // it first sets this property.
      this._bgmPlayer.volume = this._bgmVolume;
    }
  }

  private float _bgmVolume = MAX_BGM_VOLUME;

  public float seVolume
  {
    get { return this._seVolume; }
    set
    {
      // Only stored: sources already playing keep their volume, and the new value applies from the
      // next PlaySE.
      this._seVolume = value;
    }
  }
  public float _seVolume = MAX_SE_VOLUME;

  private GameObject _bgmRootGameObject;
  private GameObject _seRootGameObject;

  private AudioSource _bgmPlayer;
  private List<AudioSource> _sePlayer = new List<AudioSource>();
  private Dictionary<SEList, AudioClip> _seResourceClip = new Dictionary<SEList, AudioClip>();

  #region 静的定数群
  private const string BGM_DATA_PATH = "Audio/BGM/";
  private const string SE_DATA_PATH = "Audio/SE/";
  #endregion 静的定数群
  /// <summary>
  /// Awake
  /// </summary>
  private void Awake()
  {

    this._bgmRootGameObject = new GameObject("BGM");
    this._bgmRootGameObject.transform.parent = this.gameObject.transform;
    this._bgmPlayer = new GameObject("BGM01").AddComponent<AudioSource>();
    this._bgmPlayer.transform.parent = this._bgmRootGameObject.transform;
    this._bgmPlayer.loop = true;

    this._seRootGameObject = new GameObject("SE");
    this._seRootGameObject.transform.parent = this.gameObject.transform;

    // Runs after the music player exists because the bgmVolume setter writes to _bgmPlayer; a mute
    // flag gives 0, otherwise the maximum of 1.
    this.bgmVolume = GameManager._systemStatus._isBgmMute ? 0.0f : MAX_BGM_VOLUME;
    this.seVolume = GameManager._systemStatus._isSeMute ? 0.0f : MAX_SE_VOLUME;

    this.SEPreLoad();

  }

  /// <summary>
  /// BGMPreLoadOnPlay
  /// </summary>
  /// <param name="bgmName">bgm name.</param>
  public void BGMPreLoadOnPlay(BGMList bgmName)
  {
    // The enum name becomes the file name, so theme loads Audio/BGM/theme; it repeats because
    // Awake set loop on this player.
    this._bgmPlayer.clip = Resources.Load<AudioClip>(BGM_DATA_PATH + bgmName.ToString());
    this._bgmPlayer.Play();
  }

  public void StopBGM()
  {
    this._bgmPlayer.Stop();
  }

  #region SE関連
  /// <summary>
  /// Se pre load.
  /// </summary>
  private void SEPreLoad()
  {
    foreach (SEList seName in System.Enum.GetValues(typeof(SEList)))
    {
      AudioClip clip = Resources.Load<AudioClip>(SE_DATA_PATH + seName.ToString());
      this._seResourceClip.Add(seName, clip);
    }
    this._sePlayer = new List<AudioSource>();

    // SEは同時再生もありえるため、一定数のループを発生させておく
    for (int i = 0; i < 40; i++)
    {
      AudioSource source = new GameObject(i.ToString()).AddComponent<AudioSource>();
      source.transform.parent = this._seRootGameObject.transform;
      this._sePlayer.Add(source);
    }
  }

  /// <summary>
  /// Plays the SE.
  /// </summary>
  /// <param name="seName">Se name.</param>
  public void PlaySE(SEList seName)
  {
    // 空いているインスタンスを検索し、予め登録されているものとバインドする
    if (this._sePlayer.Any(c => !c.isPlaying))
    {
      // Reached only when some source is idle; with all 40 busy the effect is skipped without
      // error.
      AudioSource se = this._sePlayer.First(c => !c.isPlaying);

      se.volume = this._seVolume;
      se.clip = this._seResourceClip[seName];
      se.Play();
    }
  }

  public void PlayTapSE()
  {
    // ToggleSE is static and starts false, so calls alternate tap02, tap01, tap02 across every
    // instance.
    this.PlaySE(ToggleSE ? SEList.tap01 : SEList.tap02);

    ToggleSE = !ToggleSE;
  }
  private static bool ToggleSE = false;
  #endregion SE関連
}
