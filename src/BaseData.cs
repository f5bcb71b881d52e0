using UnityEngine;

/// <summary>
/// Every master row carries its 1-based position in its table.
/// </summary>
[System.Serializable]
public class BaseData
{
    //Index番号
    public int _index;
}
