/*
 * One monster row: the id, the ally id, the model and texture names, and the advent id.
 */
using UnityEngine;

[System.Serializable]
public class MonsterMaster : BaseData
{
	public int _id;
	public int _allyId;
	public string _modelName;
	public string _textureName;
	public int _adventId;
}
