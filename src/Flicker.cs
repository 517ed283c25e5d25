/*
 * Fades the attached TextMesh from transparent to opaque white over 0.2 seconds, then cuts it back
 * to transparent and repeats.
 */
using UnityEngine;

public class Flicker : MonoBehaviour
{
    TextMesh mText;

    float mAlpha = 0f;

    void Awake()
    {
        mText = GetComponent<TextMesh>();
    }

    void Start ()
    {
    }
	
	void Update ()
    {
        mText.color = new Color(1f, 1f, 1f, mAlpha);
        mAlpha += Time.deltaTime * 5f;
        if (mAlpha > 1f) mAlpha = 0f;
	}

}
