/*
 * Stores a spawned character's identifiers and plays tween animations on its _modelRoot. Move
 * chooses an entrance by _adventId, and Wait starts an endless squash-and-stretch loop. Damage
 * tilts the root away from the touched side, and iTween then calls CompleteHandler on this object
 * to rotate it back. RemoveITween disables iTween components on the root and its ancestors.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;

/// <summary>
/// ひとまずのデータクラス
/// </summary>
public class CharacterTmp : MonoBehaviour
{
    /// <summary>
    /// モデルの状態
    /// </summary>
    public enum CharacterState : int
    {
        Init = 0,
        ModelCreate,
        ModelSplit,
        DataComplete,
        AllSequenceEnd,
    }

    public enum TouchArea : int
    {
        Left = 0,
        Center = 1,
        Right = 2,
    }

    public string modelName;
    public int _monsterId;
    public string _modelName;
    public int _adventId = 0;

    /// <summary>
    /// モデルのルート
    /// </summary>
    public GameObject _modelRoot;

    public iTween _tween;

    /// <summary>
    /// まだ破壊アニメーションしているかどうか
    /// </summary>
    private bool _isPlayingDamage = false;

    /// <summary>
    /// 登場するときの演出
    /// </summary>
    public void Move()
    {
        // Any other _adventId, including the default 0, plays no entrance.
        if (_adventId == 1)
        {
            AdventPattern01();
        }
        else if (_adventId == 2)
        {
            AdventPattern02();
        }
        else if (_adventId == 3)
        {
            AdventPattern03();
        }
        else if (_adventId == 4)
        {
            AdventPattern04();
        }
    }

    public void AdventPattern01()
    {
        // Grows from nothing to full size in 0.3 seconds.
        TweenScale3D.Begin(_modelRoot, Vector3.zero, Vector3.one, 0.3f);
    }

    public void AdventPattern02()
    {
        // Defined before scaleAction01 because scaleAction01 refers to it. The chain is a drop
        // from 3 units above to the origin in 0.2 s, a squash to (0.5, 0, 1) in 0.05 s, then a
        // return to full scale in 0.05 s.
        UnityAction scaleAction02 = () =>
        {
            TweenScale3D.Begin(_modelRoot, _modelRoot.transform.localScale, Vector3.one, 0.05f);
        };

        UnityAction scaleAction01 = () =>
        {
            UnityEvent scaleEvent02 = new UnityEvent();
            scaleEvent02.AddListener(scaleAction02);
            TweenScale3D.Begin(_modelRoot, _modelRoot.transform.localScale, new Vector3(0.5f, 0, 1), 0.05f, 0, scaleEvent02);
        };


        UnityEvent moveEvent = new UnityEvent();
        moveEvent.AddListener(scaleAction01);
        TweenPosition3D.Begin(_modelRoot, Vector3.up * 3, Vector3.zero, 0.2f, 0, moveEvent);
    }

    public void AdventPattern03()
    {
        // Rises from 10 units below to the origin in 0.3 seconds.
        TweenPosition3D.Begin(_modelRoot, Vector3.down * 10, Vector3.zero, 0.3f);
    }

    public void AdventPattern04()
    {
        // Stretches up from zero height to full size in 0.3 seconds.
        TweenScale3D.Begin(_modelRoot, new Vector3(1, 0, 1), Vector3.one, 0.3f);
    }

    /// <summary>
    /// 登場して待機中のアニメーション
    /// </summary>
    public void Wait()
    {
        // Only x and y are animated, ping-ponging between the current scale and 0.95 by 1.1 with
        // no end.
        iTween.ScaleTo(_modelRoot, iTween.Hash("x", 0.95, "y", 1.1, "easeType", iTween.EaseType.easeInOutQuad, "looptype", iTween.LoopType.pingPong, "delay", 0.0));
    }

    /// <summary>
    /// 被ダメージのアニメーション
    /// </summary>
    public IEnumerator Damage(TouchArea area)
    {
        // A hit that arrives during a tilt waits one frame and ends without animating.
        if(_isPlayingDamage)
        {
            yield return null;
            yield break;
        }

        _isPlayingDamage = true;

        float tiltTime = 0.06f;
        // With int arguments Range returns 0 to 9, so roll >= 5 is true half of the time.
        float roll = UnityEngine.Random.Range(0, 10);

        if (area == TouchArea.Right)
        {
            // Right and left differ only in the sign of z; the same roll picks both the x and y
            // values.
            iTween.RotateTo(_modelRoot, iTween.Hash("x", (roll >= 5 ? -7 : -14), "y", (roll >= 5 ? -24 : 24), "z", 14, "oncomplete", "CompleteHandler", "oncompletetarget", this.gameObject, "easeType", iTween.EaseType.easeInOutQuad, "time", tiltTime, "islocal", true));
        }
        else if (area == TouchArea.Left)
        {
            iTween.RotateTo(_modelRoot, iTween.Hash("x", (roll >= 5 ? -7 : -14), "y", (roll >= 5 ? -24 : 24), "z", -14, "oncomplete", "CompleteHandler", "oncompletetarget", this.gameObject, "easeType", iTween.EaseType.easeInOutQuad, "time", tiltTime, "islocal", true));
        }
        else if (area == TouchArea.Center)
        {
            var tiltX = roll >= 5 ? -15 : 15;
            iTween.RotateTo(_modelRoot, iTween.Hash("x", tiltX, "y", 2, "z", 5, "oncomplete", "CompleteHandler", "oncompletetarget", this.gameObject, "easeType", iTween.EaseType.easeInOutQuad, "time", tiltTime, "islocal", true));
        }

        // Waits for both the 0.06 s tilt and the 0.06 s return, 0.12 s in total, before accepting
        // another hit.
        yield return new WaitForSeconds(tiltTime * 2);

        _isPlayingDamage = false;

        yield return null;
    }

    public void CompleteHandler()
    {
        iTween.RotateTo(_modelRoot, iTween.Hash("x", 0, "y", 0, "z", 0, "easeType", iTween.EaseType.easeInOutQuad, "time", 0.06, "islocal", true));
    }

    public void RemoveITween()
    {
        // GetComponentsInParent includes the root itself as well as its ancestors.
        foreach(var tween in this._modelRoot.transform.GetComponentsInParent<iTween>())
        {
            tween.enabled = false;
        }
    }
}
