using UnityEngine;

/// <summary>
/// A pre-cut copy of a monster model, kept by CharacterManager under its model name.
/// </summary>
[System.Serializable]
public class CharacterCutData
{
    public int _monsterId;
    public string _modelName;
    public GameObject _rootModel;
}
