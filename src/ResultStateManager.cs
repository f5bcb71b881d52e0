/*
 * Chains the child result states in ascending Id order, links each state to its neighbors and
 * starts the first one; taps are passed on to every state.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ResultStateManager : MonoBehaviour
{
	public List<ResultStateBase> ResultList;
	public Text Talk;
	public bool isSkip = false;
	public bool EnableSkip = false;

	void Start()
	{
		ResultList = GetComponentsInChildren<ResultStateBase>().ToList();
		ResultList.Sort((a,b) => a.Id - b.Id);

		for(var i=0;i<ResultList.Count;i++)
		{
			ResultList[i].manager = this;
			try
			{
				// The try blocks swallow the out-of-range index at the first and last state, so
				// their prev and next links are left unassigned.
				ResultList[i].prevState = ResultList[i-1];
			}catch{}
			try
			{
				ResultList[i].nextState = ResultList[i+1];
			}catch{}
		}
		Play();
	}

	public void Play()
	{
		ResultList[0].SetActiveState(true);
	}

	public void OnAllStateEndCallBack()
	{

	}

	public void OnTap()
	{
		foreach(var item in ResultList)
		{
			item.SetTap();
		}
		if(EnableSkip)
		{
			isSkip = true;
		}
	}
}
