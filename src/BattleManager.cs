/*
 * Drives the battle scene. It spawns each enemy model that GameManager supplies, turns taps into
 * damage, effects and floating numbers, and blows the model apart once GameManager marks it dead.
 * Spawning runs as a coroutine chain: CharacterChangeInit, then CharacterChange, which starts
 * CharacterMoveAction and CharacterSizeUp; NextMonsterWait restarts the chain after each death.
 * currentCharacterData is the shared state: it is null between a death or removal and the next
 * spawn, and the tap, shadow and death checks test it first. When zakoCount is 11, a 30-second
 * real-time BossTime counts down in Update, and on expiry ReturnZako replaces the enemy.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class BattleManager : Singleton<BattleManager>
{
  /// <summary>
  /// Null from a death, retreat or refresh until CharacterChange assigns the next enemy;
  /// DeadMonster clears it so Update does not kill the same enemy again on the next frame.
  /// </summary>
  private CharacterTmp currentCharacterData;

  [SerializeField]
  private GameObject modelDeployGameObject;

  [SerializeField]
  private GameObject modelDisplayGameObject;

  [SerializeField]
  private BossDropController bossDrop;

  public UnityEngine.UI.Text _debugStageLog;

  public Canvas _topCanvas;

  [SerializeField]
  private Camera EffectCamera;



  [SerializeField]
  private GameObject PrefFlyText;

  [SerializeField]
  private GameObject flyTextParent;

  [SerializeField]
  private Transform EffectParent;

  [SerializeField]
  private System.Collections.Generic.List<GameObject> PrefExprosionList;

  [SerializeField]
  private GameObject PrefTapEffect;

  [SerializeField]
  private GameObject PrefTapEffectSP;

  [SerializeField]
  private System.Collections.Generic.List<GameObject> PrefCoinPerticleList;

  [SerializeField]
  private Projector ShadowObject;
  /// <summary>
  /// Projector field of view read in Start, before Update first changes it; Update derives each
  /// frame's value from this base.
  /// </summary>
  private float ShadowBaseFOV;

  [SerializeField]
  private GameObject DontTouch;

  /// <summary>
  /// Seconds left for the zakoCount 11 enemy, set to 30 when one appears and counted down in real
  /// time by Update.
  /// </summary>
  public float BossTime { get; private set; }


  /// <summary>
  /// True during the 0.2 second pause in NextMonsterWait; OnBossBattle then only clears the retire
  /// flag.
  /// </summary>
  private bool WaitingNextMonster;

  /// <summary>
  /// Set in Awake and cleared once the first enemy appears, so RefreshEnemyModel does nothing
  /// before that.
  /// </summary>
  private bool WaitingPopMonster;

  void Awake()
  {
    this.WaitingPopMonster = true;
    SingletonMonoBehaviour<GameManager>.getInstance().InitAnyData(this);
    // Lets GameManager trigger Skill2DamageEffect; the handler returns early while no enemy is
    // shown.
    GameManager._skill02DamageCallback = this.Skill2DamageEffect;

    SingletonMonoBehaviour<PaymentManager>.Instance.Setup(DontTouch);
  }

  public void LevelUp(int levelUpCount)
  {
    SingletonMonoBehaviour<GameManager>.getInstance().LevelUpPlayer(levelUpCount);
  }

  /// <summary>
  /// The five skill methods differ only in the skill type passed to GameManager.
  /// </summary>
  public void LevelUpSkillA(int levelUpCount)
  {
    SingletonMonoBehaviour<GameManager>.getInstance().LevelUpPlayerSkill(PlayerSkillDataMaster.SKILLTYPE.A, levelUpCount);
  }
  public void LevelUpSkillB(int levelUpCount)
  {
    SingletonMonoBehaviour<GameManager>.getInstance().LevelUpPlayerSkill(PlayerSkillDataMaster.SKILLTYPE.B, levelUpCount);
  }
  public void LevelUpSkillC(int levelUpCount)
  {
    SingletonMonoBehaviour<GameManager>.getInstance().LevelUpPlayerSkill(PlayerSkillDataMaster.SKILLTYPE.C, levelUpCount);
  }
  public void LevelUpSkillD(int levelUpCount)
  {
    SingletonMonoBehaviour<GameManager>.getInstance().LevelUpPlayerSkill(PlayerSkillDataMaster.SKILLTYPE.D, levelUpCount);
  }
  public void LevelUpSkillE(int levelUpCount)
  {
    SingletonMonoBehaviour<GameManager>.getInstance().LevelUpPlayerSkill(PlayerSkillDataMaster.SKILLTYPE.E, levelUpCount);
  }

  public void DebugAddOrb()
  {
    SingletonMonoBehaviour<GameManager>.getInstance().DebugAddOrb();
  }

  void Start()
  {
    this.WaitingNextMonster = false;
    // Global gravity of 75 downward, which DeadMonster's pieces fall under once they stop being
    // kinematic.
    Physics.gravity = Vector3.down * 75f;
    Application.backgroundLoadingPriority = ThreadPriority.Low;
    Application.targetFrameRate = 30;

    SingletonMonoBehaviour<AudioManager>.getInstance().BGMPreLoadOnPlay(AudioManager.BGMList.theme);
    // Captured before the first Update, which overwrites fieldOfView each frame while an enemy is
    // tappable.
    this.ShadowBaseFOV = this.ShadowObject.fieldOfView;

    this.Init();
  }

  private void Init()
  {
    Singleton<CharacterManager>.Instance.ModelPreloadSplit();
    StartCoroutine(this.CharacterChange());
  }

  private IEnumerator CharacterChangeInit()
  {
    // Only for the first enemy of stages 1, 6, 11 and so on (stageCount % 5 == 1) does the code
    // wait 0.4 seconds and run the model preload again before spawning.
    if (GameManager._enemyStatus._zakoCount == 1 && GameManager._enemyStatus._stageCount % 5 == 1)
    {
      yield return new WaitForSeconds(0.4f);
      Singleton<CharacterManager>.Instance.ModelPreloadSplit();
    }
    StartCoroutine(this.CharacterChange());
  }

  private IEnumerator CharacterChange()
  {
    // Waits frame by frame for as long as isInitEnd reads true, then asks GameManager for the next
    // enemy.
    while (SingletonMonoBehaviour<GameManager>.getInstance().isInitEnd)
    {
      yield return new WaitForEndOfFrame();
    }
    this.currentCharacterData = SingletonMonoBehaviour<GameManager>.getInstance().ChangeEnemy();

    // From here on RefreshEnemyModel is allowed to replace the model.
    this.WaitingPopMonster = false;

    this.currentCharacterData._modelRoot.transform.parent = this.modelDisplayGameObject.transform;
    this.currentCharacterData._modelRoot.transform.localPosition = Vector3.zero;
    this.currentCharacterData._modelRoot.transform.localRotation = Quaternion.Euler(Vector3.zero);
    StartCoroutine(this.CharacterMoveAction(this.currentCharacterData));

    // Scale grows with the stage band, with a larger value at zakoCount 11: stage 450 gives 1.6
    // there and 1.3 otherwise, and past stage 999 it stays 1. OnApplicationPause repeats the same
    // table, so both must change together.
    float scale = 1f;
    if (GameManager._enemyStatus._stageCount <= 300)
    {
      if (GameManager._enemyStatus._zakoCount == 11)
      {
        scale = 1.4f;
      }
      else
      {
        scale = 1f;
      }
    }
    else if (GameManager._enemyStatus._stageCount <= 600)
    {
      if (GameManager._enemyStatus._zakoCount == 11)
      {
        scale = 1.6f;
      }
      else
      {
        scale = 1.3f;
      }
    }
    else if (GameManager._enemyStatus._stageCount <= 900)
    {
      if (GameManager._enemyStatus._zakoCount == 11)
      {
        scale = 1.8f;
      }
      else
      {
        scale = 1.5f;
      }
    }
    else if (GameManager._enemyStatus._stageCount <= 999)
    {
      if (GameManager._enemyStatus._zakoCount == 11)
      {
        scale = 2f;
      }
      else
      {
        scale = 1.6f;
      }
    }

    StartCoroutine(this.CharacterSizeUp(scale));
  }

  void OnApplicationPause(bool pauseStatus)
  {
    // On resume with the retire flag set, the child scale is applied again from the same table as
    // CharacterChange.
    if (!pauseStatus && GameManager._enemyStatus._isRetireBoss)
    {
      float scale = 1f;
      if (GameManager._enemyStatus._stageCount <= 300)
      {
        if (GameManager._enemyStatus._zakoCount == 11)
        {
          scale = 1.4f;
        }
        else
        {
          scale = 1f;
        }
      }
      else if (GameManager._enemyStatus._stageCount <= 600)
      {
        if (GameManager._enemyStatus._zakoCount == 11)
        {
          scale = 1.6f;
        }
        else
        {
          scale = 1.3f;
        }
      }
      else if (GameManager._enemyStatus._stageCount <= 900)
      {
        if (GameManager._enemyStatus._zakoCount == 11)
        {
          scale = 1.8f;
        }
        else
        {
          scale = 1.5f;
        }
      }
      else if (GameManager._enemyStatus._stageCount <= 999)
      {
        if (GameManager._enemyStatus._zakoCount == 11)
        {
          scale = 2f;
        }
        else
        {
          scale = 1.6f;
        }
      }

      StartCoroutine(this.CharacterSizeUp(scale));
    }
  }

  /// <summary>
  /// Characters the size up.
  /// </summary>
  /// <returns>The size up.</returns>
  private IEnumerator CharacterSizeUp(float size)
  {
    // Waits for an enemy and for its model root to have children, since OnApplicationPause can
    // start this while none is shown.
    while (this.currentCharacterData == null)
    {
      yield return null;
    }

    while (this.currentCharacterData._modelRoot.transform.childCount == 0)
    {
      yield return null;
    }

    // Scales only transforms whose parent has the root's name, which are the root's direct
    // children; the root itself keeps its scale.
    foreach (Transform trf in this.currentCharacterData._modelRoot.transform.GetComponentsInChildren<Transform>().Where(c => c.parent.name == this.currentCharacterData._modelRoot.name))
    {
      trf.localScale = Vector3.one * size;
    }

    this.ShadowObject.gameObject.SetActive(true);
  }

  /// <summary>
  /// Characters the move action.
  /// </summary>
  /// <returns>The move action.</returns>
  /// <param name="tmp">Temp.</param>
  private IEnumerator CharacterMoveAction(CharacterTmp tmp)
  {
    // Taps are blocked during the 0.5 second entry move; Wait is skipped if the model root was
    // destroyed meanwhile.
    SingletonMonoBehaviour<GameManager>.getInstance().isTapEnable = false;
    tmp.Move();
    yield return new WaitForSeconds(0.5f);
    if (tmp._modelRoot != null) tmp.Wait();
    SingletonMonoBehaviour<GameManager>.getInstance().isTapEnable = true;
  }


  private void DeadMonster(CharacterTmp tmpCharacterData, CharacterTmp.TouchArea touchArea)
  {
    SingletonMonoBehaviour<AudioManager>.getInstance().PlaySE(AudioManager.SEList.exp);

    tmpCharacterData.RemoveITween();

    foreach (Rigidbody r in tmpCharacterData._modelRoot.transform.GetComponentsInChildren<Rigidbody>())
    {
      r.useGravity = true;
      r.isKinematic = false;
      // The touch side biases the sideways push: Left draws x from -8 to 2, Right from -2 to 8,
      // and Center from -5 to 5 with a stronger backward z.
      if (touchArea == CharacterTmp.TouchArea.Left)
        r.AddForce(Random.Range(-8f, 2f), Random.Range(20f, 30f), Random.Range(-5f, -3f), ForceMode.VelocityChange);
      else if (touchArea == CharacterTmp.TouchArea.Right)
        r.AddForce(Random.Range(-2f, 8f), Random.Range(20f, 30f), Random.Range(-5f, -3f), ForceMode.VelocityChange);
      else
        r.AddForce(Random.Range(-5f, 5f), Random.Range(20f, 30f), Random.Range(-8f, -5f), ForceMode.VelocityChange);
      r.angularVelocity = new Vector3(Random.Range(0f, 360f), Random.Range(0f, 360f), Random.Range(0f, 360f));
      // Each rigidbody's object is expected to carry a MeshCollider, enabled here so the pieces
      // collide while falling.
      r.GetComponent<MeshCollider>().enabled = true;
    }

    GameObject explosionPrefab = this.PrefExprosionList[Random.Range(0, this.PrefExprosionList.Count)];
    GameObject dEffect = Instantiate(explosionPrefab) as GameObject;
    dEffect.transform.SetParent(this.EffectParent);
    dEffect.transform.localPosition = new Vector3(0, 2, 30);
    dEffect.transform.localScale = new Vector3(1, 1, 1);
    // A random explosion prefab is placed at local (0, 2, 30) under EffectParent and removed after
    // 1 second.
    Destroy(dEffect, 1f);

    // Coin effect index by stage: up to 50 gives 0, 51 to 100 gives 1, above 100 gives 2, so the
    // list needs three entries.
    int particleKey = 0;
    if (GameManager._enemyStatus._stageCount > 50)
    {
      particleKey = 1;
    }
    if (GameManager._enemyStatus._stageCount > 100)
    {
      particleKey = 2;
    }

    GameObject prefCoinPerticle = this.PrefCoinPerticleList[particleKey];
    GameObject coinParticle = Instantiate(prefCoinPerticle) as GameObject;
    coinParticle.transform.SetParent(this.EffectParent);
    coinParticle.transform.localPosition = new Vector3(0, 0, 20);
    coinParticle.transform.localScale = new Vector3(1, 1, 1);
    Destroy(coinParticle, 0.5f);

    this.ShadowObject.gameObject.SetActive(false);

    // The model lives 2 more seconds while its pieces fall; currentCharacterData is cleared at
    // once, so taps and Update's death check skip it.
    StartCoroutine(this.DestroyAfterDelay(tmpCharacterData._modelRoot, 2f));
    this.currentCharacterData = null;
    StartCoroutine(this.NextMonsterWait());
  }

  private IEnumerator DestroyAfterDelay(GameObject go, float delay)
  {
    yield return new WaitForSeconds(delay);
    Destroy(go);
  }

  public void OnAttack()
  {
    if (!SingletonMonoBehaviour<GameManager>.getInstance().isTapEnable)
    {
      return;
    }

    // A tap during the drop is handed to bossDrop and deals no damage.
    if (this.bossDrop.isPlaying)
    {
      this.bossDrop.OnClick();
      return;//return if boss drop is playing
    }

    if (this.currentCharacterData == null)
    {
      return;
    }

    SingletonMonoBehaviour<AudioManager>.getInstance().PlayTapSE();

    GameManager gm = SingletonMonoBehaviour<GameManager>.getInstance();
    // Damage is applied first, so the dead flag and damage value read below reflect this tap.
    gm.TapDamageAction(true);

    Vector3 ClickPoint = Input.mousePosition;

    // A touch that began this frame overrides the mouse position; with several such touches, the
    // last one wins.
    foreach (Touch tap in Input.touches)
    {
      if (tap.phase == TouchPhase.Began)
      {
        ClickPoint = new Vector3(tap.position.x, tap.position.y, 0);
      }
    }

    GameObject prefTapEffect = !GameManager._enemyStatus._status._isCritical ? this.PrefTapEffect : PrefTapEffectSP;

    GameObject TapEffect = Instantiate(prefTapEffect) as GameObject;
    TapEffect.transform.SetParent(EffectParent);
    Vector3 effectPosition = this.EffectCamera.ScreenToWorldPoint(ClickPoint);
    effectPosition.z += 5;
    TapEffect.transform.position = effectPosition;
    Destroy(TapEffect, 1f);


    //フライテキスト生成
    GameObject flyText = Instantiate(PrefFlyText) as GameObject;
    flyText.transform.SetParent(this.flyTextParent.transform);
    flyText.transform.localScale = new Vector3(1, 1, 1);
    FlyTextControl flyTextControl = flyText.GetComponent<FlyTextControl>();

    Vector3 flyFrom = this.flyTextParent.transform.InverseTransformPoint(ClickPoint);
    // The floating damage text rises 300 units above its start in flyTextParent's local space and
    // is destroyed after 0.5 seconds.
    Vector3 flyTo = new Vector3(flyFrom.x, flyFrom.y + 300f, flyFrom.z);

    flyTextControl.Play(GameManager._enemyStatus._status._damage.GetValue(), flyFrom, flyTo, false);
    Destroy(flyText, 0.5f);

    CharacterTmp.TouchArea damageArea;
    // The screen is split into thirds: on a 1080-pixel-wide screen, x up to 360 is Left, up to 720
    // is Center, and the rest is Right.
    if (ClickPoint.x <= Screen.width / 3.0f)
    {
      damageArea = CharacterTmp.TouchArea.Left;
    }
    else if (ClickPoint.x <= Screen.width * 2.0f / 3.0f)
    {
      damageArea = CharacterTmp.TouchArea.Center;
    }
    else
    {
      damageArea = CharacterTmp.TouchArea.Right;
    }

    if (GameManager._enemyStatus._status._isDead)
    {

      DeadMonster(this.currentCharacterData, damageArea);
    }
    else
    {
      StartCoroutine(currentCharacterData.Damage(damageArea));
    }
  }

  private IEnumerator NextMonsterWait()
  {

    bool gotoEnding = false;

    // At zakoCount 11 the drop sequence plays, and the code waits for it and for any FlyWeaponIcon
    // to finish before moving on.
    if (GameManager._enemyStatus._zakoCount == 11)
    {
      this.bossDrop.Play();
      //ボス出現タイム
      while (this.bossDrop.isPlaying)
      {
        yield return null;
      }
      while (FlyWeaponIcon.isAlive)
      {
        yield return null;
      }
      // Reaching stage 300 with no ending seen yet advances, saves and loads the Ending scene
      // instead of spawning another enemy.
      if (GameManager._enemyStatus._stageCount == 300 && !GameManager._systemStatus._isEnding)
      {
        yield return new WaitForSeconds(1.5f);

        SingletonMonoBehaviour<GameManager>.Instance.StopAllyAutoAttack();

        GameManager._systemStatus._isEnding = true;
        SingletonMonoBehaviour<GameManager>.getInstance().GotoNextZako(1);
        //saveしちゃう
        SingletonMonoBehaviour<GameManager>.getInstance().Save();

        Singleton<CommonViewManager>.Instance.ChartBoostDestroy();
        Application.LoadLevel("Ending");
        gotoEnding = true;
      }
    }

    if (!gotoEnding)
    {
      // WaitingNextMonster is true only for this 0.2 second gap before GameManager advances.
      this.WaitingNextMonster = true;
      yield return new WaitForSeconds(0.2f);
      this.WaitingNextMonster = false;
      SingletonMonoBehaviour<GameManager>.getInstance().GotoNextZako(1);
      // BossTime is armed only after advancing, so it starts for the enemy just reached.
      if (GameManager._enemyStatus._zakoCount == 11)
      {
        this.BossTime = 30;
      }

      StartCoroutine(this.CharacterChangeInit());
    }
  }

  void Update()
  {
    // The shadow shows only while a tappable enemy exists; a root scale of 1.5 lowers the field of
    // view by 10 from its base.
    if (this.currentCharacterData != null && SingletonMonoBehaviour<GameManager>.getInstance().isTapEnable)
    {
      this.ShadowObject.gameObject.SetActive(true);
      float dif = this.currentCharacterData._modelRoot.transform.localScale.y - 1;
      this.ShadowObject.fieldOfView = this.ShadowBaseFOV - (dif * 20);
    }
    else
    {
      this.ShadowObject.gameObject.SetActive(false);
    }

    // Catches deaths not caused by a tap; DeadMonster clears currentCharacterData, so this fires
    // once per enemy.
    if (this.currentCharacterData != null && GameManager._enemyStatus._status._isDead)
    {
      DeadMonster(this.currentCharacterData, CharacterTmp.TouchArea.Center);
    }

    this.CalcRealDeltaTime();
    // The timer pauses while timeScale is 0 or the enemy is dead, but otherwise uses real time, so
    // a slowed timeScale does not stretch it.
    if (Time.timeScale > 0.0f && !GameManager._enemyStatus._status._isDead && GameManager._enemyStatus._zakoCount == 11 && this.BossTime > 0f)
    {
      this.BossTime -= this.realDeltaTime;
      if (this.BossTime <= 0f)
      {
        this.BossTime = 0f;
        this.ReturnZako();
      }
    }
  }

  void CalcRealDeltaTime()
  {
    // On the first call lastRealTime is 0, so the delta comes out 0 rather than the time since
    // startup.
    if (this.lastRealTime == 0f)
    {
      this.lastRealTime = Time.realtimeSinceStartup;
    }
    this.realDeltaTime = Time.realtimeSinceStartup - this.lastRealTime;
    this.lastRealTime = Time.realtimeSinceStartup;
  }

  private float lastRealTime;
  private float realDeltaTime;

  public void ReturnZako()
  {
    // Removes the model at once, without the death effects, and spawns whatever GameManager now
    // supplies.
    SingletonMonoBehaviour<GameManager>.getInstance().RetireBoss();

    Destroy(this.currentCharacterData._modelRoot);
    this.currentCharacterData = null;
    StartCoroutine(this.CharacterChangeInit());
  }


  public void OnBossBattle()
  {
    if (!GameManager._enemyStatus._isRetireBoss)
    {
      return;
    }

    SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AudioManager.SEList.btn);

    // During the 0.2 second gap the request only clears the flag, because NextMonsterWait is about
    // to spawn the next enemy.
    if (this.WaitingNextMonster)
    {
      GameManager._enemyStatus._isRetireBoss = false;
      return;
    }
    SingletonMonoBehaviour<GameManager>.getInstance().ReturnBoss();

    if (this.currentCharacterData != null)
    {
      Destroy(this.currentCharacterData._modelRoot);
    }
    this.currentCharacterData = null;
    StartCoroutine(this.CharacterChangeInit());
    // Restarts the 30 second timer for the returned enemy.
    this.BossTime = 30;
  }


  public void RefreshEnemyModel()
  {
    if (this.WaitingPopMonster)
    {
      return;
    }

    if (this.currentCharacterData != null)
    {
      Destroy(this.currentCharacterData._modelRoot);
    }
    this.currentCharacterData = null;
    StartCoroutine(this.CharacterChangeInit());
  }

  private void Skill2DamageEffect(NumberValue value)
  {
    if (this.currentCharacterData == null)
    {
      return;
    }

    // The effect is placed at a random offset of up to 1.5 units in x and y around (0, 1, 5),
    // local to EffectParent, and removed after 0.5 seconds.
    GameObject TapEffect = Instantiate(PrefTapEffect) as GameObject;
    TapEffect.transform.SetParent(EffectParent);
    Vector3 effectPosition = new Vector3(0, 1, 5);
    effectPosition.x += Random.Range(-1.5f, 1.5f);
    effectPosition.y += Random.Range(-1.5f, 1.5f);
    TapEffect.transform.localPosition = effectPosition;
    Destroy(TapEffect.gameObject, 0.5f);

    SingletonMonoBehaviour<AudioManager>.getInstance().PlayTapSE();
  }
}
