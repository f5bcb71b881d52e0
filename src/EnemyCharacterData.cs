/*
 * Generates the enemy table for stages 1 to 999 from growth constants in ConstGameData. Hit points
 * grow geometrically within four bands, 1-100, 101-200, 201-300 and 301 up. Each band starts from
 * the value reached at the end of the one before. SetEnemyStatusInfo then derives drops and boss
 * values from those hit points. NumberValue's Power and Multiplied change the value they are
 * called on, so shared bases are cloned before each use.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EnemyCharacterData : SingletonMonoBehaviour<EnemyCharacterData>, IData<CharacterStageMaster> {
	
	public List<CharacterStageMaster> InitTableDataList() {

        ConstGameData.CONSTDATA hpPowerData = ConstGameData.CONSTDATA.ZHP;
        ConstGameData.CONSTDATA zak1HpData = ConstGameData.CONSTDATA.ZH1;
        ConstGameData.CONSTDATA zak2HpData = ConstGameData.CONSTDATA.ZH2;
        ConstGameData.CONSTDATA zak3HpData = ConstGameData.CONSTDATA.ZH3;
        ConstGameData.CONSTDATA zak4HpData = ConstGameData.CONSTDATA.ZH4;

        NumberValue origin = new NumberValue(hpPowerData);
        NumberValue zak1Hp = new NumberValue(zak1HpData);
        NumberValue zak2Hp = new NumberValue(zak2HpData);
        NumberValue zak3Hp = new NumberValue(zak3HpData);
        NumberValue zak4Hp = new NumberValue(zak4HpData);

        List<CharacterStageMaster> result = new List<CharacterStageMaster>();

        // Band end values are worked out first so later bands can start from them; stage 150, for
        // example, is ZH2 to the 50th power times the stage-100 value.
        NumberValue hpAtStage100  = zak1Hp.Clone();
        hpAtStage100.Power(100);
        hpAtStage100.Multiplied(origin);

        NumberValue hpAtStage200 = zak2Hp.Clone();
        hpAtStage200.Power(100);
        hpAtStage200.Multiplied(hpAtStage100);

        NumberValue hpAtStage300 = zak3Hp.Clone();
        hpAtStage300.Power(100);
        hpAtStage300.Multiplied(hpAtStage200);

        for (int i = 1; i <= 999; i++) {
            CharacterStageMaster master = new CharacterStageMaster();
            master._stage = i;
            if (master._stage <= 100) {
                master._hp = zak1Hp.Clone();
                master._hp.Power(master._stage);
                master._hp.Multiplied(origin);
            }
            else if (master._stage <= 200) {
                master._hp = zak2Hp.Clone();
                master._hp.Power(master._stage - 100);
                master._hp.Multiplied(hpAtStage100);
            }
            else if (master._stage <= 300) {
                master._hp = zak3Hp.Clone();
                master._hp.Power(master._stage - 200);
                master._hp.Multiplied(hpAtStage200);
            }
            else {
                master._hp = zak4Hp.Clone();
                master._hp.Power(master._stage - 300);
                master._hp.Multiplied(hpAtStage300);
            }
            result.Add(master);
        }    
        result = SetEnemyStatusInfo(result);

        return result;
	}

    private List<CharacterStageMaster> SetEnemyStatusInfo(List<CharacterStageMaster> masterList) {

        // Indexed by stage % 10, so stages ending in 1..9 use S1..S9 and stages ending in 0, such
        // as 10 or 250, use S10.
        List<ConstGameData.CONSTDATA> bossMagnification = new List<ConstGameData.CONSTDATA>() {
            ConstGameData.CONSTDATA.S10,
            ConstGameData.CONSTDATA.S1,
            ConstGameData.CONSTDATA.S2,
            ConstGameData.CONSTDATA.S3,
            ConstGameData.CONSTDATA.S4,
            ConstGameData.CONSTDATA.S5,
            ConstGameData.CONSTDATA.S6,
            ConstGameData.CONSTDATA.S7,
            ConstGameData.CONSTDATA.S8,
            ConstGameData.CONSTDATA.S9,
        };

        foreach (CharacterStageMaster master in masterList) {
            
            long tmpDrop = SingletonMonoBehaviour<ConstGameData>.getInstance().GetValue(ConstGameData.CONSTDATA.ZD2);
            // Drop growth stops at stage 150: stage 200 multiplies ZD2 by 150, the same as stage
            // 150.
            long tmp = tmpDrop * Math.Min(master._stage,150);
            // Built from the raw ZD2 product paired with the table's magnification setting.
            master._drop = new NumberValue(
                tmp,
                SingletonMonoBehaviour<ConstGameData>.getInstance().constdata.magnification);

            NumberValue plus = new NumberValue(ConstGameData.CONSTDATA.ZD1);
            master._drop.Plus(plus);
            
            // The drop scales with the stage's hit points, so _hp must already be filled in by
            // InitTableDataList.
            master._drop.Multiplied(master._hp);
            master._bossHp = master._hp.Clone();
            master._bossHp.Multiplied(
                new NumberValue(bossMagnification[master._stage%10])
                    );

            // The boss drop uses the same stage % 10 factor as boss hit points and is applied to a
            // clone, so the normal drop stays unchanged.
            master._bossDrop = master._drop.Clone();
            master._bossDrop.Multiplied(
                new NumberValue(bossMagnification[master._stage % 10])
            );
        }

        return masterList;
    }
}
