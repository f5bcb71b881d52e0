/*
 * Moves a weapon icon between two points with a position tween. The shared static isAlive flag is
 * cleared one second after Play or when the object is destroyed, and nothing here sets it to true.
 */
using UnityEngine;
using uTools;
using System.Collections;
using UnityEngine.UI;

public class FlyWeaponIcon : MonoBehaviour
{
    [SerializeField]
    Image icon;
    [SerializeField]
    uTweenPosition tweenPosition;

    public static bool isAlive = false;

    void OnDestroy()
    {
        isAlive = false;
    }

    public void Play(int id, Vector3 from, Vector3 to)
    {
        // id indexes ImageManager's WeaponIcon collection directly.
        icon.sprite = ImageManager.Instance.WeaponIcon[id];

        tweenPosition.from = from;
        tweenPosition.to = to;
        tweenPosition.enabled = true;

        StartCoroutine(waitAlive());
    }

    IEnumerator waitAlive()
    {
        yield return new WaitForSeconds(1);
        isAlive = false;
    }
}
