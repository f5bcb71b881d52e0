/*
 * Declares the easing, looping and play-direction choices for tweens.
 */
namespace uTools
{
public enum EaseType
{
	linear,
	CurveManual
}

public enum LoopStyle
{
	Once,
	Loop,
	PingPong
}

public enum PlayDirection
{
	Forward,
	Reverse
}
}
