/*
 * Base class for rows in the scrolling status lists. Subclasses set Id and status in Init, and the
 * base keeps the level-up button interactable only while status reports _isStrength, rechecking on
 * start, on enable and every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class SegmentControllerBase : MonoBehaviour
{
    [SerializeField]
	protected int Id;
	[SerializeField]
	protected Image icon;
	[SerializeField]
	protected Text Name, Level, Damage, buttonText;

	[SerializeField]
	protected Button LevelUPButton;
	[SerializeField]
	protected UGuiLongPress LongPress;

    [SerializeField]
    protected ChildTabManagerBase manager;
    public StatusBase status
	{
		get; protected set;
	}
    [SerializeField]
    protected ScrollRect scroll;
	protected virtual void Start(){
		// Looked up at run time, replacing any serialized value.
		scroll = GetComponentInParent<ScrollRect>();
		if (LongPress != null)
		{
			LongPress.onShortPress.AddListener(ScrollOFF);
			LongPress.onPressUp.AddListener(ScrollON);
		}

		UpdateButtonView();
	}
	protected virtual void OnEnable(){
		if(scroll != null){
			scroll.enabled = true;
		}
		UpdateButtonView();
	}
	protected virtual void Update(){
		UpdateButtonView();
	}
    protected virtual void UpdateButtonView()
    {
        // Guarded because status stays null until a subclass's Init assigns it.
        if (status != null && LevelUPButton != null)
        {
            LevelUPButton.interactable = status._isStrength;
        }
    }
	public abstract void Init(int id);

	public void SetManager(ChildTabManagerBase manager){
		this.manager = manager;
	}

	private void ScrollOFF(){
	}

	private void ScrollON(){
	}
}
