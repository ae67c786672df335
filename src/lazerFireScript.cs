/*
 * Laser beam that appears below its spawner, widens by widthGrowth per second, removes itself
 * after lazerLifespan seconds, and acts on whatever its trigger touches.
 */
using UnityEngine;

public class lazerFireScript : MonoBehaviour
{
    [SerializeField]
    private float widthGrowth;
    private float timeSinceCreated;
    public float lazerLifespan;//The other script will set this to lifespan-0.25f, so the laser is gone shortly before the boss itself is destroyed

    void Start()
    {
        // Example: spawned at y 4.5, y becomes 4.5/2 - 2 = 0.25, and the Translate then moves it
        // one unit lower, to -0.75.
        transform.position = new Vector3(transform.position.x, (transform.position.y - transform.position.y / 2)-2, 0);
        transform.localScale = new Vector3(0.5f, 3, 1);
        timeSinceCreated = 0;
        transform.Translate(Vector2.down);
    }

    void Update()
    {
        timeSinceCreated += Time.deltaTime;
        transform.localScale += new Vector3(widthGrowth * Time.deltaTime, 0, 0);

        if (timeSinceCreated > lazerLifespan)
        {
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        print(col.gameObject.layer);
        // Tanks are reported to GameManager unless isBubble is set, and are never destroyed here.
        // Enemies are reported and destroyed. Any other object is destroyed unless it is named
        // Plank.
        if (col.gameObject.layer == LayerMask.NameToLayer("Tanks"))
        {
            Player hitPlayer = col.gameObject.GetComponent<Player>();

            if(hitPlayer != null && !hitPlayer.isBubble)
            {
                GameManager.instance.OnPlayerHit(hitPlayer, HitSource.Enemy);
            }
        }
        else if (col.gameObject.layer == LayerMask.NameToLayer("Enemies"))
        {
            GameManager.instance.OnEnemyKilled(col.transform, false);
            Destroy(col.gameObject);
        }
        else if(col.gameObject.name != "Plank")
        {
            Destroy(col.gameObject);
        }
    }
}
