/*
 * Enemy that falls at a steady speed while easing sideways toward targetx, which starts at its
 * spawn x and can be changed by other scripts. Its sprite faces according to which side of x=0 it
 * is on.
 */
using UnityEngine;

public class ShifterEnemy : MonoBehaviour
{

	[SerializeField]
	public float speed;

	[SerializeField]
	public int health;

	public float targetx;

	public float xshift;

	[SerializeField]
	public AudioSource shiftSound;

	[SerializeField]
	private SpriteRenderer sprite;

	// Use this for initialization
	void Start ()
	{
		targetx = transform.position.x;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Each frame x covers 20% of the gap to targetx (x=0, targetx=2 gives 0.4), so the easing
		// speed depends on frame rate. y drops by speed units per second.
		transform.position = new Vector2 (transform.position.x + (targetx - transform.position.x) * 0.2f, transform.position.y - speed * Time.deltaTime);
		if (transform.position.x > 0) {
			sprite.flipX = true;
		} else {
			sprite.flipX = false;
		}
	}
}
