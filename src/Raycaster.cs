/*
 * Traces a light beam forward from the object. RecursiveRay follows it for up to thirty points,
 * reflecting off surfaces and passing through phylons while calling HitPhylon, and records each
 * point in mPoints. Update then gives the used part of that array to LineDrawer. For example, one
 * mirror bounce followed by a miss records the origin, the mirror hit and an end point, so the
 * count is 3.
 */
using UnityEngine;


public class Raycaster : MonoBehaviour
{
    const int MAXPOINT = 30;
    const float MaxRaycastDist = 100f;

    int mPointCount = 0;
    Vector3[] mPoints = new Vector3[MAXPOINT]; //Could get very excessive on different devices
    LineDrawer mLineDrawer;

    int mLayerMask;

    public int IgnoreLayer = 8;

    void Awake()
    {
        mLineDrawer = GetComponent<LineDrawer>();    
    }

    void Start()
    {
        mLayerMask = 1 << 8;
        // Inverting the bit for layer 8 makes the beam's raycasts hit every layer except layer 8.
        mLayerMask = ~mLayerMask;
    }

    void Update()
    {
		RecursiveRay(transform.position, transform.forward, 0 );
        // mPointCount is rewritten by each trace, so copying only that many points drops any
        // leftover points from longer paths in earlier frames.
        mLineDrawer.SetPoints(mPoints.SubArray(0, mPointCount));
    }

    void DebugUpdate()
    {
        Debug.Log("P: " + mPointCount);
        for (int i = 0; i < mPointCount - 1; i++)
        {
            Debug.DrawLine(mPoints[i], mPoints[i + 1], Color.red);
        }
    }

    void RecursiveRay(Vector3 originPos, Vector3 direction, int bounce)
    {
        Debug.DrawRay(originPos, direction * 35f, Color.green);
        // bounce is also the index into mPoints; capping it at MAXPOINT ends the recursion and
        // keeps every write inside the array.
        if (bounce < MAXPOINT)
        {
            mPoints[bounce] = originPos;
            // Each deeper call overwrites the count with a larger value, so after the trace it
            // equals the deepest point written plus one.
            mPointCount = bounce + 1;
            RaycastHit hit;

            if (Physics.Raycast(originPos, direction, out hit, MaxRaycastDist, mLayerMask))
            {
                GameObject hitObj = hit.transform.gameObject;
                if (hitObj.tag == "Phylon")
                {
                    Phylon phylon = hitObj.GetComponent<Phylon>();
                    phylon.HitPhylon();

                    // The origin moves 0.1 units past the hit point, so the continued ray starts
                    // beyond the surface it just struck.
                    RecursiveRay(hit.point + (direction * 0.1f), direction, bounce + 1);  //pass through the sphere
                }
                else
                {
                    // A non-phylon hit reflects the beam about the surface normal, and the next
                    // segment starts at the hit point.
                    Vector3 newDir = Vector3.Reflect(direction, hit.normal).normalized;
                    RecursiveRay(hit.point, newDir, bounce + 1);
                }
            }
            else
            {
                // A miss ends the trace with one extra point MaxRaycastDist along the direction,
                // so the drawn line runs on past the last bounce. The point is skipped when the
                // array is nearly full.
                if (mPointCount < MAXPOINT - 1)
                {
                    Vector3 endPos = originPos + (direction * MaxRaycastDist);
                    mPoints[mPointCount] = endPos; //End raycasting line
                    mPointCount++;
                }
            }

        }

    }

}

public static class Extensions
{
    /// <summary>
    /// Copies length elements starting at index into a new array. Array.Copy throws if that range
    /// runs past the end of data.
    /// </summary>
    public static T[] SubArray<T>(this T[] data, int index, int length)
    {
        T[] result = new T[length];
        System.Array.Copy(data, index, result, 0, length);
        return result;
    }

}
