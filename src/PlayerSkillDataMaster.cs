using UnityEngine;

[System.Serializable]
public class PlayerSkillDataMaster : BaseData
{
    /// <summary>
    /// 各スキル定数
    /// </summary>
    public enum SKILLTYPE
    {
        /// <summary>
        /// Numbers are fixed explicitly because serialized data holds the numeric value, so
        /// renumbering would remap stored skill types.
        /// </summary>
        A = 0, //技A
        B = 1, //技B
        C = 2, //技C
        D = 3, //技D
        E = 4, //技E
    }

    /// <summary>
    /// スキルレベル
    /// </summary>
    public int _level;

    /// <summary>
    /// スキルタイプ
    /// </summary>
    public SKILLTYPE _skillType;

    /// <summary>
    /// アンロック時のコスト
    /// </summary>
    public NumberValue _unlockCost;

    /// <summary>
    /// スキルの効果値
    /// </summary>
    public float _skillValue;

    /// <summary>
    /// スキルレベルアップコスト
    /// </summary>
    public NumberValue _levelUpCost;

    /// <summary>
    /// 再使用待ち時間
    /// </summary>
    public float _coolTime;
}
