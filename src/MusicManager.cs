using UnityEngine;

/// <summary>
/// Length bounds are whole seconds for how long the song runs before another is picked.
/// </summary>
[System.Serializable]
public class Song {
    public AudioClip Clip;
    public int LengthMin, LengthMax;
    public float Volume;
}

[RequireComponent(typeof(AudioSource))]
public class MusicManager : MonoBehaviour {
    [SerializeField] private Song[] Songs;

    private AudioSource Source;

    void Start() {
        Source = GetComponent<AudioSource>();
        PickSong();
    }

    private float NextPlayTime;
    private int cur_song;
    void Update() {
        // Real time rather than scaled time, so rotation continues while the game is frozen.
        if (Time.realtimeSinceStartup > NextPlayTime) {
            PickSong();
        }
    }

    void PickSong() {
        // A random pick can repeat the current song; Songs must not be empty.
        cur_song = UnityEngine.Random.Range(0, Songs.Length);
        // Integer Range excludes the max, so a song with LengthMin 60, LengthMax 90 plays 60 to 89
        // seconds.
        NextPlayTime = Time.realtimeSinceStartup 
            + UnityEngine.Random.Range(Songs[cur_song].LengthMin, Songs[cur_song].LengthMax) ;

        Source.Stop();
        Source.clip = Songs[cur_song].Clip;
        Source.volume = Songs[cur_song].Volume;
        Source.Play();
    }
}
