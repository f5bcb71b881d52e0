/*
 * Destroys the scene's Chartboost SDK object, if there is one, so that its ad service goes away.
 */
using UnityEngine;

public class CommonViewManager : Singleton<CommonViewManager>
{
	// 広告サービスのオブジェクトを破棄する（エンディングへ移る前に呼ばれる）
	public void ChartBoostDestroy()
	{
		ChartboostSDK.Chartboost chartboost = FindObjectOfType<ChartboostSDK.Chartboost>();
		if(chartboost != null) {
			Destroy(chartboost.gameObject);
		}
	}
}
