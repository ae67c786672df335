/*
 * Projectile that flies along its local up axis and destroys itself after bulletTime seconds. Its
 * trigger handler reacts by layer. Against enemies it damages or kills them, and it bounces off
 * planks. Against a Player on the tank layer it respawns the player if that player is a bubble.
 * The camera shake component comes from GameManager.instance and is fetched in Start, so the
 * GameManager must exist before the shot spawns.
 */
using UnityEngine;
using System.Collections;

public class shotScript : MonoBehaviour
{
	float timeSinceCreation;
	
	[SerializeField]
	float velocity;
	
	[SerializeField]
	float bulletTime;

	private CameraShakeScript shake;
	[SerializeField]
	bool _DestroyOnHit=true;

	// Use this for initialization
	void Start ()
	{
		timeSinceCreation = 0;
		// Moves the shot one unit forward at spawn so it starts clear of its origin.
		transform.Translate (Vector2.up);
		shake = GameManager.instance.GetComponent<CameraShakeScript>();
	}
	public GameObject createThis(){
		return gameObject;
	}
	IEnumerator freeze(float dur, float delay){
		yield return new WaitForSeconds (delay);
		// With timeScale at 0, scaled time stops advancing, so the pause is timed by spinning on
		// real time for 0.1 seconds.
		Time.timeScale = 0;
		float time = Time.realtimeSinceStartup;
		do {
		} while(Time.realtimeSinceStartup - time < 0.1f);
				
				Time.timeScale = 1;
	}

	// Update is called once per frame
	void Update ()
	{
		transform.Translate (Vector2.up * velocity * Time.deltaTime);
		timeSinceCreation += Time.deltaTime;
		if (timeSinceCreation > bulletTime) {
			Destroy (gameObject);
		}
	}

	void OnTriggerEnter2D (Collider2D col)
{
	
		
				if (col.gameObject.layer == LayerMask.NameToLayer ("Enemies")) {

			if(_DestroyOnHit){
					// Only shots narrower than 1.5 units shake the camera and are destroyed.
					// Larger shots keep flying through enemies.
					if(transform.localScale.x<1.5f){
				shake.activate(0.1f,0.1f);
					Destroy (gameObject);
				}
			}
			ShifterEnemy shifter = col.gameObject.GetComponent<ShifterEnemy>();
			// A ShifterEnemy with more than one health loses one and moves sideways. Any other
			// enemy, or a shifter on its last health, is reported to the GameManager and
			// destroyed.
			if (shifter != null && shifter.health > 1){
				shifter.health--;
				// When xshift is 0, targetx is mirrored across x=0 (3 becomes -3). Otherwise
				// targetx moves xshift toward the centre (3 with xshift 1 becomes 2, and -3
				// becomes -2).
				if(shifter.xshift == 0){
					shifter.targetx = -shifter.targetx;
				} else {
					if(shifter.targetx > 0){
						shifter.targetx -= shifter.xshift;
					} else {
						shifter.targetx += shifter.xshift;
					}
				}
				

				shifter.shiftSound.Play();
			} else {
				GameManager.instance.OnEnemyKilled (col.transform, true);
				Destroy (col.gameObject);
			}
					
				} else if (col.gameObject.layer == LayerMask.NameToLayer ("Tanks")) {
			Player pl = col.gameObject.GetComponent<Player>();
			if(pl!=null){
				if(pl.isBubble){
					pl.Respawn();
				}
			}
		} else if (col.gameObject.layer == LayerMask.NameToLayer ("Plank")) {
			Rigidbody2D plank = col.gameObject.GetComponent<Rigidbody2D>();
			if (plank != null) {
				// The shot reflects only while it moves against the plank's up direction. This
				// stops a shot that is already heading away from being flipped back.
				if(Vector3.Dot(transform.up,col.transform.up)<0){
				transform.up = Vector3.Reflect(transform.up,col.transform.up);
				}
			}
			
				}
			
}

}
