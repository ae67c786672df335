/*
 * Places two emitter objects just outside the left and right edges of the main orthographic
 * camera's view, level with its bottom edge. It does this when play starts, and every frame while
 * in edit mode, so the emitters follow camera changes in the editor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Confetti : MonoBehaviour {
    [SerializeField]
    private GameObject LeftEmitter;
    [SerializeField]
    private GameObject RightEmitter;

    public static Bounds OrthographicBounds(Camera camera)
    {
        // The box is as tall as twice orthographicSize and as wide as that height times the screen
        // aspect, so size 5 on a 16:9 screen gives 10 by about 17.8.
        float screenAspect = (float)Screen.width / (float)Screen.height;
        float cameraHeight = camera.orthographicSize * 2;
        return new Bounds(
            camera.transform.position,
            new Vector3(cameraHeight * screenAspect, cameraHeight, 0));
    }
    // Use this for initialization
    void Start () {
		PositionEmitters();
    }
	// Update is called once per frame
	void Update ()
    {
        if (!Application.isPlaying) PositionEmitters();
    }
	void PositionEmitters()
	{
		Bounds box = OrthographicBounds(Camera.main);
        RightEmitter.transform.position = box.center + new Vector3(box.extents.x + 1, -box.extents.y, 0);
        LeftEmitter.transform.position = box.center + new Vector3(-box.extents.x - 1, -box.extents.y, 0);
	}
}
