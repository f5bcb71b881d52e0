/*
 * Drives a 0 to 1 progress value over duration seconds after an optional delay, on unscaled time
 * by default so it keeps running while the game is paused. Each Update advances the value and
 * wraps it for Loop or PingPong. Sample then eases it through the ease type or the custom curve
 * and passes the result to OnUpdate, where subclasses apply it. A Once tween clamps, samples a
 * last time, disables itself and raises onFinished. Play and Toggle set direction through the sign
 * of the per-second rate.
 */
namespace uTools
{
using UnityEngine;
using UnityEngine.Events;

public abstract class uTweener : MonoBehaviour
{
	public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f, 0f, 1f), new Keyframe(1f, 1f, 1f, 0f));

	public EaseType easeType;
	public LoopStyle loopStyle;

	public float duration = 1f;
	public float delay;

	// ゲームのポーズを無視して動くようにしたいので、これはデフォルトでON
	public bool ignoreTimeScale = true;

	public UnityEvent onFinished;

	public bool isToggle{ get; private set; }


	// おそらくuTweenerでもアニメーション曲線用のfactor
	public float factor
	{
		set { mFactor = Mathf.Clamp01(value); }
		get
		{
			return mFactor;
		}
	}
	/// <summary>
	/// Caches 1 / duration and recomputes it only when duration changes. A duration of 2 gives 0.5
	/// per second; a zero or negative duration gives 1000, which finishes almost at once.
	/// </summary>
	public float amountPerDelta
	{
		get
		{
			if (mDuration != duration)
			{
				mDuration = duration;
				mAmountPerDelta = duration > 0f ? 1f / duration : 1000f;
			}
			return mAmountPerDelta;
		}
	}

	private float mAmountPerDelta = 1000f;
	private float mDuration;
	private float mFactor;
	private float mStartTime = -1f;

	private void Start()
	{
		Update();
	}

	private void Update()
	{
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		float time = ignoreTimeScale ? Time.unscaledTime : Time.time;

		// A negative start time means the tween has not started yet; the first frame fixes the
		// start at the current time plus delay.
		if (mStartTime < 0f) mStartTime = time + delay;
		if (time < mStartTime) return;

		mFactor += amountPerDelta * delta;

		if (loopStyle == LoopStyle.Loop)
		{
			if (mFactor > 1f)
			{
				mFactor -= Mathf.Floor(mFactor);
			}
		}
		else if (loopStyle == LoopStyle.PingPong)
		{
			if (mFactor > 1f)
			{
				// Reflects the overshoot and reverses direction: 1.3 becomes 0.7, and below zero
				// -0.2 becomes 0.2.
				mFactor = 1f - (mFactor - Mathf.Floor(mFactor));
				mAmountPerDelta = -mAmountPerDelta;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mFactor -= Mathf.Floor(mFactor);
				mAmountPerDelta = -mAmountPerDelta;
			}
		}

		// A zero duration ends on the first active frame, and a factor below zero ends a reverse
		// play.
		if (loopStyle == LoopStyle.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			Sample(mFactor, true);

			enabled = false;

			if (onFinished != null)
				onFinished.Invoke();
		}
		else
		{
			Sample(mFactor, false);
		}
	}


	/*
	 * @brief _factor 時間。0.0f～1.0fで指定。
	 * @brief _isFinished Timerが終了しているか？
	 */
	public void Sample(float _factor, bool _isFinished)
	{
		float val = Mathf.Clamp01(_factor);

		if (easeType == EaseType.CurveManual)	//　カスタム
		{
			val = animationCurve.Evaluate(val);
		}
		else
		{
			val = EaseManager.EasingFromType(0f, 1f, val, easeType);
		}

		OnUpdate(val, _isFinished);
	}

	/*
	 * @brief _isFinished Timerが終了しているか
	 */
	protected virtual void OnUpdate(float _factor, bool _isFinished)
	{
	}

	/*
	 * @brief 初期化する
	 */
	public void Reset()
	{
		// 再度アニメーションを実行する場合は有効にする。
		// これを行わないとupdateメソッドが呼ばれない
		enabled = true;

		easeType = EaseType.linear;

		loopStyle = LoopStyle.Once;
		delay = 0f;
		duration = 1f;
		ignoreTimeScale = true;
		onFinished = null;

		mAmountPerDelta = 1000f;
		mDuration = 0f;
		mStartTime = -1f;
		mFactor = 0f;
	}

	/// <summary>
	/// Reset runs before the duration is set, because Reset restores duration to 1.
	/// </summary>
	public static T Begin<T>(GameObject _go, float _duration)
		where T : uTweener
	{
		// 新規srcを作成
		T component = _go.GetComponent<T>();
		if (component == null) component = _go.AddComponent<T>();

		// 各種初期化を行う。
		component.Reset();

		component.duration = _duration;

		// 新規アニメーションを可能にする。
		component.enabled = true;

		return component;
	}


	/*
	 * 再生
	 */
	public void Play(PlayDirection dir = PlayDirection.Forward)
	{
		mAmountPerDelta = dir == PlayDirection.Reverse ? -Mathf.Abs(amountPerDelta) : Mathf.Abs(amountPerDelta);

		enabled = true;
		Update();
	}

	/*
	 * isToggle = trueならPlayDirection.Reverse
	 */
	public void Toggle()
	{
		isToggle = !isToggle;
		mAmountPerDelta *= -1f;
		enabled = true;
	}

	[ContextMenu("Set 'From' to current value")]
	public virtual void SetStartToCurrentValue()
	{
	}

	[ContextMenu("Set 'To' to current value")]
	public virtual void SetEndToCurrentValue()
	{
	}

	[ContextMenu("Assume value of 'From'")]
	public virtual void SetCurrentValueToStart()
	{
	}

	[ContextMenu("Assume value of 'To'")]
	public virtual void SetCurrentValueToEnd()
	{
	}
}
}
