using UnityEngine;
using UnityEngine.Events;

public class BarrageAttack : MonoBehaviour {
    public float TimerTick;
    public UnityEvent OnTick;

    float ElapsedTime;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        ElapsedTime += Time.deltaTime;
        if(ElapsedTime >= TimerTick)
        {
            // The timer is reset to zero rather than reduced by TimerTick, so any overshoot is
            // dropped. A TimerTick of zero or less fires every frame.
            ElapsedTime = 0;
            if(OnTick != null)
            {
                OnTick.Invoke();
            }
        }       
	}

    /// <summary>
    /// 動作のON/OFF切替 
    /// </summary>
    public void OnOffToggle()
    {
        enabled = !enabled;
    }
}
