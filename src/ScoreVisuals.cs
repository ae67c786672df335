/*
 * Shows a score that counts toward its target at ScoreVelocity points per second, zero-padded to
 * ScoreDigits. Each new score spawns a bubble that shows the change and flies toward the text.
 */
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(Text))]
public class ScoreVisuals : MonoBehaviour
{
    private Text ScoreText;
    private int CurrentScore;
    private int WantedScore;
    public float ScoreVelocity = 1000;
    public float ScoreDigits = 10;
    [SerializeField] private GameObject ScoreBubblePrefab;
    
    // Use this for initialization
    void Start ()
    {
        ScoreText = GetComponent<Text>();
    }
	
	// Update is called once per frame
	void Update ()
    {
        if (CurrentScore < WantedScore)
        {
            // The cast truncates: at 60 fps a frame adds 16 points. The clamp stops overshoot.
            CurrentScore += (int)(ScoreVelocity * Time.deltaTime);
            if (CurrentScore > WantedScore) CurrentScore = WantedScore;
        }
        else if (CurrentScore > WantedScore)
        {
            CurrentScore -= (int)(ScoreVelocity * Time.deltaTime);
            if (CurrentScore < WantedScore) CurrentScore = WantedScore;
        }
        // With ScoreDigits 10 the format is "D10", so 42 shows as 0000000042.
        ScoreText.text = "Score: " + CurrentScore.ToString("D"+ScoreDigits);
    }

    public void UpdateScore(int score, Vector3 position)
    {
        // This is the change from the last target, not from the shown value, so 100 to 150 shows
        // "+50".
        float change = score - WantedScore;
        // The integer range gives an offset of -20 to 19 on each axis.
        Vector3 start = position + (Random.Range(-20,20) * -Vector3.up + Random.Range(-20,20)*Vector3.right);
        GameObject scoreBubble = Instantiate(ScoreBubblePrefab, start , Quaternion.identity);
        ScoreBubble bubbleScript = scoreBubble.GetComponent<ScoreBubble>();
        bubbleScript.Destination = this.transform.position + new Vector3(200, 50, 0);
        bubbleScript.Scale = Random.Range(0.8f, 1.2f);
        scoreBubble.GetComponentInChildren<Text>().text = (change > 0 ? "+" : string.Empty) + change;
        // Moves the bubble to the grandparent, keeping its world position. This object must have a
        // parent and a grandparent.
        scoreBubble.transform.SetParent(transform.parent.parent, true);
        WantedScore = score;
    }
}
