using UnityEngine;
using System.Linq;

/// <summary>
/// Looks up the master rows that the battle needs.
/// </summary>
public class DataManager : SingletonMonoBehaviour<DataManager>
{
    /// <summary>
    /// The stage's health and gold; stages past the table's last (999) use the last row.
    /// </summary>
    public CharacterStageMaster GetCharacterData(int stage)
    {
        var list = SingletonMonoBehaviour<ConstGameData>.getInstance().constdata.characterStageMasterList;
        int target = Mathf.Min(stage, list.Count);
        return list.First(c => c._stage == target);
    }
}
