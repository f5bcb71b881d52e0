/*
 * Serves numeric constants from a ConstGameDataObject asset at the Resources path
 * "Data/ConstGameData", keyed by the name of a CONSTDATA member. Each getter looks up the value by
 * the member's string name. GetValue returns the stored long unchanged. The two Power variants
 * divide it by the NumberValue.NUM_LIST entry selected by the asset's magnification, one with
 * integer and one with floating-point division.
 */
using UnityEngine;

public class ConstGameData : SingletonMonoBehaviour<ConstGameData> {
    /// <summary>
    /// Loaded in Awake, and in every getter when still null.
    /// </summary>
    public ConstGameDataObject constdata;

	/// <summary>
	/// Member names, not their numeric values, are the lookup keys, so renaming a member changes
	/// which entry it reads; AKL1..AKL7 are also reached by offset from AKL1, so their order
	/// matters.
	/// </summary>
	public enum CONSTDATA {
		PC1,
		PC2,
		PC3,
		PK,
		ZD1,
		ZD2,
		ZHP,
		ZH1,
		ZH2,
		ZH3,
		ZH4,
		BT,
		BK1,
		BK2,
		BK3,
		BM,
		AT,
		AK1,
		AK2,
		AK3,
		AK4,
		AC,
		KC,
		OA1,
		OA2,
		OA3,
		OB1,
		OB2,
		OB3,
		OC1,
		OC2,
		OC3,
		OD1,
		OD2,
		OD3,
		SK,
		SL,
		KLA,
		KLB,
		KLC,
		KLD,
		KLE,
		CTA,
		CTB,
		CTC,
		CTD,
		CTE,
		SA1,
		SB1,
		SB2,
		SC1,
		SC2,
		SD1,
		SD2,
		SE1,
		MA1,
		MB1,
		MC1,
		MD1,
		CD,
        S1,
        S2,
        S3,
        S4,
        S5,
        S6,
        S7,
        S8,
        S9,
        S10,
        BS1,
        BS2,
        BS3,
        BS4,
        BS5,
        BS6,
        BS7,
        BS8,
        BS9,
        BS10,
        BS11,
        BS12,
        BS13,
        BS14,
        BS15,
        BS16,
        BS17,
        BS18,
        BS19,
        BS20,
        BS21,
        BS22,
        BS23,
        BS24,
        BS25,
        BS26,
        BS27,
        BS28,
        BS29,
        BS30,
        AS1,
        AS2,
        AS3,
        AS4,
        AS5,
        AS6,
        AS7,
        AS8,
        AS9,
        AS10,
        AS11,
        AS12,
        AS13,
        AS14,
        AS15,
        AS16,
        AS17,
        AS18,
        AS19,
        AS20,

        AKL1, 		//동료스킬 1단계 기초 레벨
        AKL2, 		//동료스킬 2단계 기초 레벨
        AKL3, 		// 3단
        AKL4,
        AKL5,
        AKL6,
        AKL7, 		// 7단

        TM1,
        TM2,
        TM3,
        TM4,

        TB1,
        TB2,
        TB3,
        TB4,
        TB5,
        TB6,

        TN11,
        TN12,
        TN13,
        TN14,
        TN15,
        TN21,
        TN22,
        TN23,
        TN24,
        TN25,
        TN31,
        TN32,
        TN33,
        TN34,
        TN35,
        TN41,
        TN42,
        TN43,
        TN44,
        TN45,
        TN51,
        TN52,
        TN53,
        TN54,
        TN55,
        TN61,
        TN62,
        TN63,
        TN64,
        TN65,

        FTCO1,
        FTCO2,
        FTCO3,
        FTCT1,
        FTCT2,
        FTCT3,
        FTCT4,
        FTCT5,
        FTCT6,
        FTCT7,
        FTG,
        FTS1,
        FTS2,
        FTS3,
        FTS4,

        FTRU0,
        FTRU1,
        FTRU2,

        RTB1,
        RTB2,
        RTB3,
        RTB4,
        RTB5,
        RTB6,

        GS,
     }

     void Awake () {
        // The as cast yields null when no asset is found or the asset is another type, and a later
        // getter call then throws NullReferenceException on constdata.
        constdata = Resources.Load("Data/ConstGameData") as ConstGameDataObject;
     }
	 

    /// <summary>
    /// マスターテーブルデータ取得メソッド
    /// </summary>
    /// <param name="data">Data.</param>
    public long GetValue(CONSTDATA data) {
        if (constdata == null) {
            constdata = Resources.Load("Data/ConstGameData") as ConstGameDataObject;
        }

        return constdata.getData(data.ToString());
    }

    public long GetValuePower(CONSTDATA data) {
        if (constdata == null) {
            constdata = Resources.Load("Data/ConstGameData") as ConstGameDataObject;
        }

        // Integer division truncates: a stored 2500 with a divisor of 1000 returns 2.
        return constdata.getData(data.ToString()) / (long)NumberValue.NUM_LIST[getInstance().constdata.magnification];
    }

    public double GetValuePowerDouble(CONSTDATA data) {
        if (constdata == null) {
            constdata = Resources.Load("Data/ConstGameData") as ConstGameDataObject;
        }

        // Same lookup without truncation, so 2500 over 1000 gives 2.5.
        return (double)constdata.getData(data.ToString()) / (double)NumberValue.NUM_LIST[getInstance().constdata.magnification];
    }
}
