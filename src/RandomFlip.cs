using UnityEngine;

public class RandomFlip : MonoBehaviour
{

    [SerializeField] 
    private float FlipChance;
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
        // This is checked every frame, so the flip rate depends on frame rate.
        if (Random.value < FlipChance)
        {
            Vector3 scale = transform.localScale;
            scale.x *= -1;
            transform.localScale = scale;
        }
    }
}
