/*
 * Moves the object forward along world Z from where it started, and snaps it back to the start
 * once it has travelled past MaxTween.
 */
using UnityEngine;

public class ArrowTween : MonoBehaviour
{
    public float MaxTween = 3f;
    public float TweenSpeed = 5f;

    Vector3 mStartPos;
    float mTweenAmount = 0f;

	void Start ()
    {
        mStartPos = transform.position;
	}
	
	void Update ()
    {
        mTweenAmount += TweenSpeed * Time.deltaTime;
        transform.position = mStartPos + new Vector3(0f, 0f, mTweenAmount);

        // The reset happens after the move, so for one frame the object can sit slightly beyond
        // MaxTween.
        if (mTweenAmount > MaxTween) mTweenAmount = 0f;
	}
}
