/*
 * Runs the battle loop as a singleton that owns static status blocks for currencies, player,
 * skills, enemy, allies, weapons, orbs, shop items, suspend data and boss treasure. InitAnyData
 * loads them or builds defaults, and Save writes them back. Taps, skills and purchases go through
 * damage and reward formulas that read ally abilities, orbs and active skills, change the blocks,
 * then call UpdateStatus to refresh button texts, affordability and names. Repeating invokes deal
 * ally damage twice a second and autosave every 30 seconds. OnApplicationPause and CalcSuspendGold
 * turn time away into offline gold and shorter cooldowns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameManager : SingletonMonoBehaviour<GameManager> {
    /// <summary>
    /// Used as the count of weapon ids (1 to 30), as the number of BS threshold constants read in
    /// GetStageWeapon, and also as the player skill maximum level in UpdatePlayerSkillStatus.
    /// </summary>
    private const int WEAPON_MAX_COUNT = 30;


    public bool isDebug;
    public bool isTapEnable;

    /// <summary>
    /// StartAllyAttackInterval deals ally damage only while this is false and isTapEnable is true.
    /// </summary>
    public bool isInitEnd = true;

    /// <summary>
    /// These blocks are static, so every caller reads and writes the same instances. InitAnyData,
    /// GotoTown and InitPlayerData replace some of them wholesale, so holding a reference across
    /// those calls leaves a stale object.
    /// </summary>
    public static BattleSystemStatus _systemStatus = new BattleSystemStatus();
    public static BattlePlayerStatus _playerStatus = new BattlePlayerStatus();
    public static BattlePlayerSkillStatus _playerSkillStatus = new BattlePlayerSkillStatus();
    public static BattleEnemyStatus _enemyStatus = new BattleEnemyStatus();
    public static BattleAllyStatus _allyStatus = new BattleAllyStatus();
    public static BattleWeaponStatus _weaponStatus = new BattleWeaponStatus();
    public static BattleOrbStatus _orbStatus = new BattleOrbStatus();
    public static TownReward _townReward = new TownReward();
    public static BattleShopItemStatus _shopItemStatus = new BattleShopItemStatus();
    private BattleManager battleManager;
    public static SuspendStatus _suspendStatus = new SuspendStatus();
    public static BossDropTreasure _bossDropTreasure = new BossDropTreasure();

    /// <summary>アクティブ化シグナル</summary>
    public static bool _isActiveSignal;

    /// <summary>
    /// Tracks running coroutines by name so they can be stopped and restarted as a group.
    /// StopAllCoroutine keeps the entries, so StartAllCoroutine can resume the same enumerators.
    /// RemoveCoroutine stops a group and forgets it.
    /// </summary>
    private Dictionary<string, List<IEnumerator>> _activecoroutineList = new Dictionary<string, List<IEnumerator>>();

    /// <summary>
    /// Starts true and becomes false only when a pause is seen. OnApplicationPause reads it on
    /// resume to tell a launch with no pause apart from a return from the background.
    /// </summary>
    private bool taskKillFlg = true;

    /// <summary>
    /// Invoked with each hit dealt by skill B's auto-tap loop in StartSkillActionB.
    /// </summary>
    public static Action<NumberValue> _skill02DamageCallback = null; // コールバック処理

    /// <summary>
    /// Invoked with the ally id when LevelUpAlly unlocks an ally, and for ids 19 and 20 by
    /// DebugGetAllAllyMaxLevel.
    /// </summary>
    public static Action<int> _allyUnlockCallback = null; // コールバック処理


    /// <summary>
    /// 保存
    /// </summary>
    public void Save() {
        // Writes each persisted block, then flushes PlayerPrefs. _townReward is not in this list,
        // so it is recomputed on each GotoTown rather than restored.
        SaveDataManager.Save(_systemStatus);
        SaveDataManager.Save(_playerStatus);
        SaveDataManager.Save(_playerSkillStatus);
        SaveDataManager.Save(_enemyStatus);
        SaveDataManager.Save(_allyStatus);
        SaveDataManager.Save(_weaponStatus);
        SaveDataManager.Save(_orbStatus);
        SaveDataManager.Save(_suspendStatus);
        SaveDataManager.Save(_shopItemStatus);
        SaveDataManager.Save(_bossDropTreasure);
        PlayerPrefs.Save();
    }

    private void AddCoroutine(string key, IEnumerator value) {
        // Creates the list on first use of a key. Later calls with the same key append, so one key
        // can hold several coroutines.
        if (!_activecoroutineList.ContainsKey(key)) {
            _activecoroutineList.Add(key, new List<IEnumerator>());
        }

        _activecoroutineList[key].Add(value);
    }

    private void RemoveCoroutine(string key) {
        if (_activecoroutineList.ContainsKey(key)) {
            // Stops every coroutine stored under the key before dropping the entry. An unknown key
            // does nothing.
            foreach (IEnumerator item in _activecoroutineList[key]) {
                StopCoroutine(item);
            }

            _activecoroutineList.Remove(key);
        }
    }


    /// <summary>
    /// 保持しているコルーチンをアクティブ状態に戻します。
    /// </summary>
    private void StartAllCoroutine() {
        // Restarts the stored enumerators. Unity continues an IEnumerator from where it last
        // yielded. CheckSkillTime measures elapsed time with DateTime.Now, so time spent stopped
        // still counts once it resumes.
        foreach (List<IEnumerator> coroutines in _activecoroutineList.Values) {
            foreach (IEnumerator i in coroutines) {
                StartCoroutine(i);
            }
        }
    }

    /// <summary>保持しているコルーチンをサスペンド状態にします。</summary>
    private void StopAllCoroutine() {
        // Stops the coroutines without clearing the dictionary, so StartTimer can bring the same
        // ones back.
        foreach (List<IEnumerator> coroutines in _activecoroutineList.Values) {
            foreach (IEnumerator i in coroutines) {
                StopCoroutine(i);
            }
        }
    }

    /// <summary>タイマー再開</summary>
    public static void StartTimer() {
        getInstance().StartAllCoroutine();
    }

    /// <summary>タイマー停止</summary>
    public static void StopTimer() {
        getInstance().StopAllCoroutine();
    }


    /// <summary>
    /// シーン移動
    /// </summary>
    /// <param name="sceneName"></param>
    public void GotoScene(string sceneName) {
        // Before leaving the scene, the current enemy is settled. On the boss slot (zako 11) the
        // boss is always retired, which puts the player back on zako 10 of the same stage.
        // Otherwise a dead zako advances by one. Then the suspend snapshot and a full save are
        // written.
        if (_enemyStatus._zakoCount == 11) {
            RetireBoss();
        }
        else {
            if (_enemyStatus._status._isDead) {
                GotoNextZako(1);
            }
        }

        SuspendIntervalSave();
        // Application.LoadLevel is Unity's older scene-loading call; the save above has already
        // been flushed at this point.
        Application.LoadLevel(sceneName);
    }

    /// <summary>アリーＤＰＳの計算</summary>
    private NumberValue GetAllyAttackDamage() {
        // Builds the ally damage per second. Each unlocked ally adds its power times (1 + its own
        // DPS ability percent / 100). The sum is then scaled by orb A, the ally AllDamage percent,
        // skill D and, on the boss slot, BossDamage. Example: allies of power 100 (DPS +20%) and
        // 50 give 120 + 50 = 170. Orb A unlocked at 10 gives 187.
        NumberValue allyDps = new NumberValue(0, 0);
        foreach (AllyStatus ally in _allyStatus._allyList.Where(c => c._isUnlock == true)) {
            NumberValue dps = ally._master._power.Clone();
            double damageUp = GetStatusUpPar(ally._master._id, AllySkill.SkillType.DPS) * 0.01;
            dps.Multiplied(1 + damageUp);
            allyDps.Plus(dps);
        }

        Dictionary<AllySkill.SkillType, double> allyUpDic = AllyStatusUpPar();
        allyDps.Multiplied(1 + GetOrbValue(OrbDataMaster.ORBTYPE.A));
        allyDps.Multiplied(1 + allyUpDic[AllySkill.SkillType.AllDamage] * 0.01);

        // GetSkillPoint returns 0 while skill D is inactive. The ≥ 1 check keeps an inactive skill
        // from zeroing the result; when active, the skill value is a direct multiplier.
        float skillDValue = GetSkillPoint(PlayerSkillDataMaster.SKILLTYPE.D);
        if (skillDValue >= 1) {
            allyDps.Multiplied(GetSkillPoint(PlayerSkillDataMaster.SKILLTYPE.D));
        }

        if (_enemyStatus._zakoCount == 11) {
            allyDps.Multiplied(1 + allyUpDic[AllySkill.SkillType.BossDamage] * 0.01);
        }

        return allyDps;
    }

    /// <summary> オーブ倍率 </summary>
    private double GetOrbValue(OrbDataMaster.ORBTYPE orbType) {
        // First throws if no orb of that type exists. A locked orb contributes 0. An unlocked orb
        // turns its percent into a fraction, e.g. 25 becomes 0.25.
        OrbStatus orb = _orbStatus._orbList.First(c => c._master._orbType == orbType);
        return (orb._isUnlock ? orb._master._orbValue : 0) * 0.01;
    }

    /// <summary>
    /// 敵の交代
    /// </summary>
    public CharacterTmp ChangeEnemy() {
        // Gets the next enemy from CharacterManager and records its monster id in the enemy
        // status, so the saved enemy matches the one shown.
        CharacterTmp chara = Singleton<CharacterManager>.Instance.GetCharacterData();
        _enemyStatus._id = chara._monsterId;
        return chara;
    }

    /// <summary>プレイヤーレベルアップ</summary>
    /// <param name="levelUpCount">レベルアップ回数</param>
    public void LevelUpPlayer(int levelUpCount) {
        SingletonMonoBehaviour<AudioManager>.getInstance().PlaySE(AudioManager.SEList.LevUP);
        // The cost charged is the current level's single _levelUpCost, taken once whatever
        // levelUpCount is. InitPlayerData then replaces _playerStatus with a fresh object for the
        // new level, and UpdateStatus refills the derived fields.
        _systemStatus._gold.Minus(_playerStatus._playerData._levelUpCost);
        InitPlayerData(_playerStatus._playerData._level + levelUpCount);
        UpdateStatus();
    }

    /// <summary>プレイヤースキルアップデート</summary>
    /// <param name="updateSkillType">アップデートスキルタイプ</param>
    /// <param name="levelUpCount">アップデートしたいレベル</param>
    public void LevelUpPlayerSkill(PlayerSkillDataMaster.SKILLTYPE updateSkillType, int levelUpCount) {
        // First throws if the skill type was never initialized; InitAnyData and GotoTown create
        // all five types A to E.
        SkillStatus skillstatus = _playerSkillStatus._playerSkillDataList.First(c => c._skillMasterData._skillType == updateSkillType);
        if (!skillstatus._isUnlock) {
            SingletonMonoBehaviour<AudioManager>.getInstance().PlaySE(AudioManager.SEList.aquireItem);
            skillstatus._isUnlock = true;
            _systemStatus._gold.Minus(skillstatus._skillMasterData._unlockCost);
        }
        else {
            SingletonMonoBehaviour<AudioManager>.getInstance().PlaySE(AudioManager.SEList.LevUP);
            _systemStatus._gold.Minus(skillstatus._skillMasterData._levelUpCost);
            // The skill level goes up by levelUpCount from the current master level. Unlocking costs the
            // unlock price and keeps the level.
            InitPlayerSkillData(updateSkillType, _playerSkillStatus._playerSkillDataList.First(c => c._skillMasterData._skillType == updateSkillType)._skillMasterData._level + levelUpCount);
        }

        // Refreshes all derived state so buttons reflect the new gold and level.
        UpdateStatus();
    }

    /// <summary>アリーレベルアップ</summary>
    public void LevelUpAlly(int id, int levelUpCount) {
        // An ally moves through three stages. Locked allies are unlocked at level 1 for their
        // level-up cost. When _isAbilityUnlock is false, the next ability is bought. Otherwise the
        // level rises by one. UpdateAllyStatus sets _isAbilityUnlock, which decides whether the
        // ability branch is taken.
        AllyStatus ally = _allyStatus._allyList.First(c => c._master._id == id);

        if (!ally._isUnlock) {
            SingletonMonoBehaviour<AudioManager>.getInstance().PlaySE(AudioManager.SEList.aquireItem);
            ally._isUnlock = true;
            _systemStatus._gold.Minus(ally._master._levelUpCost);
            InitAllyData(id, 1);

            if (_allyUnlockCallback != null) {
                // Fires only on the first unlock, not on ability purchases or level-ups.
                _allyUnlockCallback(id);
            }
        }
        else {
            if (!ally._isAbilityUnlock) {
                SingletonMonoBehaviour<AudioManager>.getInstance().PlaySE(AudioManager.SEList.aquireItem);
                ally._isAbilityUnlock = true;

                // The count of true flags gives the index of the next ability, so both the cost
                // and the flag set use the same slot. Example: with two abilities bought, cost [2]
                // is charged and flag [2] becomes true. This relies on flags being set in order
                // from the front.
                NumberValue allyUnlockAbilityCost = ally._master._unlockAbilityCost[ally._unlockAbilityList.Count(c => c == true)];
                ally._unlockAbilityList[ally._unlockAbilityList.Count(c => c == true)] = true;
                _systemStatus._gold.Minus(allyUnlockAbilityCost);
            }
            else {
                SingletonMonoBehaviour<AudioManager>.getInstance().PlaySE(AudioManager.SEList.LevUP);
                _systemStatus._gold.Minus(ally._master._levelUpCost);
                // Always advances exactly one master level from the current one.
                InitAllyData(id, ally._master._level + 1);
            }
        }

        UpdateStatus();
    }

    /// <summary>オーブレベルアップ</summary>
    public void LevelUpOrb(OrbDataMaster.ORBTYPE type, int levelUpCount) {
        // Orbs are paid from _systemStatus._orb, the medal currency, not gold. Unlocking and
        // levelling both charge _levelUpCost, and only levelling moves to a higher master row.
        OrbStatus orb = _orbStatus._orbList.First(c => c._master._orbType == type);

        if (!orb._isUnlock) {
            SingletonMonoBehaviour<AudioManager>.getInstance().PlaySE(AudioManager.SEList.aquireItem);
            _systemStatus._orb.Minus(orb._master._levelUpCost);
            orb._isUnlock = true;
        }
        else {
            SingletonMonoBehaviour<AudioManager>.getInstance().PlaySE(AudioManager.SEList.LevUP);
            _systemStatus._orb.Minus(orb._master._levelUpCost);
            InitOrbData(type, orb._master._level + levelUpCount);
        }

        UpdateStatus();
    }

    /// <summary>次のステージへ</summary>
    /// <param name="zakoCount">進むザコ<para>1</para></param>
    public void GotoNextZako(int zakoCount) {
        // While retired from a boss, the player stays on zako 10 of the same stage, and the step
        // size is ignored. ReturnBoss clears the flag first, so its step from 10 lands on 11, the
        // boss slot.
        if (_enemyStatus._isRetireBoss) {
            _enemyStatus._zakoCount = 10;
            InitEnemyData(_enemyStatus._stageCount, _enemyStatus._zakoCount);
        }
        else {
            int nextZako = _enemyStatus._zakoCount + zakoCount;

            // Zako slots run 1 to 11, and 12 rolls over to the next stage at slot 1. Example: zako
            // 10 + 1 = 11 stays on the stage (boss). Zako 11 + 1 = 12 gives stage + 12/12 = stage
            // + 1 and slot 1. The treasure choice is cleared only on that rollover.
            InitEnemyData(_enemyStatus._stageCount + nextZako / 12, nextZako >= 12 ? 1 : nextZako % 12);
            if (nextZako / 12 >= 1) {
                _bossDropTreasure._boxType = -1;
                _bossDropTreasure._reword = -1;
            }
        }
    }

    /// <summary>ボスから撤退</summary>
    public void RetireBoss() {
        // Sets the retire flag before advancing so GotoNextZako takes its retire branch.
        _enemyStatus._isRetireBoss = true;
        GotoNextZako(1);
    }

    /// <summary>ボス復活</summary>
    public void ReturnBoss() {
        _enemyStatus._isRetireBoss = false;
        GotoNextZako(1);
    }


    /// <summary>ゴールドを算出</summary>
    private void GetGoldCount() {
        // Awards gold only once the enemy is dead. DirectAttack runs this only when the enemy was
        // alive before the hit, so each kill pays once.
        if (_enemyStatus._status._isDead) {
            Dictionary<AllySkill.SkillType, double> allyUpDic = AllyStatusUpPar();

            // The boss slot uses the stage's boss drop instead of the normal drop. Clone keeps the
            // master values unchanged.
            NumberValue goldCount = _enemyStatus._stageMaster._drop.Clone();
            if (_enemyStatus._zakoCount == 11) {
                goldCount = _enemyStatus._stageMaster._bossDrop.Clone();
            }

            // Multipliers stack. Example: drop 10, shop item 1 (+0.3) gives 13. An ally DropGold
            // of 50% gives 19.5. Skill E adds its value while active and 0 otherwise.
            goldCount.Multiplied(1 + GetGoldUpPer());
            goldCount.Multiplied(1 + allyUpDic[AllySkill.SkillType.DropGold] * 0.01);


            goldCount.Multiplied(1 + GetSkillPoint(PlayerSkillDataMaster.SKILLTYPE.E));

            // The reward is floored at 1, so a kill never pays less than one gold.
            if (goldCount.CompareIsLess(new NumberValue(1f))) {
                goldCount = new NumberValue(1f);
            }

            GetGold(goldCount);
        }
    }

    /// <summary>
    /// Adds fixed bonuses for unlocked shop items 1 to 4: 0.3, 0.7, 1.5 and 2.5. All four unlocked
    /// sum to 5.0, a 6× gold multiplier in GetGoldCount. Other item ids add nothing.
    /// </summary>
    private float GetGoldUpPer() {
        float ret = 0f;

        foreach (ShopItemStatus item in _shopItemStatus.statusList) {
            if (item._isUnlock) {
                if (item._itemId == 1) {
                    ret += 0.3f;
                }

                if (item._itemId == 2) {
                    ret += 0.7f;
                }

                if (item._itemId == 3) {
                    ret += 1.5f;
                }

                if (item._itemId == 4) {
                    ret += 2.5f;
                }
            }
        }


        return ret;
    }

    /// <summary>ボス討伐ようのドロップ素材</summary>
    public NumberValue GetBossTreasureBox(int boxNo) {
        ConstGameData info = SingletonMonoBehaviour<ConstGameData>.getInstance();

        // Material starts from the stage's normal zako HP and is divided by a per-box constant.
        // Boxes 4 and 5 share the TM4 divisor. Any other box number keeps the full HP. The divisor
        // is cast to int.
        NumberValue addMaterial = _enemyStatus._stageMaster._hp.Clone();
        bool gotNewWeapon = true;
        if (boxNo == 1) {
            addMaterial.Divided((int)info.GetValuePower(ConstGameData.CONSTDATA.TM1));
        }
        else if (boxNo == 2) {
            addMaterial.Divided((int)info.GetValuePower(ConstGameData.CONSTDATA.TM2));
        }
        else if (boxNo == 3) {
            addMaterial.Divided((int)info.GetValuePower(ConstGameData.CONSTDATA.TM3));
        }
        else if (boxNo == 4) {
            addMaterial.Divided((int)info.GetValuePower(ConstGameData.CONSTDATA.TM4));
        }
        else if (boxNo == 5) {
            addMaterial.Divided((int)info.GetValuePower(ConstGameData.CONSTDATA.TM4));
            // Only box 5 tries for a stage weapon. The other boxes keep gotNewWeapon true, so only
            // box 5 can double.
            gotNewWeapon = GetStageWeapon();
        }

        // The result is floored at 1 before doubling, so the smallest payout is 1, or 2 when box 5
        // gives no new weapon.
        if (addMaterial.CompareIsLess(new NumberValue(1f))) {
            addMaterial = new NumberValue(1f);
        }

        // When GetStageWeapon reports the weapon was already held, the material is doubled in its
        // place.
        if (!gotNewWeapon) {
            addMaterial.Multiplied(2d);
        }

        GetMaterial(addMaterial);

        return addMaterial;
    }

    /// <summary>放置ゴールドを取得</summary>
    public NumberValue GetSuspendGold() {
        // Credits the gold computed earlier by CalcSuspendGold and clears the pending flag. The
        // returned object is the same one stored in _suspendStatus.
        GetGold(_suspendStatus._suspendGold);
        _suspendStatus._isSuspendGoldGet = false;
        return _suspendStatus._suspendGold;
    }

    /// <summary>飛び級ゴールドを取得</summary>
    public NumberValue GetFlyingGold() {
        // The reward is the FTG constant times the current stage's normal drop, added to gold at
        // once.
        NumberValue flyingGold = new NumberValue(ConstGameData.CONSTDATA.FTG);
        flyingGold.Multiplied(_enemyStatus._stageMaster._drop);
        GetGold(flyingGold);
        return flyingGold;
    }

    /// <summary>
    /// RTボーナスゴールドを取得
    /// </summary>
    /// <param name="rtbn">　RTボーナス【1】～【6】</param>
    public NumberValue GetBonusGold(int rtbn) {
        NumberValue bonusGold;
        // Values 1 to 5 pick RTB1 to RTB5. Any other value, including 6, 0 or a negative, falls to
        // RTB6. The chosen constant is scaled by the stage drop like GetFlyingGold.
        if (rtbn == 1) {
            bonusGold = new NumberValue(ConstGameData.CONSTDATA.RTB1);
        }
        else if (rtbn == 2) {
            bonusGold = new NumberValue(ConstGameData.CONSTDATA.RTB2);
        }
        else if (rtbn == 3) {
            bonusGold = new NumberValue(ConstGameData.CONSTDATA.RTB3);
        }
        else if (rtbn == 4) {
            bonusGold = new NumberValue(ConstGameData.CONSTDATA.RTB4);
        }
        else if (rtbn == 5) {
            bonusGold = new NumberValue(ConstGameData.CONSTDATA.RTB5);
        }
        else {
            bonusGold = new NumberValue(ConstGameData.CONSTDATA.RTB6);
        }

        bonusGold.Multiplied(_enemyStatus._stageMaster._drop);
        GetGold(bonusGold);
        
        return bonusGold;
    }


    /// <summary>ステージ武器　入手</summary>
    private bool GetStageWeapon() {
        // Reads one threshold per weapon id from the consecutive CONSTDATA members starting at
        // BS1, so those members must stay contiguous in the enum.
        int stage = _enemyStatus._stageCount;
        Dictionary<int, long> weaponData = new Dictionary<int, long>();
        for (int i = 0; i < WEAPON_MAX_COUNT; i++) {
            ConstGameData.CONSTDATA set = ConstGameData.CONSTDATA.BS1 + i;
            weaponData.Add(i + 1, SingletonMonoBehaviour<ConstGameData>.getInstance().GetValuePower(set));
        }

        // Weapon stage thresholds come from CONSTDATA members BS1 to BS30, keyed 1 to 30. Only ids up
        // to 28 can drop, and the chosen one is the highest id whose threshold is at or below the
        // current stage. Last throws if no threshold is reached.
        KeyValuePair<int, long> getWeaponData = weaponData.Where(c => c.Key <= 28).Last(c => c.Value <= stage);

        // First throws if the weapon list lacks that id; InitAnyData creates ids 1 to 30.
        WeaponStatus weaponStatus = _weaponStatus._weaponList.First(c => c._master._id == getWeaponData.Key);

        // Type 1 marks a weapon already held in this run. Returning false tells GetBossTreasureBox
        // to double the material.
        if (weaponStatus._type == 1) {
            return false;
        }

        GetWeapon(getWeaponData.Key);
        return true;
    }

    private void GetWeapon(int weaponId) {
        // Equips only a weapon with a higher id than the current one, so a lower id found by
        // GetStageWeapon changes nothing. The new weapon becomes current, gets type 1, and is
        // active and unlocked.
        if (_weaponStatus._currentWeaponId < weaponId) {
            SingletonMonoBehaviour<AudioManager>.getInstance().PlaySE(AudioManager.SEList.aquireItem);
            _weaponStatus._currentWeaponId = weaponId;
            _weaponStatus._weaponList.First(c => c._master._id == weaponId)._type = 1;
            WeaponStatus weapon = _weaponStatus._weaponList.First(c => c._master._id == weaponId);
            weapon._isActive = true;
            weapon._isUnlock = true;
        }
    }

    


    /// <summary>
    /// ダメージ ゴールド 経験値
    /// </summary>
    public void DirectAttack(NumberValue value) {

        // Damage on a dead enemy is ignored. Death is decided by comparing HP with the damage
        // before subtracting it. The HP fraction is current over max, and gold is settled right
        // after.
        if (!_enemyStatus._status._isDead) {
            _enemyStatus._status._isDead = _enemyStatus._status._currentHp.CompareIsLess(value);
            _enemyStatus._status._currentHp.Minus(value);
            _enemyStatus._status._hpPercentage = _enemyStatus._status._currentHp.CalcDiv(_enemyStatus._status._maxHp);
            GetGoldCount();
        }
    }






    /// <summary> タップ攻撃 </summary>
    public void TapDamageAction(bool isTouch = true) {
        // Only touch-driven hits can crit. Calls with isTouch false, such as programmatic taps,
        // always do normal damage. The computed damage is stored in the enemy status for display
        // before it is applied.
        if (!_enemyStatus._status._isDead) {
            EnemyStatus status = _enemyStatus._status;

            if (isTouch) {
                status._isCritical = CriticalCheck();
            }
            else {
                status._isCritical = false;
            }

            status._damage = CalcAttackDamage(status._isCritical);

            DirectAttack(status._damage);
        }
    }

    /// <summary>全てのスキルを起動する</summary>
    private void PlayAllSkillAction() {
        // Time between the last pause and resume is taken off each running cooldown. Example: 100
        // s left and 30 s away leaves 70 s. Old CheckSkillTime coroutines are removed first, so
        // each skill has one fresh timer.
        TimeSpan diffTime = _suspendStatus._suspendResumeTime - _suspendStatus._suspendPauseTime;
        RemoveCoroutine("CheckSkillTime");
        foreach (SkillStatus status in _playerSkillStatus._playerSkillDataList) {
            if (status._currentCoolDownTime > 0) {
                // The clamp keeps the cooldown between 0 and the orb-D-reduced full cooldown.
                // Example: cooltime 200 and orb D at 20% caps it at 160.
                status._currentCoolDownTime = Mathf.Clamp(
                    status._currentCoolDownTime - (float)diffTime.TotalSeconds, 0, status._skillMasterData._coolTime * (1 - GetCoolDownShortCutPar()));
            }

            IEnumerator coroutine = CheckSkillTime(status);
            StartCoroutine(coroutine);
            AddCoroutine("CheckSkillTime", coroutine);
        }
    }

    /// <summary>プレイヤースキルアクション</summary>
    public void PlayerSkillAction(PlayerSkillDataMaster.SKILLTYPE skillType, bool isTouch) {
        // Skill A is instant: auto-tap damage times the skill value, with an active time of one
        // second. B starts a 30-second auto-tap loop. C, D and E only set 30 seconds of active
        // time, which GetSkillPoint reads in CriticalCheck, GetAllyAttackDamage and GetGoldCount.
        SkillStatus status = _playerSkillStatus._playerSkillDataList.First(c => c._skillMasterData._skillType == skillType);
        switch (skillType) {
            case PlayerSkillDataMaster.SKILLTYPE.A:
                status._currentActiveTime = 0;
                NumberValue value = GetAutoTapDamage();
                value.Multiplied(status._skillMasterData._skillValue);
                status._currentActiveTime = 1;
                DirectAttack(value);
                break;
            case PlayerSkillDataMaster.SKILLTYPE.B: {
                status._currentActiveTime = 30;
                IEnumerator coroutine = StartSkillActionB(status);
                StartCoroutine(coroutine);
                AddCoroutine("StartSkillActionB", coroutine);
            }
                break;
            case PlayerSkillDataMaster.SKILLTYPE.C:
                status._currentActiveTime = 30;
                break;
            case PlayerSkillDataMaster.SKILLTYPE.D:
                status._currentActiveTime = 30;
                break;
            case PlayerSkillDataMaster.SKILLTYPE.E:
                status._currentActiveTime = 30;
                break;
        }

        // A cooldown is set here only when isTouch is false. With isTouch true, the status keeps
        // whatever cooldown it already has.
        if (!isTouch) {
            status._currentCoolDownTime = status._skillMasterData._coolTime * (1 - GetCoolDownShortCutPar());
        }

        // Each activation adds another timer under the same key, so PlayAllSkillAction later stops
        // and replaces all of them.
        IEnumerator coroutine2 = CheckSkillTime(status);
        StartCoroutine(coroutine2);
        AddCoroutine("CheckSkillTime", coroutine2);
    }

    private float GetCoolDownShortCutPar() {
        // Returns orb D's percent as a fraction, or 0 while locked. Cooldowns are multiplied by
        // one minus this value.
        OrbStatus orb = _orbStatus._orbList.First(c => c._master._orbType == OrbDataMaster.ORBTYPE.D);
        return (orb._isUnlock ? orb._master._orbValue : 0) * 0.01f;
    }

    /// <summary>スキル経過時間チェック</summary>
    private IEnumerator CheckSkillTime(SkillStatus status) {
        // 現在のスキル稼働、クールタイムを取得
        float coolDownTime = status._currentCoolDownTime;
        // Both times are snapshotted at start and decremented by wall-clock time since then, not
        // frame time. Example: active 30 and cooldown 120, after 45 s gives active 0 and cooldown
        // 75. The loop ends when both reach 0.
        float activeTime = status._currentActiveTime;

        // 現在時刻
        DateTime nowTime = DateTime.Now;

        while (status._currentActiveTime > 0 || status._currentCoolDownTime > 0) {
            yield return null;
            TimeSpan deltaTime = DateTime.Now - nowTime;
            status._currentActiveTime = Mathf.Max(0, activeTime - (float)deltaTime.TotalSeconds);
            status._currentCoolDownTime = Mathf.Max(0, coolDownTime - (float)deltaTime.TotalSeconds);
        }


        // Both values are zeroed on exit so callers never see a small leftover.
        status._currentActiveTime = 0;
        status._currentCoolDownTime = 0;
    }


    /// <summary>スキルBの処理</summary>
    private IEnumerator StartSkillActionB(SkillStatus status) {
        // The value is hits per second, so the interval is its inverse. Example: 5 gives one hit
        // every 0.2 s. The loop stops once CheckSkillTime brings the active time to 0.
        float time = 1 / status._skillMasterData._skillValue;
        // オートタップ処理
        while (status._currentActiveTime > 0) {
            yield return new WaitForSeconds(time);
            // Ticks while taps are disabled wait without dealing damage, but the skill's active
            // time still runs down.
            if (getInstance().isTapEnable) {
                NumberValue value = GetAutoTapDamage();
                DirectAttack(value);
                if (_skill02DamageCallback != null) {
                    _skill02DamageCallback(value);
                }
            }
        }
    }



    /// <summary> SKILLタイプに準じて、ゲットスキル倍率 </summary>
    private float GetSkillPoint(PlayerSkillDataMaster.SKILLTYPE type) {
        // Returns the skill's value only while its active time is above 0, and 0 otherwise.
        // Callers treat that 0 as "no effect".
        SkillStatus status = _playerSkillStatus._playerSkillDataList.First(c => c._skillMasterData._skillType == type);
        float ret = 0;
        if (status._currentActiveTime > 0) {
            ret = status._skillMasterData._skillValue;
        }
        return ret;
    }

    /// <summary>
    /// クリチカル判定
    /// </summary>
    private bool CriticalCheck() {
        Dictionary<AllySkill.SkillType, double> allyUpDic = AllyStatusUpPar();
        double allyCritical = allyUpDic[AllySkill.SkillType.CriticalChance];
        double skillCritical = GetSkillPoint(PlayerSkillDataMaster.SKILLTYPE.C);

        // The chance is in percent: a base 1, plus the ally CriticalChance sum, plus skill C's
        // value while active. Example: allies at 4 with C inactive give a 5% chance against a 0 to
        // 100 roll.
        double criticalPer = 1 + allyCritical + skillCritical;


        double ret = UnityEngine.Random.Range(0f, 100f);
        return 0 <= ret && ret <= criticalPer;
    }

    private double OrbTotalDamageUpPar() {
        double ret = 0;
        // Sums damageValue over unlocked orbs as a fraction. Example: orbs at 10 and 15 give 0.25.
        // The ternary inside never yields 0 because the Where already filters locked orbs.
        foreach (OrbStatus orb in _orbStatus._orbList.Where(c => c._isUnlock)) {
            double par = orb._isUnlock ? orb._master._damageValue : 0;
            ret += par * 0.01;
        }

        return ret;
    }

    /// <summary>アリースキル倍率計算</summary>
    private Dictionary<AllySkill.SkillType, double> AllyStatusUpPar() {
        // Every SkillType key starts at 0, so callers can index any type without a missing-key
        // exception.
        Dictionary<AllySkill.SkillType, double> ret = new Dictionary<AllySkill.SkillType, double>();
        foreach (object e in Enum.GetValues(typeof(AllySkill.SkillType))) {
            ret.Add((AllySkill.SkillType)e, 0);
        }

        foreach (AllyStatus ally in _allyStatus._allyList) {
            // An ally's active abilities are the first N entries of its skill list, where N is the
            // number of true flags. Entries whose unlock level is above the ally's current level
            // are left out. The _skillPar values of each type are summed across all allies.
            int cnt = ally._unlockAbilityList.Count(c => c == true);
            IEnumerable<AllySkill> activeSkills = ally._skillMaster._skillList.Take(cnt)
                .Where(c => c._unlockLevel <= ally._master._level);

            foreach (object e in Enum.GetValues(typeof(AllySkill.SkillType))) {
                AllySkill.SkillType type = (AllySkill.SkillType)e;
                ret[type] += activeSkills.Where(c => c._skillType == type).Sum(c => c._skillPar);
            }
        }


        return ret;
    }

    /// <summary>
    /// Unlike AllyStatusUpPar, this covers one ally and does not filter by unlock level. Returns 0
    /// for an unknown id or when no bought ability has the type.
    /// </summary>
    private double GetStatusUpPar(int allyId, AllySkill.SkillType type) {
        double statusUpPar = 0;

        if (_allyStatus._allyList.Any(c => c._master._id == allyId)) {
            AllyStatus allyStatus = _allyStatus._allyList.First(c => c._master._id == allyId);
            int unlockCount = allyStatus._unlockAbilityList.Count(c => c == true);
            IEnumerable<AllySkill> unlockSkill = allyStatus._skillMaster._skillList.Take(unlockCount);

            if (unlockSkill.Any(c => c._skillType == type)) {
                foreach (AllySkill skill in unlockSkill.Where(c => c._skillType == type)) {
                    statusUpPar += skill._skillPar;
                }
            }
        }

        return statusUpPar;
    }

    /// <summary>攻撃ダメージ計算</summary>
    private NumberValue CalcAttackDamage(bool isCritical) {
        // A critical hit's multiplier is the CD constant, plus the ally CriticalDamage fraction,
        // plus orb B's fraction. A normal hit uses 1. Either way the base is GetAutoTapDamage.
        Dictionary<AllySkill.SkillType, double> allyUpDic = AllyStatusUpPar();
        double criticalMulti = 1;
        if (isCritical) {
            long criticalBase = SingletonMonoBehaviour<ConstGameData>.getInstance().GetValuePower(ConstGameData.CONSTDATA.CD);
            double allyCritical = allyUpDic[AllySkill.SkillType.CriticalDamage] * 0.01;
            criticalMulti = criticalBase + allyCritical + GetOrbValue(OrbDataMaster.ORBTYPE.B);
        }

        NumberValue damage = GetAutoTapDamage();
        damage.Multiplied(criticalMulti);

        return damage;
    }

    /// <summary>
    /// Caches tap damage for display. UpdateStatus calls this last, after weapon and player data
    /// are current.
    /// </summary>
    private void UpdatePlayerTapDamageDPS() {
        _playerStatus._allTapDamage = GetAutoTapDamage();
    }

    /// <summary>
    /// Player power is scaled by (1 + orb sum + ally TapDamage), then the current weapon's power is
    /// added flat, then everything is scaled by (1 + AllDamage, plus BossDamage on slot 11).
    /// Example: 100 × 1.5 = 150, plus weapon 50 = 200, times 1.1 = 220.
    /// </summary>
    private NumberValue GetAutoTapDamage() {
        Dictionary<AllySkill.SkillType, double> allyUpDic = AllyStatusUpPar();
        double allDamagePar = allyUpDic[AllySkill.SkillType.AllDamage] * 0.01;
        double tapDamagePar = allyUpDic[AllySkill.SkillType.TapDamage] * 0.01;
        if (_enemyStatus._zakoCount == 11) {
            allDamagePar += allyUpDic[AllySkill.SkillType.BossDamage] * 0.01;
        }

        NumberValue allDamage = _playerStatus._playerData._power.Clone();
        allDamage.Multiplied(1.0 + OrbTotalDamageUpPar() + tapDamagePar);
        // First throws if the current weapon id is missing from the list. The weapon power is read
        // directly, not cloned, so Plus must leave its argument unchanged.
        NumberValue weaponValue = _weaponStatus._weaponList.First(c => c._master._id == _weaponStatus._currentWeaponId)._master._power;
        allDamage.Plus(weaponValue);
        allDamage.Multiplied(1.0 + allDamagePar);
        return allDamage;
    }

    /// <summary>
    /// Clears active durations only; cooldowns stay, so InitAnyData ends buffs without refreshing
    /// cooldowns.
    /// </summary>
    private void PlayerSkillActiveTimeAllReset() {
        foreach (SkillStatus status in _playerSkillStatus._playerSkillDataList) {
            status._currentActiveTime = 0;
        }
    }

    /// <summary>
    /// Clears both timers. GotoTown uses this so the new run starts with every skill ready.
    /// </summary>
    private void PlayerSkillAllReset() {
        foreach (SkillStatus status in _playerSkillStatus._playerSkillDataList) {
            status._currentActiveTime = 0;
            status._currentCoolDownTime = 0;
        }
    }

    /// <summary>ゴールド加算</summary>
    /// <param name="gold">計算用変数</param>
    private void GetGold(NumberValue gold) {
        // Each gold gain triggers a full UpdateStatus, so every gain refreshes all affordability
        // flags.
        SingletonMonoBehaviour<AudioManager>.getInstance().PlaySE(AudioManager.SEList.getCoin);
        _systemStatus._gold.Plus(gold);
        UpdateStatus();
    }

    /// <summary>素材加算</summary>
    /// <param name="material">計算用変数</param>
    private void GetMaterial(NumberValue material) {
        SingletonMonoBehaviour<AudioManager>.getInstance().PlaySE(AudioManager.SEList.getCoin);
        _systemStatus._material.Plus(material);
        UpdateStatus();
    }

    /// <summary>オーブ加算</summary>
    /// <param name="orb">計算用変数</param>
    private void GetOrb(NumberValue orb) {
        // Unlike GetGold and GetMaterial, no sound is played.
        _systemStatus._orb.Plus(orb);
        UpdateStatus();
    }

    public void SetStoreItem(int id, bool isEnable) {
        // Unknown ids are ignored rather than added.
        if (_shopItemStatus.statusList.Any(c => c._itemId == id)) {
            ShopItemStatus item = _shopItemStatus.statusList.First(c => c._itemId == id);
            item._isUnlock = isEnable;
        }
    }

    /// <summary>
    /// Returns only the bonus part (power × (AllDamage + TapDamage)), without the base power,
    /// weapon or boss bonus. UpdatePlayerStatus adds it to base power for display.
    /// </summary>
    private NumberValue AllyAbilityToPlayerTapDamage() {
        Dictionary<AllySkill.SkillType, double> allyUpDic = AllyStatusUpPar();
        NumberValue tapDamage = _playerStatus._playerData._power.Clone();

        double tapUp = allyUpDic[AllySkill.SkillType.AllDamage] * 0.01;
        tapUp += allyUpDic[AllySkill.SkillType.TapDamage] * 0.01;

        tapDamage.Multiplied(tapUp);


        return tapDamage;
    }

    private NumberValue OrbToPlayerTapDamage() {
        // NumberValueからデュプリケートを行い、returnのみでDPSを変更しないようにしている。
        NumberValue tapDamage = _playerStatus._playerData._power.Clone();
        // Like the ally bonus above, only the orb share of player power is returned.
        tapDamage.Multiplied(OrbTotalDamageUpPar());
        return tapDamage;
    }

    public void DebugAddGold() {
        _systemStatus._gold.Plus(new NumberValue(10, -2041));
        UpdateStatus();
    }

    public void DebugAddOrb() {
        _systemStatus._orb.Plus(new NumberValue(10, -2041));
        UpdateOrbStatus();
    }

    public void DebugGetAllWeapon() {
        for (int i = 1; i <= WEAPON_MAX_COUNT; i++) {
            _weaponStatus._weaponList.First(c => c._master._id == i)._type = 1;
            WeaponStatus weapon = _weaponStatus._weaponList.First(c => c._master._id == i);
            weapon._isActive = true;
            weapon._isUnlock = true;
        }

        _weaponStatus._currentWeaponId = WEAPON_MAX_COUNT;
        UpdateStatus();
    }

    public void DebugGetAllAllyMaxLevel() {
        for (int i = 1; i <= 20; i++) {
            // Raises ally ids 1 to 20 to master level 1000 with every ability flag set. The unlock
            // callback is then fired for ids 19 and 20.
            AllyStatus ally = _allyStatus._allyList.First(c => c._master._id == i);
            ally._isUnlock = true;
            ally._isActive = true;

            for (int j = 0; j < ally._unlockAbilityList.Count; j++) {
                ally._unlockAbilityList[j] = true;
            }

            InitAllyData(i, 1000);
        }

        _allyUnlockCallback?.Invoke(19);
        _allyUnlockCallback?.Invoke(20);
        UpdateStatus();
    }

    /// <summary>各変数の初期化</summary>
    public void InitAnyData(BattleManager manager) {
        // The BattleManager is kept so OnApplicationPause can refresh the enemy model after a boss
        // retreat.
        battleManager = manager;

        // Each block is loaded if saved or else built from master data. The system block comes
        // first because the language setting right after reads it. The enemy must exist before
        // UpdateStatus, which reads the stage count.
        if (SaveDataManager.HasKey<BattleSystemStatus>()) {
            _systemStatus = SaveDataManager.Load(_systemStatus);
        }
        else {
            getInstance().InitSystemData();
        }

        Localization.ChangeLangage(_systemStatus.langage);

        if (SaveDataManager.HasKey<BattlePlayerStatus>()) {
            _playerStatus = SaveDataManager.Load(_playerStatus);
        }
        else {
            getInstance().InitPlayerData(1);
        }

        if (SaveDataManager.HasKey<BattlePlayerSkillStatus>()) {
            _playerSkillStatus = SaveDataManager.Load(_playerSkillStatus);
        }
        else {
            getInstance().InitPlayerSkillData(PlayerSkillDataMaster.SKILLTYPE.A, 1);
            getInstance().InitPlayerSkillData(PlayerSkillDataMaster.SKILLTYPE.B, 1);
            getInstance().InitPlayerSkillData(PlayerSkillDataMaster.SKILLTYPE.C, 1);
            getInstance().InitPlayerSkillData(PlayerSkillDataMaster.SKILLTYPE.D, 1);
            getInstance().InitPlayerSkillData(PlayerSkillDataMaster.SKILLTYPE.E, 1);
        }

        if (SaveDataManager.HasKey<BattleEnemyStatus>()) {
            _enemyStatus = SaveDataManager.Load(_enemyStatus);
        }
        else {
            getInstance().InitEnemyData(1, 1);
        }

        if (SaveDataManager.HasKey<BattleAllyStatus>()) {
            _allyStatus = SaveDataManager.Load(_allyStatus);
        }
        else {
            // A new game creates allies 1 to 20 at master level 0. Weapons 1 to 30 start at level
            // 1 with weapon 1 current. Orb types 0 to 3 and shop items 1 to 4 are also created.
            for (int i = 1; i <= 20; i++) {
                getInstance().InitAllyData(i, 0);
            }
        }

        if (SaveDataManager.HasKey<BattleWeaponStatus>()) {
            _weaponStatus = SaveDataManager.Load(_weaponStatus);
        }
        else {
            for (int i = 1; i <= WEAPON_MAX_COUNT; i++) {
                getInstance().InitWeaponData(i, 1);
            }

            _weaponStatus._currentWeaponId = 1;
        }

        if (SaveDataManager.HasKey<BattleOrbStatus>()) {
            _orbStatus = SaveDataManager.Load(_orbStatus);
        }
        else {
            for (int i = 0; i < 4; i++) {
                getInstance().InitOrbData((OrbDataMaster.ORBTYPE)i, 1);
            }
        }

        if (SaveDataManager.HasKey<BattleShopItemStatus>()) {
            _shopItemStatus = SaveDataManager.Load(_shopItemStatus);
        }
        else {
            for (int i = 1; i <= 4; i++) {
                InitShopData(i);
            }
        }


        if (SaveDataManager.HasKey<BossDropTreasure>()) {
            _bossDropTreasure = SaveDataManager.Load(_bossDropTreasure);
        }
        else {
            // Without a save, a new treasure record replaces the static default.
            _bossDropTreasure = new BossDropTreasure();
        }

        // Cancelling first stops a second InitAnyData from stacking duplicate repeating invokes.
        // Ally damage starts at once every 0.5 s; autosave first runs after 30 s.
        CancelInvoke("StartAllyAttackInterval");
        CancelInvoke("SuspendIntervalSave");
        InvokeRepeating("StartAllyAttackInterval", 0f, 0.5f);
        InvokeRepeating("SuspendIntervalSave", 30f, 30f);

        // Active buffs end on init, while cooldowns carry over and are reduced by time away in
        // PlayAllSkillAction. OnApplicationPause(false) then runs the same resume path as
        // returning from the background.
        PlayerSkillActiveTimeAllReset();
        PlayAllSkillAction();
        UpdateStatus();
        OnApplicationPause(false);
    }

    public void StopAllyAutoAttack() {
        CancelInvoke("StartAllyAttackInterval");
    }

    /// <summary>
    /// Unity calls this on background and foreground changes. Pausing records that a pause happened
    /// and saves the suspend snapshot. Resuming settles the boss slot, rearms the repeating invokes
    /// and computes offline gold.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus) {
        if (pauseStatus) {
            taskKillFlg = false;
            SuspendIntervalSave();
        }
        else {
            // On the boss slot, a live boss is always retired and its model refreshed. A dead boss
            // is retired only when no pause was seen since this instance started. A dead boss
            // after a normal pause is left as it is.
            if (_enemyStatus._zakoCount == 11) {
                if (!_enemyStatus._status._isDead) //ボスを倒していない
                {
                    RetireBoss();
                    if (battleManager != null) {
                        battleManager.RefreshEnemyModel();
                    }
                }
                else if (_enemyStatus._status._isDead && taskKillFlg) //アプリクラッシュ系
                {
                    RetireBoss();
                }
                else //ボスを倒してタスクキルされた
                {
                }
            }

            CancelInvoke("StartAllyAttackInterval");
            CancelInvoke("SuspendIntervalSave");
            InvokeRepeating("StartAllyAttackInterval", 0f, 0.5f);
            InvokeRepeating("SuspendIntervalSave", 30f, 30f);
            CalcSuspendGold();
        }
    }

    private void StartAllyAttackInterval() {
        // Runs twice a second and deals half the ally DPS each time, so one second deals the full
        // DPS. The DPS is stored first so SuspendIntervalSave can snapshot it.
        if (getInstance().isTapEnable && !getInstance().isInitEnd) {
            _allyStatus._DPS = GetAllyAttackDamage();
            NumberValue value = _allyStatus._DPS.Clone();
            value.Divided(new NumberValue(2f));
            DirectAttack(value);
        }
    }

    private void CalcSuspendGold() {
        // Reloads the saved snapshot so the pause time from the last save is used. Elapsed time is
        // capped at 7 days (604800 s). Under 60 s no gold is computed, and any earlier amount is
        // kept.
        _suspendStatus = SaveDataManager.Load(_suspendStatus);
        if (_suspendStatus != null) {
            TimeSpan suspendTime = DateTime.Now - _suspendStatus._suspendPauseTime;
            if (suspendTime.TotalSeconds > 0) {
                _suspendStatus._suspendResumeTime = DateTime.Now;
                double time = Math.Min(60 * 60 * 24 * 7, suspendTime.TotalSeconds);
                if (time >= 60) {
                    // Offline gold is seconds × ally DPS ÷ zako HP, giving kills, times the drop
                    // and the GS constant. Example: 3600 s × DPS 10 ÷ HP 100 = 360 kills, times
                    // drop 5 = 1800, before GS.
                    _suspendStatus._suspendGold = new NumberValue(time);
                    _suspendStatus._suspendGold.Multiplied(GetAllyAttackDamage());
                    _suspendStatus._suspendGold.Divided(_enemyStatus._stageMaster._hp);
                    _suspendStatus._suspendGold.Multiplied(_enemyStatus._stageMaster._drop);
                    _suspendStatus._suspendGold.Multiplied(new NumberValue(ConstGameData.CONSTDATA.GS));

                    _suspendStatus._isSuspendGoldGet = !_suspendStatus._suspendGold.CompareIsLess(new NumberValue(0, 0));
                }
            }

            // Skill cooldowns are reduced using the resume time set above, so this must run after
            // it.
            PlayAllSkillAction();
        }
        else {
            _suspendStatus = new SuspendStatus();
        }
    }

    public void SuspendIntervalSave() {
        // A missing snapshot gets a fresh one whose resume time is now, so the comparison below
        // has a reference.
        if (_suspendStatus == null) {
            _suspendStatus = new SuspendStatus();
            _suspendStatus._suspendResumeTime = DateTime.Now;
        }

        // Any unclaimed offline gold is dropped here; it is recomputed from the pause time on the
        // next resume.
        _suspendStatus._isSuspendGoldGet = false;
        _suspendStatus._suspendGold = new NumberValue();
        _suspendStatus._zakoHp = _enemyStatus._stageMaster._hp.Clone();
        _suspendStatus._DPS = _allyStatus._DPS.Clone();
        _suspendStatus._dropGoldCount = _enemyStatus._stageMaster._drop.Clone();

        // The pause time never goes earlier than the resume time, so PlayAllSkillAction never sees
        // negative time away if the clock moved backwards.
        if ((DateTime.Now - _suspendStatus._suspendResumeTime).TotalSeconds > 0) {
            _suspendStatus._suspendPauseTime = DateTime.Now;
        }
        else {
            _suspendStatus._suspendPauseTime = _suspendStatus._suspendResumeTime;
        }

        Save();
    }

    /// <summary>システムデータの初期化</summary>
    public void InitSystemData() {
        // Gold, material and orbs start as empty NumberValues; every other field takes the
        // BattleSystemStatus defaults.
        _systemStatus = new BattleSystemStatus();
        _systemStatus._gold = new NumberValue();
        _systemStatus._material = new NumberValue();
        _systemStatus._orb = new NumberValue();
    }

    /// <summary>プレイヤーの初期化</summary>
    public void InitPlayerData(int playerLevel) {
        List<PlayerDataMaster> data = SingletonMonoBehaviour<ConstGameData>.getInstance().constdata.playerDataMasterList;
        // Replaces the whole player block, so any derived field stays empty until UpdateStatus
        // runs. First throws if the level has no master row.
        _playerStatus = new BattlePlayerStatus();
        _playerStatus._playerData = data.First(c => c._level == playerLevel);
    }

    /// <summary>プレイヤースキルの初期化</summary>
    public void InitPlayerSkillData(PlayerSkillDataMaster.SKILLTYPE skillType, int level) {
        List<PlayerSkillDataMaster> masterData = SingletonMonoBehaviour<ConstGameData>.getInstance().constdata.playerSkillDataMasterList;

        // First throws if no master row matches the type and level. An existing skill only swaps
        // its master row and keeps its unlock flag and timers. A new skill is appended with zero
        // cooldown.
        PlayerSkillDataMaster skillMaster = masterData.First(c => c._skillType == skillType && c._level == level);
        SkillStatus skillstatus = _playerSkillStatus._playerSkillDataList.FirstOrDefault(c => c._skillMasterData._skillType == skillType);

        if (skillstatus != null) {
            skillstatus._skillMasterData = skillMaster;
        }
        else {
            skillstatus = new SkillStatus();
            skillstatus._currentCoolDownTime = 0;
            skillstatus._skillMasterData = skillMaster;
            _playerSkillStatus._playerSkillDataList.Add(skillstatus);
        }
    }

    /// <summary>次の敵の初期化</summary>
    public void InitEnemyData(int stageCount, int zakoCount) {
        // The stored stage is capped at 999, while the master lookup uses the value as passed.
        _enemyStatus._stageCount = Math.Min(999, stageCount);
        _enemyStatus._zakoCount = zakoCount;

        _enemyStatus._stageMaster = SingletonMonoBehaviour<DataManager>.getInstance().GetCharacterData(stageCount);
        _enemyStatus._status = new EnemyStatus();

        // Slot 11 gets the boss HP and every other slot gets the normal zako HP. Both are cloned
        // so damage never changes the master data.
        if (zakoCount == 11) {
            _enemyStatus._status._currentHp = _enemyStatus._stageMaster._bossHp.Clone();
            _enemyStatus._status._maxHp = _enemyStatus._stageMaster._bossHp.Clone();
        }
        else {
            _enemyStatus._status._currentHp = _enemyStatus._stageMaster._hp.Clone();
            _enemyStatus._status._maxHp = _enemyStatus._stageMaster._hp.Clone();
        }

        _enemyStatus._status._hpPercentage = 1;
    }

    /// <summary>アリーの初期化</summary>
    public void InitAllyData(int id, int level) {
        List<AllyDataMaster> masterData = SingletonMonoBehaviour<ConstGameData>.getInstance().constdata.allyDataMasterList;
        List<AllySkillMaster> masterDataAlly = SingletonMonoBehaviour<ConstGameData>.getInstance().constdata.allySkillMasterList;
        // An existing ally only swaps its master row for the new level. A new ally also gets its
        // skill master and seven false ability flags, and its base power is added to _DPS.
        if (_allyStatus._allyList.Any(c => c._master._id == id)) {
            AllyStatus allystatus = _allyStatus._allyList.First(c => c._master._id == id);
            allystatus._master = masterData.First(c => c._id == id && c._level == level);
        }
        else {
            AllyStatus allystatus = new AllyStatus();
            allystatus._master = masterData.First(c => c._id == id && c._level == level);
            allystatus._skillMaster = masterDataAlly.First(c => c._allyId == id);
            allystatus._unlockAbilityList = new List<bool>();
            // Seven flags match the seven AKL level constants that UpdateAllyStatus checks.
            for (int i = 0; i < 7; i++) {
                allystatus._unlockAbilityList.Add(false);
            }

            _allyStatus._allyList.Add(allystatus);
            _allyStatus._DPS.Plus(allystatus._master._power);
        }
    }

    /// <summary>武器の初期化</summary>
    public void InitWeaponData(int id, int level) {
        List<WeaponDataMaster> masterData = SingletonMonoBehaviour<ConstGameData>.getInstance().constdata.weaponDataMasterList;
        // Re-initializing an existing weapon also makes it the current weapon. UpdateWeaponStatus
        // relies on this when it calls with the current id.
        if (_weaponStatus._weaponList.Any(c => c._master._id == id)) {
            WeaponStatus weaponstatus = _weaponStatus._weaponList.First(c => c._master._id == id);
            weaponstatus._master = masterData.First(c => c._id == id && c._level == level);
            _weaponStatus._currentWeaponId = weaponstatus._master._id;
        }
        else {
            WeaponStatus weaponstatus = new WeaponStatus();
            weaponstatus._master = masterData.First(c => c._id == id && c._level == level);

            // Only weapon 1 starts held (type 1, active, unlocked); the rest start locked with the
            // default type.
            if (id == 1) {
                weaponstatus._isActive = true;
                weaponstatus._isUnlock = true;
                weaponstatus._type = 1;
            }
            else {
                weaponstatus._isActive = false;
                weaponstatus._isUnlock = false;
            }

            _weaponStatus._weaponList.Add(weaponstatus);
        }
    }

    /// <summary>オーブの初期化</summary>
    public void InitOrbData(OrbDataMaster.ORBTYPE type, int level) {
        List<OrbDataMaster> masterData = SingletonMonoBehaviour<ConstGameData>.getInstance().constdata.orbDataMasterList;
        if (_orbStatus._orbList.Any(c => c._master._orbType == type)) {
            OrbStatus orbStatus = _orbStatus._orbList.First(c => c._master._orbType == type);
            orbStatus._master = masterData.First(c => c._orbType == type && c._level == level);
        }
        else {
            OrbStatus orbStatus = new OrbStatus();
            orbStatus._master = masterData.First(c => c._orbType == type && c._level == level);
            _orbStatus._orbList.Add(orbStatus);
        }
    }

    /// <summary> ショップの初期化 </summary>
    public void InitShopData(int itemId) {
        // Appends without checking for an existing id, so calling twice for the same id leaves two
        // entries.
        ShopItemStatus status = new ShopItemStatus();
        status._itemId = itemId;
        status._isUnlock = false;
        _shopItemStatus.statusList.Add(status);
    }

    public void GotoTown() {
        // Each medal part is a constant raised to a count and multiplied by that count. The counts
        // are unlocked allies, stage count ÷ 10 with integer division (stage 57 gives 5), and the
        // current weapon id.
        _townReward.allyMonsterCount = _allyStatus._allyList.Count(c => c._isUnlock == true);
        _townReward.allyMonsterMedal = new NumberValue(ConstGameData.CONSTDATA.MA1);
        _townReward.allyMonsterMedal.Power(_townReward.allyMonsterCount);
        _townReward.allyMonsterMedal.Multiplied(_townReward.allyMonsterCount);

        _townReward.stageCount = _enemyStatus._stageCount;
        _townReward.stageMedal = new NumberValue(ConstGameData.CONSTDATA.MB1);
        _townReward.stageMedal.Power(_townReward.stageCount / 10);
        _townReward.stageMedal.Multiplied(_townReward.stageCount / 10);

        _townReward.weaponCount = _weaponStatus._currentWeaponId;
        _townReward.weaponMedal = new NumberValue(ConstGameData.CONSTDATA.MC1);
        _townReward.weaponMedal.Power(_townReward.weaponCount);
        _townReward.weaponMedal.Multiplied(_townReward.weaponCount);

        _townReward.getGold = _systemStatus._gold.GetValue();
        // The gold factor is max(0, gold length − 4) times MD1, plus a fixed base value. The sum
        // of the three parts is multiplied by this factor.
        _townReward.getGoldMedal = new NumberValue((float)Math.Max(0, _systemStatus._gold.GetLength() - 4));
        _townReward.getGoldMedal.Multiplied(new NumberValue(ConstGameData.CONSTDATA.MD1));
        _townReward.getGoldMedal.Plus(new NumberValue(1000, 3));

        _townReward.totalMedal = new NumberValue();
        _townReward.totalMedal.Plus(_townReward.allyMonsterMedal);
        _townReward.totalMedal.Plus(_townReward.stageMedal);
        _townReward.totalMedal.Plus(_townReward.weaponMedal);
        _townReward.totalMedal.Multiplied(_townReward.getGoldMedal);

        // Medals go into the orb currency, which, like orbs and shop items, survives the reset
        // below.
        _systemStatus._orb.Plus(_townReward.totalMedal);

        _systemStatus._gold = new NumberValue();
        _systemStatus._material = new NumberValue();

        _playerStatus = new BattlePlayerStatus();
        getInstance().InitPlayerData(1);

        // A new enemy block is created before InitEnemyData because that method writes into the
        // existing object instead of making one.
        _enemyStatus = new BattleEnemyStatus();
        getInstance().InitEnemyData(1, 1);

        _playerSkillStatus = new BattlePlayerSkillStatus();
        getInstance().InitPlayerSkillData(PlayerSkillDataMaster.SKILLTYPE.A, 1);
        getInstance().InitPlayerSkillData(PlayerSkillDataMaster.SKILLTYPE.B, 1);
        getInstance().InitPlayerSkillData(PlayerSkillDataMaster.SKILLTYPE.C, 1);
        getInstance().InitPlayerSkillData(PlayerSkillDataMaster.SKILLTYPE.D, 1);
        getInstance().InitPlayerSkillData(PlayerSkillDataMaster.SKILLTYPE.E, 1);

        _allyStatus = new BattleAllyStatus();
        for (int i = 1; i <= 20; i++) {
            getInstance().InitAllyData(i, 0);
        }

        _weaponStatus._currentWeaponId = 1;
        // Weapons are kept across the reset. Weapon 1 stays type 1, and every other weapon held in
        // this run is demoted from type 1 to type 2. GetStageWeapon can then award them again.
        foreach (WeaponStatus status in _weaponStatus._weaponList) {
            if (status._master._id == 1) {
                status._type = 1;
            }
            else if (status._type == 1) {
                status._type = 2;
            }
        }

        // Skill timers are stopped but kept in the dictionary, and their statuses are zeroed
        // before the final save.
        StopAllCoroutine();
        PlayerSkillAllReset();

        Save();
    }

    public void UpdateStatus() {
        // Weapon data is refreshed first and tap damage last, because GetAutoTapDamage reads the
        // current weapon's master row.
        UpdateWeaponStatus();
        UpdatePlayerStatus();
        UpdatePlayerSkillStatus();
        UpdateAllyStatus();
        UpdateOrbStatus();
        UpdateShopStatus();
        UpdatePlayerTapDamageDPS();
    }

    private void UpdateWeaponStatus() {
        int weaponId = _weaponStatus._currentWeaponId;
        List<WeaponDataMaster> allWeapon = SingletonMonoBehaviour<ConstGameData>.getInstance().constdata.weaponDataMasterList;
        // The weapon's level follows the material held, not purchases. Master rows for this id are
        // walked in list order, and the loop stops at the first row whose cost exceeds the
        // material. Example: costs 10, 20, 30 and material 25 give level 3. The result is capped
        // at 30.
        IEnumerable<WeaponDataMaster> useWeaponStages = allWeapon.Where(c => c._id == weaponId);
        int level = 1;

        foreach (WeaponDataMaster stage in useWeaponStages) {
            level = stage._level;
            if (_systemStatus._material.CompareIsLess(stage._levelUpCost)) {
                break;
            }
        }

        InitWeaponData(weaponId, Math.Min(30, level));

        foreach (WeaponStatus status in _weaponStatus._weaponList) {
            // Names and descriptions are refreshed for every weapon, not only the current one.
            status._name = Localization.Get("Weapon-" + status._master._id);
            status._info = Localization.Get("WeaponInfo-" + status._master._id);
        }
    }

    private void UpdatePlayerStatus() {
        _playerStatus._skillBonus = AllyAbilityToPlayerTapDamage();
        _playerStatus._orbBonus = OrbToPlayerTapDamage();

        _playerStatus._playerDps = _playerStatus._playerData._power.Clone();
        _playerStatus._playerDps.Plus(_playerStatus._skillBonus);
        _playerStatus._playerDps.Plus(_playerStatus._orbBonus);

        NumberValue gold = _systemStatus._gold;

        // The evolution flag turns on at level 100 or above. At the 5000 cap the button shows the
        // max text and cannot be pressed.
        _playerStatus._isEvolution = _playerStatus._playerData._level >= 100;

        int maxLevel = 5000;
        if (_playerStatus._playerData._level == maxLevel) {
            _playerStatus._isStrength = false;
            _playerStatus._buttonText = Localization.Get("Level_Max_Text");
        }
        else {
            _playerStatus._isStrength = !gold.CompareIsLess(_playerStatus._playerData._levelUpCost);
            _playerStatus._buttonText = string.Format("{0}\n{1} GP",
                Localization.Get("LevelUp_Text"), _playerStatus._playerData._levelUpCost.GetValue());
        }

        _playerStatus._isActive = true;
        _playerStatus._isUnlock = true;
    }

    private void UpdatePlayerSkillStatus() {
        NumberValue gold = _systemStatus._gold;
        foreach (SkillStatus skillstatus in _playerSkillStatus._playerSkillDataList) {
            skillstatus._isEvolution = false;
            // The cap is 30 levels, the same number as the weapon count.
            int maxLevel = WEAPON_MAX_COUNT;
            if (skillstatus._skillMasterData._level == maxLevel) {
                skillstatus._isStrength = false;
                skillstatus._buttonText = Localization.Get("Level_Max_Text");
            }
            else if (skillstatus._isUnlock) {
                skillstatus._isStrength = !gold.CompareIsLess(skillstatus._skillMasterData._levelUpCost);
                skillstatus._buttonText = string.Format("{0}\n{1} GP",
                    Localization.Get("LevelUp_Text"), skillstatus._skillMasterData._levelUpCost.GetValue());
            }
            else {
                skillstatus._isStrength = !gold.CompareIsLess(skillstatus._skillMasterData._unlockCost);
                skillstatus._buttonText = string.Format("{0}\n{1} GP",
                    Localization.Get("Unlock_Skill_Text"), skillstatus._skillMasterData._unlockCost.GetValue());
            }

            // The level gate is read from the constant named "KL" plus the skill type, e.g. KLA
            // for skill A; Enum.Parse throws if that member does not exist. The skill becomes
            // usable once the player level reaches it.
            ConstGameData.CONSTDATA data =
                (ConstGameData.CONSTDATA)
                Enum.Parse(typeof(ConstGameData.CONSTDATA), "KL" + skillstatus._skillMasterData._skillType.ToString());
            long levelLock = SingletonMonoBehaviour<ConstGameData>.getInstance().GetValuePower(data);
            skillstatus._isActive = _playerStatus._playerData._level >= levelLock;

            skillstatus._name = Localization.Get(String.Format("{0}{1}", "PlayerSkill-", skillstatus._skillMasterData._skillType.ToString()));
            skillstatus._info = Localization.Get(String.Format("{0}{1}", "PlayerSkillInfo-", skillstatus._skillMasterData._skillType.ToString()));
        }
    }

    private int AllyIdToMonsterId(int allyId) {
        // First throws if no monster is linked to the ally id.
        MonsterMaster monster = SingletonMonoBehaviour<ConstGameData>.getInstance().constdata.monsterMasterList.First(c => c._allyId == allyId);
        return monster._id;
    }

    private void UpdateAllyStatus() {
        NumberValue gold = _systemStatus._gold;
        foreach (AllyStatus allystatus in _allyStatus._allyList) {
            allystatus._isEvolution = false;

            // An inactive ally becomes active once the stage count reaches its AS<id> constant.
            // That raises the static signal, which this class never clears.
            if (!allystatus._isActive) {
                ConstGameData.CONSTDATA set =
                    (ConstGameData.CONSTDATA)Enum.Parse(typeof(ConstGameData.CONSTDATA), "AS" + allystatus._master._id);
                long activelevel = SingletonMonoBehaviour<ConstGameData>.getInstance().GetValuePower(set);
                allystatus._isActive = activelevel <= _enemyStatus._stageCount;
                if (allystatus._isActive) {
                    _isActiveSignal = true;
                }
            }

            allystatus._name = Localization.Get("Monster-" + AllyIdToMonsterId(allystatus._master._id));
            int maxLevel = 1000;

            // Button states go in order: at the 1000 cap the button is disabled; a locked ally
            // offers unlock; with all seven abilities bought only level-up remains. Otherwise the
            // first unbought ability decides the state.
            if (allystatus._master._level == maxLevel) {
                allystatus._isStrength = false;
                allystatus._buttonText = Localization.Get("Level_Max_Text");
            }
            else if (!allystatus._isUnlock) {
                allystatus._buttonText = string.Format("{0}\n{1} GP",
                    Localization.Get("Unlock_Ally_Text"), allystatus._master._levelUpCost.GetValue());
                allystatus._isStrength = !gold.CompareIsLess(allystatus._master._levelUpCost);
            }
            else if (allystatus._unlockAbilityList.All(c => c == true)) {
                allystatus._nextAbilityName = String.Empty;
                allystatus._buttonText = string.Format("{0}\n{1} GP",
                    Localization.Get("LevelUp_Text"), allystatus._master._levelUpCost.GetValue());
                allystatus._isAbilityUnlock = true;
                allystatus._isStrength = !gold.CompareIsLess(allystatus._master._levelUpCost);
            }
            else {
                for (int i = 0; i < 7; i++) {
                    if (allystatus._unlockAbilityList[i] == true) {
                        continue;
                    }

                    ConstGameData.CONSTDATA set =
                        (ConstGameData.CONSTDATA)Enum.Parse(typeof(ConstGameData.CONSTDATA), "AKL" + (i + 1));
                    long needLevel = SingletonMonoBehaviour<ConstGameData>.getInstance().GetValuePower(set);
                    // The ability is offered only when the ally's level exactly equals the AKL
                    // constant for that slot. Setting _isAbilityUnlock false is what sends
                    // LevelUpAlly into its ability branch. At any other level the button offers a
                    // normal level-up.
                    if (needLevel == allystatus._master._level) {
                        allystatus._buttonText = string.Format("{0}\n{1} GP",
                            Localization.Get("Get_Ability_Text"), allystatus._master._unlockAbilityCost[i].GetValue());
                        allystatus._isAbilityUnlock = false;
                        allystatus._isStrength = !gold.CompareIsLess(allystatus._master._unlockAbilityCost[i]);
                    }
                    else {
                        allystatus._nextAbilityName = String.Empty;
                        allystatus._buttonText = string.Format("{0}\n{1} GP",
                            Localization.Get("LevelUp_Text"), allystatus._master._levelUpCost.GetValue());
                        allystatus._isAbilityUnlock = true;
                        allystatus._isStrength = !gold.CompareIsLess(allystatus._master._levelUpCost);
                    }

                    // Only the first unbought slot is examined; later slots wait until it is
                    // bought.
                    break;
                }
            }
        }
    }

    private void UpdateOrbStatus() {
        NumberValue orb = _systemStatus._orb;
        foreach (OrbStatus status in _orbStatus._orbList) {
            status._isEvolution = false;
            int maxLevel = 50;
            // The cap is 50. Unlocking and levelling both show and charge _levelUpCost in medals,
            // so affordability is the same test with different labels.
            if (status._master._level == maxLevel) {
                status._isStrength = false;
                status._buttonText = Localization.Get("Level_Max_Text");
            }
            else if (!status._isUnlock) {
                status._isStrength = !orb.CompareIsLess(status._master._levelUpCost);
                status._buttonText = string.Format("{0}\n{1} Medal",
                    Localization.Get("Unlock_Orb_Text"), status._master._levelUpCost.GetValue());
            }
            else {
                status._isStrength = !orb.CompareIsLess(status._master._levelUpCost);
                status._buttonText = string.Format("{0}\n{1} Medal",
                    Localization.Get("LevelUp_Text"), status._master._levelUpCost.GetValue());
            }

            status._isActive = true;
            // Orb types are zero-based while text keys start at 1, so type 0 reads "Orb-1". The
            // description is filled with the orb value and damage value.
            int nameIndex = ((int)status._master._orbType) + 1;
            status._name = Localization.Get("Orb-" + nameIndex);
            status._info = string.Format(Localization.Get("OrbInfo-" + nameIndex),
                status._master._orbValue, status._master._damageValue);
        }
    }

    private void UpdateShopStatus() {
        foreach (ShopItemStatus i in _shopItemStatus.statusList) {
            // The id is padded to two digits, e.g. item 3 reads "ShopItem-03".
            i._name = Localization.Get(String.Format("{0}{1:00}", "ShopItem-", i._itemId));
            i._info = Localization.Get(String.Format("{0}{1:00}", "ShopItemInfo-", i._itemId));
        }
    }
}
