using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The seven abilities of one ally, built by AllySkillData.
/// </summary>
[System.Serializable]
public class AllySkillMaster : BaseData
{
    public int _allyId;
    public List<AllySkill> _skillList;
}
