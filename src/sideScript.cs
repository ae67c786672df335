/*
 * Enemy that follows a four-point Bezier path set up in Start. The path runs from its spawn point,
 * up to halfway toward y=8, across to x=0, then down to (0, -1.9). Each frame t advances by speed,
 * and speed itself grows by 0.13 per second, so the enemy speeds up along the path. When
 * BezierCurve.bezier returns null, the Rigidbody2D becomes non-kinematic and physics takes over.
 * Both control point arrays must already hold at least four entries before Start runs.
 */
using UnityEngine;

public class sideScript : MonoBehaviour
{
	
	[SerializeField]
	float speed;
	float mSpeed;

	float posX;
	float posY;

	public float[] controlPointsX;
	public float[] controlPointsY;
	private float t;

	// Use this for initialization
	void Start ()
	{
		controlPointsX [0] = transform.position.x;
		controlPointsY [0] = transform.position.y;

		controlPointsX [1] = transform.position.x;
		// The second and third points share the midpoint height between spawn y and 8. Spawning at
		// y=2 gives 5.
		controlPointsY [1] = (8 + transform.position.y) / 2;

		controlPointsX [2] = 0;
		controlPointsY [2] = (8 + transform.position.y) / 2; 

		controlPointsX [3] = 0;
		controlPointsY [3] = -1.9f; 
		
		print (controlPointsY);
		
		print (controlPointsX);

		t = 0;
		// Sprites spawned left of centre are flipped.
		if (transform.position.x < 0) {
			GetComponent<SpriteRenderer> ().flipX = true;}
						
	}

	// Update is called once per frame
	void Update ()
	{
		t += Time.deltaTime * speed;
		speed += 0.13f * Time.deltaTime;
		float[] bezierPt = BezierCurve.bezier (controlPointsX, controlPointsY, t);
		if (bezierPt != null) {
			transform.position = new Vector2 (bezierPt [0], bezierPt [1]);
		} else {
			gameObject.GetComponent<Rigidbody2D> ().isKinematic = false;
		}
	}
}
