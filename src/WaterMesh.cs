/*
 * Draws animated water as two generated meshes: a filled body whose top edge follows layered
 * Perlin noise that drifts over time, and a thin strip along the same outline. The strip belongs
 * to a child object with its own material. Update rebuilds both meshes every frame over the
 * camera's horizontal extent between MeshTop and MeshBottom, using 40 noise columns. Both builders
 * sample the noise at the same points through OctavePerlin, so the strip's top edge lines up with
 * the body.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter)), RequireComponent(typeof(MeshRenderer))]
public class WaterMesh : MonoBehaviour
{
    [System.Serializable]
    public class PerlinSettings
    {
        public int octaves;
        /// <summary>
        /// frequency scales how much noise spans the width, amplitude scales height in world units,
        /// and persistence is the weight ratio between octaves. movement and turbulence scroll the
        /// noise along x and y per second of Time.time.
        /// </summary>
        public float frequency, amplitude, persistence, turbulence, movement;
    } 

    public float MeshTop, MeshBottom;
    [SerializeField]
    private PerlinSettings _Settings;
    [SerializeField]
    private Camera _Camera;
    [SerializeField]
    private Material _BorderMaterial;

    private Mesh _MeshGen, _BorderMeshGen;
    private GameObject _Border;

    /// <summary>
    /// World rectangle seen by an orthographic camera: height is twice orthographicSize and width
    /// is that height times aspect, centred on the camera. Example: size 5 and aspect 1.6 give 16
    /// by 10.
    /// </summary>
    Rect CameraRect
    {
        get
        {
            float width = _Camera.orthographicSize * _Camera.aspect * 2;
            float height = _Camera.orthographicSize * 2;

            return new Rect(_Camera.transform.position.x - width / 2, _Camera.transform.position.y - height / 2, width, height);
        }
    }

    void Start()
    {
        _MeshGen = new Mesh();
        _BorderMeshGen = new Mesh();

        Rect bounds = CameraRect;
        // Until the first Update, the body fills the lower half of the view, and the border mesh
        // stays empty.
        bounds.yMax = bounds.center.y;

        UpdatePerlinMesh(_Settings, bounds, _MeshGen, 40);
        GetComponent<MeshFilter>().mesh = _MeshGen;

        _Border = new GameObject();
        _Border.transform.parent = this.transform;
        // The border child sits one unit further toward -z than the body.
        _Border.transform.localPosition = new Vector3(0, 0, -1);

        _Border.AddComponent<MeshFilter>().mesh = _BorderMeshGen;
        _Border.AddComponent<MeshRenderer>().material = _BorderMaterial;
    }

    /// <summary>
    /// Static buffers shared by all instances and reused between calls; they are reallocated when a
    /// call needs a different size.
    /// </summary>
    static Vector3[] vertices;
    static int[] triangles;

    static Vector3[] bvertices;
    static int[] btriangles;
    
    /// <summary>
    /// Vertex layout: 0 to c-1 are noise points along the top, c and c+1 are the bottom-right and
    /// bottom-left corners, and c+2 and c+3 are the top-left and top-right edge points.
    /// </summary>
    static void UpdatePerlinMesh(PerlinSettings s, Rect area, Mesh m, int c)
    {
        //Create arrays for vertices and triangles (if the aren't already the correct size)
        int numVertices = c + 4;
        int numTriangles = (c + 2);
        
        if (vertices == null || vertices.Length != numVertices)
            vertices = new Vector3[numVertices];     
        if (triangles == null || triangles.Length != numTriangles)
            triangles = new int[numTriangles * 3];

        // A half-column offset puts points at column centres: with c at 40, the first sits at 1/80
        // of the width and the last at 79/80.
        float increment = (1f / c) / 2;

        for (int i = 0; i < c; i++)
        {
            float x = (float)i / c;
            float y = OctavePerlin(x * s.frequency + Time.time * s.movement, Time.time * s.turbulence, s);

            vertices[i] = new Vector3(area.xMin + (area.width * (x + increment)), area.yMax + y * s.amplitude, 0);
        }

        vertices[c] = new Vector3(area.xMax, area.yMin, 0);
        vertices[c + 1] = new Vector3(area.xMin, area.yMin, 0);

        // The left edge point reuses the noise at x 0, like column 0; the right one samples x 1,
        // which no column reaches.
        float yMin = OctavePerlin(Time.time * s.movement, Time.time * s.turbulence, s);
        float yMax = OctavePerlin(s.frequency + Time.time * s.movement, Time.time * s.turbulence, s); ;

        vertices[c + 2] = new Vector3(area.xMin, area.yMax + yMin * s.amplitude, 0);
        vertices[c + 3] = new Vector3(area.xMax, area.yMax + yMax * s.amplitude, 0);

        // Each neighbouring pair of top points forms a triangle with the bottom-right corner,
        // giving c-1 fan triangles.
        for (int i = 0; i < c - 1; i++)
        {
            triangles[3 * i] = i;
            triangles[3 * i + 1] = i + 1;
            triangles[3 * i + 2] = c;
        }

        // Triangle c-1 joins the first top point with both bottom corners, triangle c closes the
        // left edge and triangle c+1 the right edge, for c+2 triangles in total.
        triangles[3 * (c - 1) + 2] = (c + 1);
        triangles[3 * (c - 1) + 1] = (c);
        triangles[3 * (c - 1)] = (0);

        triangles[3 * c + 2] = (0);
        triangles[3 * c + 1] = (c + 2);
        triangles[3 * c] = (c + 1);

        triangles[3 * (c + 1) + 2] = (c);
        triangles[3 * (c + 1) + 1] = (c + 3);
        triangles[3 * (c + 1)] = (c - 1);


        m.vertices = vertices;
        m.triangles = triangles;
        m.RecalculateBounds();
        m.UploadMeshData(false);
    }

    /// <summary>
    /// Builds a band of thickness size under the same noise outline. Indices 0 to c+1 run along the
    /// top from the left edge through the columns to the right edge, and indices from c+2 onward
    /// are the same points moved down by size. With c at 40 that gives 84 vertices and 82
    /// triangles.
    /// </summary>
    static void UpdatePerlinBorderMesh(PerlinSettings s, float size, Rect area, Mesh m, int c)
    {
        int numVertices = 2 * (c + 2);
        int numTriangles = 2 * c + 2;

        if (bvertices == null || bvertices.Length != numVertices)
            bvertices = new Vector3[numVertices];
        if (btriangles == null || btriangles.Length != numTriangles)
            btriangles = new int[numTriangles * 3];

        float increment = (1f / c) / 2;
        for (int i = 0; i < c; i++)
        {
            float x = (float)i / c;
            float y = OctavePerlin(x * s.frequency + Time.time * s.movement, Time.time * s.turbulence, s);

            bvertices[i + 1] = new Vector3(area.xMin + (area.width * (x + increment)), area.yMax + y * s.amplitude, 0);
        }

        float yMin = OctavePerlin(Time.time * s.movement, Time.time * s.turbulence, s);
        float yMax = OctavePerlin(s.frequency + Time.time * s.movement, Time.time * s.turbulence, s); ;

        bvertices[0] = new Vector3(area.xMin, area.yMax + yMin * s.amplitude, 0);
        bvertices[c + 1] = new Vector3(area.xMax, area.yMax + yMax * s.amplitude, 0);

        for (int i = 0; i < c + 2; i++)
        {
            bvertices[c + 2 + i] = bvertices[i] + Vector3.up * -size;
        }

        // Each of the c+1 gaps along the top becomes a quad of two triangles, joining upper points
        // i and i+1 with the matching lower points.
        for (int i = 0; i < c + 1; i++)
        {
            btriangles[3 * i] = i;
            btriangles[3 * i + 1] = i + 1;
            btriangles[3 * i + 2] = c + 2 + i;

            btriangles[3 * (c + 1 + i)] = i + 1;
            btriangles[3 * (c + 1 + i) + 1] = c + 2 + i + 1;
            btriangles[3 * (c + 1 + i) + 2] = c + 2 + i;
        }

        m.vertices = bvertices;
        m.triangles = btriangles;
        m.RecalculateBounds();
        m.UploadMeshData(false);
    }

    /// <summary>
    /// Sums octaves whose frequency doubles and whose weight is multiplied by persistence each
    /// time, divides by the total weight, then maps the roughly 0..1 average to roughly -1..1.
    /// Example: 2 octaves at persistence 0.5 weigh 1 and 0.5, so the total is divided by 1.5. With
    /// 0 octaves both sums stay 0 and the result is NaN.
    /// </summary>
    public static float OctavePerlin(float x, float y, PerlinSettings settings)
    {
        float total = 0;
        float frequency = 1;
        float amplitude = 1;
        float maxValue = 0;		// Used for normalizing result to 0.0 - 1.0
        for (int i = 0; i < settings.octaves; i++)
        {
            total += Mathf.PerlinNoise(x * frequency, y * frequency) * amplitude;

            maxValue += amplitude;

            amplitude *= settings.persistence;
            frequency *= 2;
        }

        return (total / maxValue - 0.5f) * 2;
    }

    void Update()
    {
        Rect bounds = CameraRect;
        // Unlike Start, the vertical span comes from MeshTop and MeshBottom instead of the view.
        bounds.yMax = MeshTop;
        bounds.yMin = MeshBottom;

        UpdatePerlinMesh(_Settings, bounds, _MeshGen, 40);

        // The border strip is 0.1 world units thick.
        UpdatePerlinBorderMesh(_Settings, 0.1f, bounds, _BorderMeshGen, 40);
    }
}
