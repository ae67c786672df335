/*
 * Skips the splash credits animation by setting its trigger in any frame where an input key goes
 * down.
 */
using UnityEngine;
using UnityEngine.UI;
using TeamUtility.IO;

public class SplashScreen : MonoBehaviour
{
    [SerializeField]
    private Animator CanvasAnimator = null;

    void Update()
    {
        if (InputManager.anyKeyDown)
        {
            CanvasAnimator.SetTrigger("ForceSkipCredits");
        }
    }
}
