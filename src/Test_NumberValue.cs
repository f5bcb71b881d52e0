/*
 * Builds a NumberValue from 100 and 0 on start and logs its GetValue result. compType, num01 and
 * num02 are inspector-set fields.
 */
using UnityEngine;

public class Test_NumberValue : MonoBehaviour
{
    public enum Type
    {
        Plus,
        Minus,
        Kakeru,
        Waru,
        Ruizyou,
    };
    public Type compType;
    public string num01;
    public string num02;

    // Use this for initialization
    void Start()
    {
        NumberValue v = new NumberValue(100, 0);
        
        Debug.Log(v.GetValue());
    }
}
