/*
 * Controls one player's tank. Each frame it tests the collider against the game manager's alive
 * box, counts down timed powerups, eases the scale toward its target and recharges energy. It also
 * fires shots and passes movement, jump and flip input to the plank the tank rides. Start
 * registers with the plank and the game manager. Die deregisters, clears powerups and switches to
 * a kinematic floating bubble that Update animates until Respawn restores physics and registers
 * again. Fire starts a squash coroutine whose flag stops Update from overwriting the scale
 * mid-animation.
 */
using UnityEngine;
using System.Collections;
using TeamUtility.IO;
using System.Xml.Serialization;
using UnityEngine.SocialPlatforms;

public class Player : MonoBehaviour
{
    [SerializeField]
    public PlayerID _Player; 
    [SerializeField]
    private string _FireInputAxis = "Fire";
    [SerializeField]
	private float _MovementSpeed = 1f;
	[SerializeField]
    private string _MovementInputAxis = "Horizontal";
	[SerializeField]
    public Plank _Plank;
	[SerializeField]
    private string _JumpInputAxis = "Jump";
	[SerializeField]
    private string _FlipInputAxis = "Flip";
	[SerializeField]
    private float _JumpImpulse = 0.5f;
	[SerializeField]
    private float _PlankJumpImpulse = 0.5f;
	[SerializeField]
    private float _JumpMoveTorque = 500;
	[SerializeField]
    private float _JumpMoveForce = 300;
	[SerializeField]
    private float _MaxFireRate = 0.15f;
    [SerializeField]
    public GameObject _BulletObject;
    [SerializeField]
    private GameObject _JumpFireFX;
    [SerializeField]
    private AudioSource fireSound;
    [SerializeField]
    private AudioSource jumpSound;
    [SerializeField]
    private AudioClip[] fireAudio;
    [SerializeField]
    private AudioSource moveSound;
    [SerializeField]
    private GameObject BubbleImage;
    /// <summary>
    /// Powerup fields hold remaining seconds. Other scripts set them and Update counts them down.
    /// </summary>
    public float hugeTank { get; set; }
    public float tinyTank { get; set; }
    public float tripleShot { get; set; }
    public float rapidFire { get; set; }
    public float hyperJets { get; set; }
    private GameObject attachedBubble;
    /// <summary>
    /// -1 means the tank has never fired, which every fire-rate check treats as allowed.
    /// </summary>
    private float _LastFireTime = -1;
    [SerializeField]
    private Vector2 deathPosition;
    [SerializeField]
    private float floatAmp;
    [SerializeField]
    private float initDeathVelocity;
    [SerializeField]
    private AudioClip[] deathSounds;
    [SerializeField]
    private GameObject _DeathExplosion;
    [SerializeField]
    private GameObject _ShootFX;
    [SerializeField]
    private AudioSource landSound;

    private CameraShakeScript shake;

    private float squashDuration = 0.15f;
    private float squashMagnitude = 0.5f;
    private bool squashing;

    /// <summary>
    /// Energy stays between 0 and 100 and recharges at 50 per second. A manual shot needs more than
    /// 30 and costs 30 times the scale, so a scale-3 tank spends 90 per shot.
    /// </summary>
    private float energyPerShot = 30;
    private float energyRecharge = 50;
    private float energy = 100;

    public float scale { get; set;}

    public BoxCollider2D Collider { get; private set; }
    public Rigidbody2D Body { get; private set; }
    public bool isBubble;
    public bool attached;
    public float airTime;
    private float deathTime;
    private float deathVelocity;

    [SerializeField]
    private GameObject TopOfTank;

    void Start()
    {
        scale = 1;
        attached = false;
        Collider = GetComponent<BoxCollider2D>();
        Body = GetComponent<Rigidbody2D>();
        // GameManager.instance must already exist, with a CameraShakeScript on it, when Start
        // runs.
        shake = GameManager.instance.GetComponent<CameraShakeScript>();
        GameManager.instance.OnPlayerSpawn(this);
        if (_Plank != null)
        {
			_Plank.RegisterPlayer(this);
		}
    }

    public void Die() {
        if (_Plank != null)
        {
            _Plank.DeregisterPlayer(this);
        }
        Debug.Log("Player Hit!");
        moveSound.Stop();
        Instantiate(_DeathExplosion, transform.position, Quaternion.identity);
        //set powerups to 0 on death
        hugeTank = 0;
        tinyTank = 0;
        rapidFire = 0;
        scale = 1;
        tripleShot = 0;
        hyperJets = 0;
        this.transform.localScale = new Vector3(1, 1, 1);
        // The integer Random.Range excludes its max, so any death clip can be picked.
        AudioSource.PlayClipAtPoint(deathSounds[Random.Range(0, deathSounds.Length)], transform.position, 1.5F);
        attached = false;
        // Bubble state: kinematic so physics stops moving the tank, then moved to deathPosition,
        // where Update makes it drift.
        isBubble = true;
        Body.isKinematic = true;
        deathTime = 0;
        deathVelocity = initDeathVelocity;
        transform.position = deathPosition;
        // The bubble is parented to the tank and set one unit lower on z. Respawn destroys it.
        attachedBubble = Instantiate(BubbleImage, transform);
        attachedBubble.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 1);
        //camera shakes on death
        shake.activate(0.5f, 0.5f);
    }

    /// <summary>
    /// Undoes Die's bubble state and registers again, as Start does.
    /// </summary>
    public void Respawn() {
        isBubble = false;
        Body.isKinematic = false;
        if (_Plank != null)
        {
            _Plank.RegisterPlayer(this);
        }
        if (attachedBubble != null) {
            Destroy(attachedBubble);
            attachedBubble = null;
        }
        GameManager.instance.OnPlayerSpawn(this);
    }

    private void Fire() {
        GameObject go = Instantiate(_BulletObject, 
            new Vector3(transform.position.x, transform.position.y, 0f), transform.rotation);
        // Bullets and effects take the tank's current scale, so shots grow and shrink with the
        // tank.
        go.transform.localScale = new Vector3(scale, scale, scale);
        // Triple shot adds two more bullets, turned 35 degrees each way about z.
        if (tripleShot > 0) {
            go = Instantiate(_BulletObject,
                new Vector3(transform.position.x, transform.position.y, 0f),
                transform.rotation * Quaternion.Euler(Vector3.forward * 35));
            go.transform.localScale = new Vector3(scale, scale, scale);
            go = Instantiate(_BulletObject,
                new Vector3(transform.position.x, transform.position.y, 0f), 
                transform.rotation * Quaternion.Euler(Vector3.forward * -35));
            go.transform.localScale = new Vector3(scale, scale, scale);
        }
        GameObject firefx = Instantiate(_ShootFX, TopOfTank.transform.position, transform.rotation);
        firefx.transform.parent = this.transform;
        firefx.transform.localScale = new Vector3(scale, scale, scale);
        // Index 0, 1 or 2, so fireAudio needs at least three clips.
        fireSound.clip = fireAudio[Random.Range(0, 3)];
        fireSound.Play();
        //camera shakes on shot
        shake.activate(0.08f, 0.2f);
        // Squash time grows with the square of scale: 0.15 s at scale 1 and 0.6 s at scale 2.
        // Tanks at 0.5 or smaller skip the squash.
        squashDuration = 0.15f * scale * scale;
        if (scale > 0.5f)
        {
            StartCoroutine(squash());
        }
    }

    /// <summary>
    /// In the first half x narrows and y stretches; in the second half both ease back. At
    /// completion 0.5 both branches give x 0.8² = 0.64 and y 1.13² ≈ 1.28, and at completion 1 both
    /// factors are 1. A frame exactly at 0.5 matches neither branch and keeps the previous scale.
    /// </summary>
    private IEnumerator squash() {
        float originalMag = squashMagnitude;
        float elapsedTime = 0;

        squashing = true;

        while (elapsedTime < squashDuration) { 

            elapsedTime += Time.deltaTime;
            float completion = elapsedTime / squashDuration;

            if(completion < 0.5f)
            {
                transform.localScale = new Vector3(scale * Mathf.Pow(1 - (completion * 0.4f), 2),scale * Mathf.Pow((completion * 0.26f) + 1,2),scale * 1);
            }
            if (completion > 0.5f)
            {
                transform.localScale = new Vector3(scale * Mathf.Pow(0.8f + ((completion - 0.5f) * 0.4f), 2), scale * Mathf.Pow(1.13f - (0.26f * (completion - 0.5f)), 2), scale * 1);
            }
            yield return null;
        }

        // Restores uniform scale and clears the flag, so Update takes over the scale again.
        transform.localScale = new Vector3(scale, scale, scale);
        squashMagnitude = originalMag;
        squashing = false;
    }
	
	public void PlayLandSound()
	{
		landSound.Play();
	}

    private bool _PlankFlipped = false;
    void Update() {
        var bounds = GameManager.instance.AliveBox;
        var corners = new Vector2[]{
            transform.TransformPoint(new Vector2(-Collider.size.x/2, Collider.size.y/2)),
            transform.TransformPoint(new Vector2(Collider.size.x/2, Collider.size.y/2)),
            transform.TransformPoint(new Vector2(-Collider.size.x/2, -Collider.size.y/2)),
            transform.TransformPoint(new Vector2(Collider.size.x/2, -Collider.size.y/2))
        };
        // Corners are in world space, including rotation and scale. The tank is out of bounds if
        // any corner leaves AliveBox.
        bool outOfBounds = !bounds.Contains(corners[0]) || 
            !bounds.Contains(corners[1]) || 
            !bounds.Contains(corners[2]) || 
            !bounds.Contains(corners[3]);
        if (isBubble) {
            moveSound.Stop();
            deathTime += Time.deltaTime;
            // Beyond 15 units from x = 0 the drift is turned back toward the centre at the same
            // speed. Height bobs as a sine of time since death, around deathPosition.y with
            // amplitude floatAmp.
            if (Mathf.Abs(transform.position.x) > 15) {
                deathVelocity = System.Math.Sign(0f - transform.position.x) * System.Math.Abs(deathVelocity);
            }
            transform.position = new Vector3(transform.position.x + deathVelocity * Time.deltaTime, deathPosition.y + (float)System.Math.Sin(deathTime) * floatAmp, 0f);
        } else {
            // This is called every frame the tank stays out of bounds.
            if (outOfBounds)
                GameManager.instance.OnPlayerHit(this, HitSource.OutOfBounds);

            // Huge takes precedence over tiny. Huge grows the scale at 3 per second up to 3, and
            // tiny shrinks it at 0.5 per second down to 0.4. With neither active, scale falls at 3
            // per second or rises at 0.5 per second, then snaps to 1 within 0.01. For example,
            // scale 3 returns to 1 in about 0.67 s.
            if (hugeTank > 0) {
                hugeTank -= Time.deltaTime;
                if (scale < 3) {
                    scale += 3f * Time.deltaTime; 
                } else {
                    scale = 3;
                }
            } else if (tinyTank > 0) {
                tinyTank -= Time.deltaTime;
                if (scale > 0.4) {
                    scale -= 0.5f * Time.deltaTime;
                } else {
                    scale = 0.4f;
                }
            } else if (scale > 1.01) {
                scale -= 3f * Time.deltaTime;
            } else if (scale < 0.99) {
                scale += 0.5f * Time.deltaTime;
            } else {
                scale = 1;
            }
            if (!squashing) this.transform.localScale = new Vector3(scale, scale, scale);

            energy = System.Math.Min(energy + energyRecharge * Time.deltaTime, 100);

            if (tripleShot > 0) {
                tripleShot -= Time.deltaTime;
            }
            // Rapid fire shoots every _MaxFireRate seconds with no input and no energy cost.
            if (rapidFire > 0) {
                rapidFire -= Time.deltaTime;
                if (Time.time - _LastFireTime > _MaxFireRate || _LastFireTime == -1) {
                    Fire();
                    _LastFireTime = Time.time;
                }
            }
            // By operator precedence, only the joystick button is limited by _MaxFireRate times
            // scale squared. A keyboard press fires whenever energy is above 30.
            if (InputManager.GetButtonDown(_FireInputAxis, _Player) ||
                (InputManager.GetButtonDown(_FireInputAxis + " Joystick", _Player) && 
                    (Time.time - _LastFireTime > _MaxFireRate * scale * scale ||
                    _LastFireTime == -1))) {
                if (energy > energyPerShot) {
                    Fire();
                    _LastFireTime = Time.time;
                    energy -= scale * energyPerShot;
                }
            }
            if (hyperJets > 0) {
                hyperJets -= Time.deltaTime;
            }

            // Without a plank there is no movement, jump or flip.
            if (_Plank == null) {
                moveSound.Stop();
                return;
            }

            float axis = InputManager.GetAxis(_MovementInputAxis, _Player);
            float joystickAxis = InputManager.GetAxis(_MovementInputAxis + " Joystick", _Player);
    
			// The dot is the cosine of the plank's tilt. Flip state changes only beyond about 72.5
			// degrees from horizontal either way. Near a sideways plank the last state is kept,
			// and input is reversed while the plank is upside down.
			float dot = Vector2.Dot(_Plank.transform.up, Vector2.up);
			if (Mathf.Abs(dot) > 0.3f)
			{
				if (_PlankFlipped != (dot < 0))
				{
					_PlankFlipped = !_PlankFlipped;
				}
			}
			
			// The joystick overrides the keyboard axis unless it is within 0.01 of zero.
			float axisValue = ((Mathf.Abs(joystickAxis) < 0.01f) ? axis : joystickAxis) * (_PlankFlipped ? -1 : 1);
			_Plank.MovePlayer(this, axisValue * _MovementSpeed * Time.deltaTime);

            // The move sound plays only while attached and the input is at least 0.1.
            if (attached) {
                if (Mathf.Abs(axisValue) < 0.1f && moveSound.isPlaying) {
                    moveSound.Stop();
                } else if (Mathf.Abs(axisValue) >= 0.1f && !moveSound.isPlaying) {
                    moveSound.Play();
                }
            } else {
                moveSound.Stop();
            }
            _Plank.MovePlayer(this, axisValue * _MovementSpeed);

			if (InputManager.GetButtonDown(_JumpInputAxis, _Player) || InputManager.GetButtonDown(_JumpInputAxis + " Joystick", _Player))
			{
				// A jump needs the tank connected to the plank, and the tank disconnects first.
				// Hyper jets double only the tank's impulse.
				if (_Plank.IsPlayerConnected(this))
				{
					_Plank.DisconnectPlayer(this);
					float impulse = _JumpImpulse;
					if (hyperJets > 0) {
						impulse *= 2;
					}
					// This dot is 1 when the tank is upright and -1 when it is upside down, so the
					// push on the plank changes sign with it.
					_Plank.ApplyPlankImpulse(transform.position, _PlankJumpImpulse * Vector2.Dot(-transform.up, -Vector2.up));
					bool flipped = _Plank.IsPlayerFlipped(this);
					// The impulse follows the plank's normal and is reversed when the tank rides
					// the underside. Torque and sideways force follow the input, so a jump carries
					// the tank's motion.
					Body.AddForce(impulse * _Plank.transform.up * (flipped ? -1 : 1), ForceMode2D.Impulse);
					Body.AddTorque(-axisValue * _JumpMoveTorque * (flipped ? -1 : 1));
					Body.AddForce(_JumpMoveForce * axisValue * _Plank.transform.right);
					// airTime holds the time of the jump, not a duration.
					airTime = Time.time;
					jumpSound.Play();
					// The jump effect spawns half the sprite's height below the pivot, in local
					// space.
					GameObject firefx = Instantiate(_JumpFireFX, transform.TransformPoint(-Vector3.up * GetComponent<SpriteRenderer>().sprite.bounds.size.y / 2), transform.rotation);
                    firefx.transform.parent = this.transform;
                    firefx.transform.localScale = new Vector3(scale, scale, scale);
				}
			}

			if (InputManager.GetButtonDown(_FlipInputAxis, _Player) || InputManager.GetButtonDown(_FlipInputAxis + " Joystick", _Player))
			{
				_Plank.FlipPlayer(this);
			}
        }
    }
}
