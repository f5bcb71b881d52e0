/*
 * Runs the town result setup on Start unless it is already done; going to battle plays a sound and
 * then loads the Battle scene.
 */
using UnityEngine;

public class TownManager : Singleton<TownManager>
{
	
	public bool ResultInitEnd = false;

	void Start()
	{
		if(!ResultInitEnd)
		{
			ResultInit();
		}
	}

	public void OnGoToBattle()
	{
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE(AudioManager.SEList.toTown);
		Application.LoadLevel("Battle");
	}

	public void ResultInit()
	{
		// Any exception from GotoTown is swallowed and leaves ResultInitEnd false, so a later call
		// can try again.
		try
		{
			GameManager.getInstance().GotoTown();
			ResultInitEnd = true;
		}catch{}		
	}

	
}
