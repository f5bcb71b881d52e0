using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The monster ids that can appear on one stage, built by MonsterEncountData.
/// </summary>
[System.Serializable]
public class EncountMaster : BaseData
{
    public int _stage;
    public List<int> _monsterIdList;
}
