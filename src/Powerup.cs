/*
 * Makes a pickup rise at upSpeed while swaying around its spawn x. When a living tank touches it,
 * it grants a random timed powerup, plays that powerup's sound and destroys itself.
 */
using UnityEngine;

public class Powerup : MonoBehaviour
{

    [SerializeField]
    private float upSpeed;
    [SerializeField]
    private float lrAmp;
    [SerializeField]
    private float lrSpeed;
    [SerializeField]
    private AudioClip[] powerupSounds;
    private float initx;
    // Use this for initialization
    void Start()
    {
        initx = transform.position.x;
    }

    // Update is called once per frame
    void Update()
    {
        // The sway uses global time, so pickups with equal settings sway in step. Depth stays at
        // -1.
        transform.position = new Vector3(initx + lrAmp * Mathf.Sin(Time.time * lrSpeed), transform.position.y + upSpeed * Time.deltaTime, -1f);
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.gameObject.layer == LayerMask.NameToLayer("Tanks"))
        {
            Player pC = col.gameObject.GetComponent<Player>();
            // Tanks in the bubble state pass through without collecting.
            if (pC != null && !pC.isBubble)
            {
                //Random powerup:
                //0 - rapidFire
                //1 - hugeTank
                //2 - tinyTank
                //3 - tripleShot
                //4 - hyperJets
                int power = Random.Range(0, 5);
                switch (power) {
                    case 0:
                        pC.rapidFire = 1.5f;
                        break;
                    case 1:
                        // Huge and tiny cancel out: taking one while the other is active only
                        // clears the active one.
                        if (pC.tinyTank > 0) {
                            pC.tinyTank = 0;
                        } else {
                            pC.hugeTank = 4f;
                        }
                        break;
                    case 2:
                        if (pC.hugeTank > 0) {
                            pC.hugeTank = 0;
                        } else {
                            pC.tinyTank = 4f;
                        }
                        break;
                    case 3:
                        pC.tripleShot = 6f;
                        break;
                    case 4:
                        pC.hyperJets = 10f;
                        break;
                    default:
                        break;
                }


                AudioSource.PlayClipAtPoint(powerupSounds[power], transform.position, 2f);
                Destroy(gameObject);
            }
        }
    }
}
