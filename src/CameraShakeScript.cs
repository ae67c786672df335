using UnityEngine;

/// <summary>
/// Shakes this object's position by up to magnitude for duration seconds, then puts it back where
/// it was. A new activate while shaking takes over from the current shake.
/// </summary>
public class CameraShakeScript : MonoBehaviour
{
    private float magnitude;
    private float remaining;
    private Vector3 restPosition;

    public void activate(float magnitude, float duration)
    {
        // Only the first shake records the rest position; a shake on top of it keeps that one.
        if (remaining <= 0)
        {
            restPosition = transform.position;
        }
        this.magnitude = magnitude;
        remaining = duration;
    }

    void Update()
    {
        if (remaining <= 0)
        {
            return;
        }

        remaining -= Time.deltaTime;
        if (remaining > 0)
        {
            transform.position = restPosition + new Vector3(Random.Range(-magnitude, magnitude), Random.Range(-magnitude, magnitude), 0);
        }
        else
        {
            transform.position = restPosition;
        }
    }
}
