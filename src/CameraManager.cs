using UnityEngine;

/// <summary>
/// Holds the camera that the treasure effects are placed with.
/// </summary>
public class CameraManager : Singleton<CameraManager>
{
    public Camera EffectCamera;
}
