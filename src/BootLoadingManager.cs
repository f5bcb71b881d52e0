/*
 * Starts loading the Battle scene asynchronously at low background priority when the object
 * starts, and offers Clear to delete every stored PlayerPrefs key.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;


public class BootLoadingManager : MonoBehaviour
{   
  private AsyncOperation async = null;

  private IEnumerator Start()
  {
    Application.backgroundLoadingPriority = ThreadPriority.Low;
    this.async = Application.LoadLevelAsync("Battle");
    this.async.allowSceneActivation = true;
    while(!async.isDone)
    {
      yield return async;
    }
    yield return async;
  }

  /// <summary>
  /// Deletes all saved player preferences.
  /// </summary>
  public void Clear()
  {
    PlayerPrefs.DeleteAll();
  }

}
