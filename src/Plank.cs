using UnityEngine;
using System.Collections.Generic;
using System.Linq;

[RequireComponent(typeof(Rigidbody2D))]
public class Plank : MonoBehaviour {
    /// <summary>
    /// One entry per registered player, each owning a FixedJoint2D on the plank that is enabled
    /// only while connected.
    /// </summary>
    List<PlayerData> players;
    private class PlayerData {
        public Player player;
        public FixedJoint2D joint;
        public bool connected;
        public bool flipped;
    }

    public BoxCollider2D Collider { get; private set; }
    public HingeJoint2D Hinge { get; private set; }
    Rigidbody2D _PlankBody;
    [SerializeField] GameObject _PlankGibs;
    [SerializeField] GameObject _LandFX;
    CameraShakeScript shake;
    [SerializeField] AudioClip destroySound;
    public float PlankWidth { get { return Collider.size.x; } }

    [SerializeField]
    float _DeathExplosionForce = 2;
    [SerializeField]
    float _DeathExplosionRadius = 3;
    [SerializeField]
    float _PlayerLandImpulse = -2;

    bool ShouldActivateExplosion;
    Vector2 ExplosionPoint;
    Vector2 lastHitPoint = Vector2.zero;

    public void RegisterPlayer(Player p) {
        PlayerData dat = new PlayerData();
        dat.player = p;
        // A player already touching the plank at registration starts attached with the joint on.
        dat.connected = p.Collider.IsTouching(Collider);
        dat.joint = gameObject.AddComponent<FixedJoint2D>();
        dat.joint.connectedBody = dat.player.Body;
        dat.joint.enabled = dat.connected;
        // The connected anchor is pinned to the player's origin so the joint holds the player
        // where the plank anchor says, not where it happened to be.
        dat.joint.autoConfigureConnectedAnchor = false;
        dat.joint.connectedAnchor = Vector2.zero;

        players.Add(dat);
    }

    public bool DeregisterPlayer(Player p) {
        for (int i = 0; i < players.Count; ++i) {
            var regplayer = players[i];
            if (regplayer.player == p) {
                Destroy(regplayer.joint);
                players.RemoveAt(i);
                return true;
            }
        }
        return false;
    }

    private void OnDrawGizmosSelected( ) {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position + Vector3.up * -2, _DeathExplosionRadius);
    }

    public void Die(Vector2 hitPoint) {
        //Destroy spinny boi
        if (_PlankGibs != null )
        {
            Vector2 hingeWorldPosition = transform.TransformPoint(Hinge.anchor);

            GameObject gibsObj = Instantiate(_PlankGibs, hingeWorldPosition, transform.rotation);
            gibsObj.transform.rotation = Quaternion.Euler(new Vector3(0, 180, -transform.rotation.eulerAngles.z));
            foreach (Transform gib in gibsObj.transform)
            {
                
                
                Rigidbody2D rbody = gib.GetComponent<Rigidbody2D>();
                if (rbody != null)
                {
                    // ExplosionPoint is never set, so gibs and players are
                    // pushed from points derived from the plank transform.
                    ExplosionForce(rbody, ExplosionPoint + (Vector2)transform.TransformPoint(-Vector2.up * 2), _DeathExplosionRadius, _DeathExplosionForce, ForceMode2D.Force);
                }
            }
        }

        //play sound
        AudioSource.PlayClipAtPoint(destroySound, transform.position, 1f);
        //kill plank
        Destroy(gameObject);


        //player alive
        foreach (PlayerData p in players) {
            //remove joint
            Destroy(p.joint);
            p.player.attached = false;
           
            //explode player
            ExplosionForce(p.player.GetComponent<Rigidbody2D>(), ExplosionPoint + (Vector2)transform.TransformPoint(-Vector2.up * 2), _DeathExplosionRadius, _DeathExplosionForce, ForceMode2D.Force);
        }
    }

    //copied from Unity's AddExplosionForce but because theirs don't work we use this
    void ExplosionForce(Rigidbody2D body, Vector2 point, float radius, float force, ForceMode2D mode) {
        // Divides by the distance; a body exactly at the point gives NaN. Force falls linearly to
        // zero at the radius, e.g. radius 3 at distance 1.5 gives half force.
        Vector2 dir = body.position - point;
        float magnitude = dir.magnitude;
        dir /= magnitude;
        body.AddForce(Mathf.Clamp01((radius - magnitude) / radius) * force * dir, mode);
    }

    public bool MovePlayer(Player p, float dist) {
        foreach (var x in players) {
            if (x.player != p) continue;

            if (!x.connected) {
                return false;
            }

            Vector2 localAnchor = x.joint.anchor;
            // Slides the attach point along the plank, clamped to the collider's half width on
            // either side.
            localAnchor.x = Mathf.Clamp(localAnchor.x + dist, -Collider.size.x/2, Collider.size.x/2);

            x.joint.anchor = localAnchor;
            return true;
        }
        return false;
    }

    public bool DisconnectPlayer(Player p) {
        foreach (var x in players) {
            if (x.player != p) continue;
            if (!x.connected) {
                return false;
            }
            x.connected = false;
            x.joint.enabled = false;

            PlayLandFX(p);

            p.attached = false;

            return true;
        }

        return false;
    }

    public bool IsPlayerConnected(Player p) {
        foreach (var x in players) {
            if (x.player == p) {
                return x.connected;
            }
        }

        return false;
    }
    void Awake() {
        players = new List<PlayerData>();
        Collider = GetComponent<BoxCollider2D>();
        Hinge = GetComponent<HingeJoint2D>();
        _PlankBody = GetComponent<Rigidbody2D>();
        
    }

    void Start() {
        shake = GameManager.instance.GetComponent<CameraShakeScript>();
    }

    public void FlipPlayer(Player plr) {
        foreach (var x in players) {
            if (x.player != plr) continue;

            if (!x.connected) {
                return;
            }

            Rigidbody2D prev = x.joint.connectedBody;

            // Nudges the player five units through to the opposite face so the snap point lands on
            // the other side.
            plr.transform.position += transform.up * (x.flipped ? 5 : -5);
            bool f;
            Vector2 newLoc = GetPlankSnapPoint(plr, out f);
            x.flipped = !x.flipped;
            plr.transform.position = newLoc;
            plr.transform.rotation = transform.rotation;
            if (x.flipped) {
                plr.transform.Rotate(Vector3.forward * 180);
            }

            // Reassigning the body through null makes the joint re-link after the teleport.
            x.joint.connectedBody = null;
            x.joint.connectedBody = prev;

            x.joint.anchor =  transform.worldToLocalMatrix.MultiplyPoint(new Vector3(newLoc.x, newLoc.y, 0));
        }
    }

    public bool IsPlayerFlipped(Player p) {
        foreach (var x in players) {
            if (p == x.player) {
                return x.flipped;
            }
        }

        return false;
    }

    void OnCollisionEnter2D(Collision2D collision) {
        Player plr = collision.gameObject.GetComponent<Player>();
        Rigidbody2D body = collision.gameObject.GetComponent<Rigidbody2D>();
        BoxCollider2D col = collision.collider as BoxCollider2D;

        if (plr == null || plr.isBubble) {
            return;
        }

        foreach (var x in players) {
            // Players who left the plank less than half a second ago cannot reattach; checked
            // before matching, so it returns for any entry.
            if (Time.time - plr.airTime < 0.5) {
                return;
            }

            if (x.player != plr) continue;

            x.connected = true;
            x.joint.enabled = true;

            //get direction from player to plank
            Vector2 up = transform.up;
            Vector2 snappedPos = GetPlankSnapPoint(plr, out x.flipped);

            plr.transform.position = snappedPos;
            plr.transform.rotation = transform.rotation;
            if (x.flipped) {
                plr.transform.Rotate(Vector3.forward * 180);
            }

            x.joint.connectedBody = null;
            x.joint.connectedBody = body;
            // Connects at the bottom centre of the player's box collider; a player without a
            // BoxCollider2D would throw here.
            x.joint.connectedAnchor = new Vector3(0, -col.size.y/2);
            x.joint.anchor = transform.worldToLocalMatrix.MultiplyPoint(new Vector3(snappedPos.x, snappedPos.y, 0));

            plr.attached = true;

            // Spin is killed only for the first landing within a hundredth of a second, so
            // simultaneous landings don't each reset it.
            if (Time.time - LastLandTime > 0.01f) {
                _PlankBody.angularVelocity = 0;
            }
            LastLandTime = Time.time;

            //Hit plank of spin
            ApplyPlankImpulse(plr.transform.position, _PlayerLandImpulse * Vector2.Dot(-up, -Vector2.up));
            shake.activate(0.2f, 0.2f);

            PlayLandFX(plr);
            plr.PlayLandSound();
        }
    }

    Vector3 GetPlankSnapPoint(Player plr, out bool flipped) {
        Vector2 along = transform.right;
        Vector2 up = transform.up;

        Vector2 centre = new Vector2(transform.position.x, transform.position.y);
        Vector2 player = new Vector2(plr.transform.position.x, plr.transform.position.y);
        // Treats the plank as a segment two units long around its centre along its right axis,
        // regardless of the real collider width.
        Vector2 left = centre - along, right = centre + along;

        //find closest point on plank
        Vector2 snappedPos = ClosestPointOnLine(left, right, player);

        flipped = Vector2.Dot(plr.transform.position - (Vector3)snappedPos, up) < 0;
        // Below the plank the player sits at only 15% of the plank thickness from the centre line.
        return snappedPos + up * (Collider.size.y + 0.01f) * (flipped ? .15f : 1);
    }

    void PlayLandFX(Player plr) {
        Instantiate(_LandFX, plr.transform.position - Vector3.up * plr.GetComponent<SpriteRenderer>().sprite.bounds.size.y / 2 , plr.transform.rotation);
    }


    //copied from https://forum.unity3d.com/threads/inverselerp-linear-interpolation-backwards-but-for-2d-vector-3d-vector-or-more.410896/
    Vector2 ClosestPointOnLine(Vector2 l1, Vector2 l2, Vector2 p) {
        Vector2 pointvector = p - l1;
        Vector2 linevector = l2 - l1;
        float linemagnitude = linevector.magnitude;
        linevector /= linemagnitude;

        float result = Vector2.Dot(linevector, pointvector);

        Vector2 parallelvector = linevector * result;

        return l1 + parallelvector;
    }

    float LastLandTime = -9999;
    public void ApplyPlankImpulse(Vector2 position, float magnitude)
    {
        Vector2 along = transform.right;

        Vector2 centre = new Vector2(transform.position.x, transform.position.y);
        Vector2 left = centre - along, right = centre + along;

        Vector2 linediff = position - left;

        Vector2 dir = (right - left).normalized;

        //dot product is project (linediff - left) onto dir (so where on the plank he is)
        //0 = left, 1 = right
        float dist = Vector2.Dot(dir, linediff) / (right - left).magnitude;

        //want left -0.5 to right +0.5
        ApplyPlankImpulse((dist - 0.5f) * PlankWidth, magnitude);


    }

    //apply impulse torque to plank with distance from center of plank and magn. of the tourque
    public void ApplyPlankImpulse(float distance, float magnitude)
    {
        // Torque arm is clamped to half the plank width so off-end hits never exceed an end hit.
        if (Mathf.Abs(distance) > PlankWidth/2)
        {
            distance = Mathf.Sign(distance) * PlankWidth / 2;
        }

        _PlankBody.AddTorque(distance * magnitude, ForceMode2D.Impulse);
    }
}
