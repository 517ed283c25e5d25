/*
 * Passes a point array to the LineRenderer on the same object and turns that renderer on or off.
 */
using UnityEngine;

public class LineDrawer : MonoBehaviour
{
    LineRenderer mLineRen;

    void Awake()
    {
        mLineRen = GetComponent<LineRenderer>();
    }

    public void SetPoints(Vector3[] points)
    {
        // Setting the vertex count to the array length first leaves no leftover vertices from a
        // longer earlier path.
        mLineRen.SetVertexCount(points.Length);
        mLineRen.SetPositions(points);
    }

    public void SetEnable(bool enabled)
    {
        mLineRen.enabled = enabled;
    }
}
