/*
 * Holds one stage's normal and boss hit points and drop values.
 */
using UnityEngine;
using System;

[Serializable]
public class CharacterStageMaster {

    public int _stage;
    public NumberValue _hp;
    public NumberValue _drop;

    public NumberValue _bossHp;
    public NumberValue _bossDrop;
}
