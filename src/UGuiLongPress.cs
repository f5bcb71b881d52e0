using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Press-and-hold on a UI element. Pressing fires onShortPress and onLongPress once; holding fires
/// onLongPress again after RepeatDelay seconds, then every RepeatInterval seconds until release.
/// Releasing (or leaving the element) fires onPressUp. onLongPress is skipped while a Selectable on
/// this object is not interactable (e.g. the level-up button without enough gold).
/// </summary>
public class UGuiLongPress : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
	private const float RepeatDelay = 0.5f;
	private const float RepeatInterval = 0.1f;

	public UnityEvent onLongPress = new UnityEvent();
	public UnityEvent onShortPress = new UnityEvent();
	public UnityEvent onPressUp = new UnityEvent();

	private bool _isPressed;
	private float _nextTime;

	public void OnPointerDown(PointerEventData eventData)
	{
		_isPressed = true;
		_nextTime = Time.unscaledTime + RepeatDelay;
		onShortPress.Invoke();
		FireLongPress();
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		Release();
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		Release();
	}

	void Update()
	{
		if (_isPressed && Time.unscaledTime >= _nextTime)
		{
			_nextTime = Time.unscaledTime + RepeatInterval;
			FireLongPress();
		}
	}

	void OnDisable()
	{
		_isPressed = false;
	}

	private void Release()
	{
		if (!_isPressed) return;
		_isPressed = false;
		onPressUp.Invoke();
	}

	private void FireLongPress()
	{
		Selectable selectable = GetComponent<Selectable>();
		if (selectable != null && !selectable.interactable) return;
		onLongPress.Invoke();
	}
}
