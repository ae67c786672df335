using UnityEngine;

/// <summary>
/// Per-scene camera limits: how wide the view is in world units, and the highest Y the camera
/// reaches. GameManager builds its AliveBox from them.
/// </summary>
public class CameraManager : MonoBehaviour
{
    public float CameraViewWidth;
    public float MaxCameraYPos;
}
