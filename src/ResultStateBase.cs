/*
 * Base for a chain of result steps linked through nextState. Activation runs OnEnter; one frame
 * later the step is marked active and the subclass's OnStay coroutine runs. Exit then calls OnExit
 * and activates the next step, or tells manager that the chain has ended. While a step is active,
 * ElapsedTime grows each frame and SetTap records taps for WaitTap. InterruptWait and some WaitTap
 * calls end early when manager.isSkip is set.
 */
using UnityEngine;
using System.Collections;

public class ResultStateBase : MonoBehaviour {

	public int Id;
	public ResultStateBase prevState { get; set; }
	public ResultStateBase nextState { get; set; }
	public bool isActive { get; private set; }

	[SerializeField]
	protected bool isTap { get; private set; }
	[SerializeField]
	protected float ElapsedTime { get; private set; }
	public ResultStateManager manager { get; set; }
	
	private void Start () {
	
	}
	
	private void Update () {
		if (isActive)
		{
			ElapsedTime = ElapsedTime + Time.deltaTime;
		}
	}

	private void Init()
	{
		ElapsedTime = 0;
		isTap = false;
	}

	protected void Exit()
	{
		SetActiveState(false);
		if (nextState != null)
		{
			nextState.SetActiveState(true);
		}
		else
		{
			manager.OnAllStateEndCallBack();
		}
		// Resetting after the handoff leaves the step ready to run again with a zero timer and no
		// tap pending.
		Init();
	}

	public void SetActiveState(bool value)
	{
		if (!isActive && value)
		{
			EnterEntry();
		}

		if (isActive && !value)
		{
			ExitEntry();
		}
	}

	private void EnterEntry()
	{
		OnEnter();
		isTap = false;
		StartCoroutine(OnStayJoin());
	}

	private void ExitEntry()
	{
		OnExit();
		isActive = false;
	}

	private IEnumerator OnStayJoin()
	{
		// Until this frame passes isActive stays false, so SetTap calls are ignored and another
		// SetActiveState(true) would run EnterEntry again.
		yield return null;
		isActive = true;
		yield return StartCoroutine(OnStay());
		Exit();
	}

	protected virtual void OnEnter()
	{
	}

	protected virtual void OnExit()
	{
	}

	protected virtual IEnumerator OnStay()
	{
		yield return null;
	}

	protected IEnumerator InterruptWait(float WaitTime)
	{
		float time = 0;
		while (!manager.isSkip && time < WaitTime)
		{
			time = time + Time.deltaTime;
			yield return null;
		}
	}

	public void SetTap()
	{
		if (isActive)
		{
			isTap = true;
		}
	}

	protected IEnumerator WaitTap(float timeout = 0 ,bool ignoreSkip = false)
	{
		// A timeout of 0 waits for a tap with no limit. After the first frame its timeout is
		// negative, so the skip check below never ends it.
		bool infinity = timeout == 0;
		while (!isTap && (timeout > 0 || infinity))
		{
			timeout = timeout - Time.deltaTime;
			// Skip only ends the wait while at least 0.3 s remain; with a timeout of 0.5, it works
			// only in the first 0.2 s or so.
			if (manager.isSkip && !ignoreSkip && timeout >= 0.3f)
			{
				break;
			}
			yield return null;
		}
		// Clearing the tap keeps the same tap from also satisfying the next wait.
		isTap = false;
	}
}
