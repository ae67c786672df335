/*
 * Persistent singleton that records which tank sprite each of four players has confirmed, using -1
 * for none, and answers which sprites are still free. Selectors read and write it through
 * instance. The sprite id also picks the shot object at the same index, so TankSprites and
 * ShotObjects are indexed in parallel. The object survives scene loads and clears every choice
 * whenever the scene it started in becomes active again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerSelectManager : MonoBehaviour
{
    public static PlayerSelectManager instance { get; private set; }

    [SerializeField]
    private Sprite[] _TankSprites = null;

    [SerializeField]
    private GameObject[] _ShotObjects = null;

    private int[] SpritesForPlayers;

    public Sprite[] TankSprites { get { return _TankSprites; } }
    public GameObject[] ShotObjects { get { return _ShotObjects; } }

    /// <summary>
    /// Unset slots hold -1, which never equals a real sprite id.
    /// </summary>
    public bool IsSpriteSelected(int spriteid)
    {
        foreach (int sp in SpritesForPlayers)
        {
            if (sp == spriteid)
            {
                return true;
            }
        }

        return false;
    }

    public int GetSpriteIDForPlayer(int p)
    {
        return SpritesForPlayers[p];
    }

    public Sprite GetSpriteForPlayer(int p)
    {
        return TankSprites[SpritesForPlayers[p]];
    }

    public GameObject GetShotObjectForPlayer(int p)
    {
        return ShotObjects[SpritesForPlayers[p]];
    }

    public void SetSpriteIDForPlayer(int p, int spr)
    {
        SpritesForPlayers[p] = spr;
    }

    /// <summary>
    /// Checking starts at sprite 1, so sprite 0 is returned only after wrapping; with nothing
    /// taken, the result is 1.
    /// </summary>
    public int GetUnusedSprite()
    {
        return GetNextSprite(0);
    }

    /// <summary>
    /// Steps forward from og with wraparound and returns the first sprite nobody holds, or og
    /// itself once the loop comes back around. Example with 4 sprites, 1 and 2 taken, og 0: it
    /// checks 1 and 2, then returns 3.
    /// </summary>
    public int GetNextSprite(int og)
    {
        int n = og;
        do
        {
            n = (n + 1) % _TankSprites.Length;
        } while (IsSpriteSelected(n) && n != og);

        return n;
    }

    public int GetPrevSprite(int og)
    {
        int n = og;
        do
        {
            // Adding the length keeps the operand non-negative, so stepping back from 0 gives the
            // last sprite.
            n = (n - 1 + _TankSprites.Length) % _TankSprites.Length;
        } while (IsSpriteSelected(n) && n != og);

        return n;
    }

    void Awake()
    {
        SpritesForPlayers = new int[4];
        for (int i = 0; i < SpritesForPlayers.Length; i++)
        {
            SpritesForPlayers[i] = -1;
        }
    }

    void Start()
    {
        DontDestroyOnLoad(gameObject);

        int og_scene = SceneManager.GetActiveScene().buildIndex;
        // The handler keeps og_scene, the build index of the scene that was active at startup.
        SceneManager.activeSceneChanged += (a, b) =>
        {
            if (b.buildIndex == og_scene)
            {
                for (int i = 0; i < SpritesForPlayers.Length; i++)
                {
                    SpritesForPlayers[i] = -1;
                }
            }
        };
    }
    
    void OnEnable()
    {
        // When instance is already set, this copy destroys itself, so instance keeps pointing at
        // the first one.
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            instance = this;
        }
    }

    void OnDisable()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
