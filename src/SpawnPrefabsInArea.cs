/*
 * At start, places spawnNum copies of the prefab at random points, using this object's local
 * rotation, as siblings under this object's parent.
 */
using UnityEngine;

public class SpawnPrefabsInArea : MonoBehaviour
{

    [SerializeField]
    private GameObject prefab;
    [SerializeField]
    private float height = 100.0f;
    [SerializeField]
    private float width = 100.0f;
    [SerializeField]
    private int spawnNum = 10;
    // Use this for initialization
    void Start()
    {
        if (prefab != null)
        {
            for (int i = 0; i < spawnNum; i++)
            {
                var position = transform.position;
                // The float ranges make the area 2×width by 2×height, centred on this object.
                position.x += Random.Range(-width, width);
                position.y += Random.Range(-height, height);
                var rotation = transform.localRotation;

                var go = Instantiate(prefab, position, rotation);
                go.transform.SetParent(transform.parent);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
