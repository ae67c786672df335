using UnityEngine;

/// <summary>
/// Carried by every enemy: the points a shot kill is worth, and what touching it does. A tank that
/// is not a bubble is hit; the plank is destroyed.
/// </summary>
public class EnemyProperties : MonoBehaviour
{
    public int DeathReward = 100;

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("Tanks"))
        {
            Player player = collision.gameObject.GetComponent<Player>();
            if (player != null && !player.isBubble)
            {
                GameManager.instance.OnPlayerHit(player, HitSource.Enemy);
            }
        }
        else if (collision.gameObject.layer == LayerMask.NameToLayer("Plank"))
        {
            GameManager.instance.OnPlankHit(collision.gameObject.GetComponent<Plank>(), transform.position);
        }
    }
}
