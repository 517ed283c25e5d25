/*
 * Starting two seconds after load, spawns one MirrorPrefab every second at a random X within
 * Range, at height zero and depth TopZ.
 */
using UnityEngine;

public class MenuMirrorGen : MonoBehaviour
{
    public GameObject MirrorPrefab;


    public Vector2 Range;
    public float TopZ;

    void Awake ()
    {
        InvokeRepeating("GenerateMirrors", 2f, 1f);
    }
	
    void GenerateMirrors()
    {
        // Range.x is the lowest X and Range.y the highest.
        float posX = Random.Range(Range.x, Range.y);
        Instantiate(MirrorPrefab, new Vector3(posX, 0f, TopZ), Quaternion.identity);
    }

}
