/*
 * Drops a spider from its start height along a Bezier path and stretches a web object behind it,
 * sized by how far it has fallen. The web is destroyed with the spider.
 */
using UnityEngine;

public class Spider : MonoBehaviour {
	[SerializeField]public float speed;

    private float posY;
    [SerializeField]
    private float startTime;
    [SerializeField]
    private GameObject web;
    private GameObject myWeb; 

	// Use this for initialization
	void Start ()
    {
        myWeb = Instantiate(web, transform.position, transform.rotation);
        myWeb.transform.position = new Vector3(myWeb.transform.position.x, myWeb.transform.position.y, 1);
        myWeb.transform.localScale = new Vector3(0, 0, 0);
        startTime = Time.time;
        posY = transform.position.y;
    }
    float spiderHeight() {
		float x = transform.position.x;
		float time = Time.time-startTime;
		
		// Control heights are relative to the start: the path dips, rises, then ends 20 lower.
		float[] yy = new float[4] {0, -12, 10, -20};
		for (int i=0; i<yy.Length; i++) {
			yy [i] += posY;
		}

		float[] xx = new float[4] {x,x,x,x};

        // speed × time is the curve parameter, so the path takes 1/speed seconds.
        if (speed * time > 1)
        {
            // After the path ends, the spider falls 0.5 × speed per frame, not per second.
            return transform.position.y - 0.5f * speed;
        }
        
        return BezierCurve.bezier(xx, yy, speed*time)[1];
    }

	// Update is called once per frame
	void Update () {
        // Web length is the fall distance over 5.5. Above the start, or 55 units or more below it,
        // the length drops to 0.1.
        float web_scale = (posY - transform.position.y) / 5.5f;
        if (web_scale < 0) web_scale = 0.1f;
        if (web_scale>=10) web_scale = 0.1f;
        myWeb.transform.localScale = new Vector3(0.3f, web_scale, myWeb.transform.localScale.z);
        transform.position = new Vector2(transform.position.x, spiderHeight());

	}

    void OnDestroy()
    {
        Destroy(myWeb);
    }
}
