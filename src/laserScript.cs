/*
 * Enemy that fires a laser down one of three lanes. It first descends until its y is at most 4.5,
 * then sweeps between x -6 and 6, counting each crossing of its chosen lane, and on the last pass
 * it slows while approaching that lane. After more than maxRounds crossings it locks onto the lane
 * and waits hesitationTime. It then spawns the lazer object once with a matching camera shake and
 * destroys itself when lifespan runs out.
 */
using UnityEngine;

public class laserScript : MonoBehaviour
{
    private float settlePos;
    private System.Random rnd; 
    private Vector2 vel;
    [SerializeField]
    private float speed;
    private int rounds;
    [SerializeField]
    private int maxRounds;
    [SerializeField]
    private GameObject lazer;
    private bool fired;
    [SerializeField]
    private float lifespan;
    [SerializeField]
    private float hesitationTime;
    private float halfSpeed;
    private GameObject camera;
    private CameraShakeScript shake;
    [SerializeField]
    private AudioSource ambientSound;
    private void Start()
    {
        shake = GameManager.instance.GetComponent<CameraShakeScript>();
        halfSpeed = speed / 2;
        rnd = new System.Random();
        settlePos = rnd.Next(-6, 7);//Random number between -6 and 6
        // Lane 0, 1 or 2 sets settlePos to x -6, 0 or 6.
        float laneNumber = rnd.Next(0, 3);
        if (laneNumber == 0)
        {
            settlePos = -6;
        }
        if (laneNumber == 1)
        {
            settlePos = 0;
        }
        if (laneNumber == 2)
        {
            settlePos = 6;
        }

        rounds = 0;
        vel = Vector2.left;//Goes left
        fired = false;
    }
    private void Update()
    {
        if (transform.position.y > 4.5f)
        {
            transform.position = new Vector2(transform.position.x, transform.position.y - Time.deltaTime);
        }
        else
        {
            // Direction flips only once x has gone past ±6.
            if (transform.position.x > 6)
            {
                vel = Vector2.left;
            }
            if (transform.position.x < -6)
            {
                vel = Vector2.right;
            }
            // On the final pass, when within one unit of the lane and moving toward it, speed
            // drops to half the starting speed. halfSpeed is fixed at Start, so repeated frames do
            // not keep halving it.
            if (Mathf.Abs(transform.position.x - settlePos) < 1 && rounds == maxRounds)
            {
                if ((vel == Vector2.left) == (transform.position.x - settlePos > 0))
                {
                    speed = halfSpeed;
                }
            }

            // Comparing the side of settlePos before and after the move counts one round per
            // crossing. Example: with maxRounds at 2, firing starts after the third crossing.
            bool before = (transform.position.x > settlePos);
            transform.Translate(vel * speed * Time.deltaTime);

            if (before != (transform.position.x > settlePos))
            {
                rounds++;
            }
            // This block runs every frame once reached. The Translate above still moves the enemy,
            // so its position is snapped back to the lane each frame.
            if (rounds > maxRounds)
            {
                ambientSound.Stop();
                transform.position = new Vector2(settlePos, transform.position.y);//Just in case it went too far, left or right, it is fixed to start firing the lasers right away! Cool!
                gameObject.GetComponent<Animator>().SetTrigger("Angry");
                if (hesitationTime>0f)
                {
                    hesitationTime -= Time.deltaTime;
                }
                else if (!fired)
                {
                    gameObject.GetComponent<Animator>().SetTrigger("Shoot");
                    // The beam and the shake both last lifespan minus 0.25 seconds; lifespan
                    // itself starts counting down only in the frame after firing.
                    GameObject b = Instantiate(lazer, transform.position, transform.rotation);
                    b.GetComponent<lazerFireScript>().lazerLifespan = lifespan-0.25f;
                    shake.activate(0.1f, lifespan - 0.25f);
                    fired = true;

                }
                else
                {
                    lifespan -= Time.deltaTime;
                }

                if (lifespan < 0)
                {
                    Destroy(gameObject);
                }
            }
            
        }
        


    }

}
