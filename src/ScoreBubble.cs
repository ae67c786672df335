/*
 * Animates a floating score label. It grows from zero over GrowTime and wanders around its spawn
 * point until FloatTime. Then it flies to Destination while shrinking along VelocityCurve, and is
 * destroyed after FloatTime plus TravelTime. The spawner sets Destination and Scale before Start
 * runs.
 */
using UnityEngine;

public class ScoreBubble : MonoBehaviour
{
    public float GrowTime = 0.2f;
    public float FloatTime = 0.7f;
    public float TravelTime = 0.3f;
    public float FloatRangeMin = 10;
    public float FloatRangeMax = 25;
    public float Scale = 1;
    public AnimationCurve VelocityCurve;
    public Vector3 Destination;

    private float StartTime;
    private float Rand1;
    private float Rand2;

	private Vector3 originalPos;
	private Vector3 lastFloatPos;
    private float Range;

	// Use this for initialization
	void Start ()
    {
        StartTime = Time.time;
        transform.localScale = Vector3.zero;
        // Random phases between 0 and about 2π keep separate bubbles out of step. Range is the
        // wander radius.
        Rand1 = Random.Range(0f, 6.28f);
        Rand2 = Random.Range(0f, 6.28f);
        Range = Random.Range(FloatRangeMin, FloatRangeMax);
        originalPos = transform.position;
	}
	
	// Update is called once per frame
	void Update ()
    {
        float timeSinceStart = Time.time - StartTime;
        if (timeSinceStart > FloatTime + TravelTime)
        {
            // Destroy acts after this frame, so the rest of Update still runs once.
            Destroy(gameObject);
        }
        if (timeSinceStart < GrowTime)
        {
            transform.localScale = Vector3.one * (timeSinceStart / GrowTime)*Scale;
        }
        else transform.localScale = Vector3.one * Scale;
		if (timeSinceStart < FloatTime)
        {
            transform.position = originalPos + (Vector3.up * Mathf.Sin(Time.time + Rand1) * Range) + (Vector3.right * Range * Mathf.Cos(Time.time + Rand2));
            lastFloatPos = transform.position;
		}
		else
		{
            // amount goes from 0 to 1 over TravelTime. Position reads the curve forward and scale
            // reads it backward, so at 0.25 the size uses the curve at 0.75.
            float amount = (timeSinceStart - FloatTime) / TravelTime;
            transform.localScale = Vector3.one * VelocityCurve.Evaluate(1 - amount) * Scale;
			transform.position = Vector3.Lerp(lastFloatPos, Destination, VelocityCurve.Evaluate(amount));
        }
	}
}
