using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TeamUtility.IO;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Needs its own Camera for orthographicSize and a CameraManager for view width and max Y; both are
/// cached in Start and re-fetched by the gizmo methods in edit mode.
/// </summary>
[RequireComponent(typeof(Camera), typeof(CameraManager))]
public class GameManager : MonoBehaviour {
    /// <summary>
    /// Last GameManager to wake; cleared before a scene reload so nothing reaches the one being
    /// torn down.
    /// </summary>
    public static GameManager instance;

    private List<Player> Players;

    [SerializeField] private AudioClip enemyDeathClip;
    [SerializeField] private Transform enemyDeathFX;
    [SerializeField] private ScoreVisuals _ScoreVis;

    [SerializeField] private float _ArenaBottom;
    /// <summary>
    /// Region where things count as alive: camera width centred on this object, from _ArenaBottom
    /// up to the camera's highest Y plus two and a half screen heights. Example: orthographicSize
    /// 5, MaxCameraYPos 10, bottom -8 gives maxY 10 + 5*10/2 = 35 and height 43.
    /// </summary>
    public Rect AliveBox {
        get {
            float screenMaxY = cam.orthographicSize * 2;
            float maxY = _CamManager.MaxCameraYPos + 5 * screenMaxY / 2f;
            float minY = _ArenaBottom;

            return new Rect(transform.position.x - _CamManager.CameraViewWidth/2, minY, _CamManager.CameraViewWidth, maxY - minY);

        }
    }

    [SerializeField] private WaterMesh _Water;
    public int Score {
        get {
            return _Score;
        }
        // Setting the score also redraws it at the last enemy death point, so OnEnemyKilled must
        // record that point before adding the reward.
        private set {
            _Score = value;
            if (_ScoreVis != null)
            {
                _ScoreVis.UpdateScore(_Score, Camera.main.WorldToScreenPoint(lastDeathPosition));
            }
        }
    }

    private int _HighScore;
    public int HighScore {
        get {
            return _HighScore;
        }
        // Every write is persisted straight to PlayerPrefs under the same key Start reads.
        set {
            _HighScore = value;
            PlayerPrefs.SetInt("HighScore", value);
            PlayerPrefs.Save();
        }
    }

    private int _Score;

    [SerializeField] RectTransform _LoseText;
    [SerializeField] Text _HighScoreCongrats;
    [SerializeField] Text _HighScoreText;

    [SerializeField] Transform[] SpawnPoints;
    
    private Vector3 lastDeathPosition = Vector3.zero;

    [SerializeField] private Transform PlayerPrefab;

    bool _Lost = false;

    [SerializeField] private Plank _Plank;

    [SerializeField] private Player[] _DebugPlayers;

    Camera cam;
    CameraManager _CamManager;
    private void Awake() {
        instance = this;
        Players = new List<Player>();
    }

    // Use this for initialization
    void Start() {
        if (PlayerSelectManager.instance != null) {
            PlayerSelectManager pm = PlayerSelectManager.instance;

            // Fixed four slots; SpawnPoints must hold at least four entries, and a sprite ID of -1
            // means that slot was not chosen.
            for (int i = 0; i < 4; ++i) {
                if (pm.GetSpriteIDForPlayer(i) != -1) {
                    Transform g = Instantiate(PlayerPrefab,
                        SpawnPoints[i].position, Quaternion.identity);

                    SpriteRenderer spriteRend = g.GetComponent<SpriteRenderer>();
                    spriteRend.sprite = pm.GetSpriteForPlayer(i);

                    Player plr = g.GetComponent<Player>();
                    plr._Player = (PlayerID) i;
                    plr._Plank = _Plank;
                    plr._BulletObject = pm.GetShotObjectForPlayer(i);
                }
            }

            // Scene-placed test players are removed only when coming from player select; launching
            // the scene directly keeps them.
            foreach (var item in _DebugPlayers) {
                Destroy(item.gameObject);
            }
        }

        cam = GetComponent<Camera>();
        _CamManager = GetComponent<CameraManager>();

        // Reads the backing field directly so loading does not write the value back to
        // PlayerPrefs.
        _HighScore = PlayerPrefs.GetInt("HighScore", 0);

        if (_HighScoreText != null) {
            _HighScoreText.text = "High Score: " + HighScore;
        }

        if (_Water != null) {
            // Water sits half a unit above the arena bottom; x is always reset to 0.
            _Water.transform.position = new Vector3(0f, _ArenaBottom + 0.5f, _Water.transform.position.z);
        }


    }

    // Update is called once per frame
    void Update() {
        // Restart and menu input is read from player one only, and only after every player is
        // dead.
        if (_Lost) {
            if (InputManager.GetButtonDown("Submit", PlayerID.One) ||
                InputManager.GetButtonDown("Submit Joystick", PlayerID.One))
            {
                instance = null;
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
            }
            if (InputManager.GetButtonDown("Cancel", PlayerID.One) ||
                InputManager.GetButtonDown("Cancel Joystick", PlayerID.One))
            {
                instance = null;
                SceneManager.LoadScene("MainMenu");
            }
        }
    }

    void OnDrawGizmos() {
        if (cam == null) {
            cam = GetComponent<Camera>();
        }

        if (_CamManager == null) {
            _CamManager = GetComponent<CameraManager>();
        }

        Gizmos.color = Color.green;
        Gizmos.DrawWireCube(AliveBox.center, AliveBox.size);
    }

    private void OnDrawGizmosSelected() {
        if (cam == null) {
            cam = GetComponent<Camera>();
        }

        if (_CamManager == null) {
            _CamManager = GetComponent<CameraManager>();
        }

        Gizmos.color = Color.red;
        Vector3 vec = Vector3.right * _CamManager.CameraViewWidth / 2f;
        Vector3 min = transform.position - vec, max = transform.position + vec;
        Gizmos.DrawLine(min, max);
        Gizmos.DrawLine(min - Vector3.up, min + Vector3.up);
        Gizmos.DrawLine(max - Vector3.up, max + Vector3.up);
    }

    public void OnPlayerSpawn(Player p) {
        if (!Players.Contains(p)) {
            Players.Add(p);
        }
    }

    public void OnPlayerHit(Player p, HitSource r) {
        p.Die();

        // Game over triggers when the last registered player is removed; a player who never called
        // OnPlayerSpawn is not counted.
        Players.Remove(p);
        if (Players.Count == 0) {
            _LoseText.gameObject.SetActive(true);
            _Lost = true;
            // Strictly greater, so tying the saved high score shows no congratulations.
            if (Score > HighScore) {
                HighScore = Score;
                _HighScoreCongrats.gameObject.SetActive(true);
                _HighScoreText.text = "High Score: " + HighScore;
            }
        }
    }

    public void OnEnemyKilled(Transform enemy, bool score) {
        EnemyProperties prop = enemy.GetComponent<EnemyProperties>();
        // Pushed one unit forward along z before being used as the score popup's screen position.
        lastDeathPosition = enemy.position + Vector3.forward;
        if (prop != null && score) {
            Score += prop.DeathReward;
        }
        AudioSource.PlayClipAtPoint(enemyDeathClip, enemy.position);
        Instantiate(enemyDeathFX, enemy.position, Quaternion.identity);
    }

    public void OnPlankHit(Plank p, Vector2 position) {
        p.Die(position);
    }

    IEnumerator freeze(float dur, float delay) {
        yield return new WaitForSeconds(delay);
        // Busy-waits on real time while timeScale is 0; the whole frame stalls for dur seconds
        // before time resumes.
        Time.timeScale = 0;
        float time = Time.realtimeSinceStartup;
        do {

        } while (Time.realtimeSinceStartup - time < dur);
        Time.timeScale = 1;
    }
}
