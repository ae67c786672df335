/*
 * Hangs a spider on a hinge joint at its start point and turns it 150 degrees so it swings. Each
 * frame it moves the joint's local anchor to lengthen the pendulum. A web object is rotated and
 * scaled to match the spider's distance from the start.
 */
using UnityEngine;

public class SwingingSpider : MonoBehaviour
{
    [SerializeField]
    private HingeJoint2D joint;
	[SerializeField]public float speed;
    [SerializeField]
    private GameObject web;
    private GameObject myWeb;
    private float posY;
    private float posX;
    // Use this for initialization
    void Start()
    {
        myWeb = Instantiate(web, 
            new Vector3(transform.position.x,transform.position.y,1), transform.rotation);
        myWeb.transform.localScale = new Vector3(0, 0, 0);
        posY = transform.position.y;
        posX = transform.position.x;
        transform.Rotate(0, 0, 150);
        joint.anchor = new Vector2(0,0);
        joint.autoConfigureConnectedAnchor = false;
        // With auto configuration off, the connected anchor stays at the start position.
        joint.connectedAnchor = new Vector2(transform.position.x, transform.position.y);
    }

    // Update is called once per frame
    void Update()
    {
        // Height above the start counts as zero.
        float vdis = Mathf.Max(0, posY - transform.position.y);
        float hdis = posX - transform.position.x;
        float dist = Mathf.Sqrt(Mathf.Pow(vdis, 2) + Mathf.Pow(hdis, 2));
        // Web length is the distance over 5.3, hidden at 15 or more, which is about 79.5 units.
        float web_scale = dist/5.3f;
        float web_width = 0.3f;
        if (web_scale >= 15) web_scale = 0;
        myWeb.transform.rotation = transform.rotation;
        myWeb.transform.localScale = new Vector3(web_width, web_scale, 1);
        // The anchor moves speed units per second along the spider's local y, lengthening the
        // pendulum.
        joint.anchor = new Vector2(0, joint.anchor.y + Time.deltaTime * speed);   
    }
    void OnDestroy()
    {
        Destroy(myWeb);
    }
}
