/*
 * Opens and closes a window by toggling its GameObject, then calls a hook that subclasses override
 * for extra setup or teardown.
 */
using UnityEngine;

public class BaseViewController : MonoBehaviour
{
    public void OpenWindow() 
	{
        gameObject.SetActive(true);
        OnOpenWindow();
    }

    protected virtual void OnOpenWindow() 
	{
    }

    public void CloseWindow() 
	{
        gameObject.SetActive(false);
        OnCloseWindow();
    }

    protected virtual void OnCloseWindow() 
	{
    }
}
