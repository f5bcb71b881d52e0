/*
 * Interpolates linearly from start to end, whatever EaseType is passed.
 */
namespace uTools
{
public static class EaseManager
{
	/*
	 * @brief value 0.0f～1.0fの進み具合を、typeの曲線でstartからendの値にする
	 * CurveManualはuTweenerがAnimationCurveで処理するので、ここでは直線と同じ
	 */
	public static float EasingFromType(float start, float end, float value, EaseType type)
	{
		return start + (end - start) * value;
	}
}
}
