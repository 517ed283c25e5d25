/*
 * Turns mirrors under the mouse. A left or right press casts a ray from the main camera against
 * the mirror layer and rotates the hit mirror 15 degrees one way or the other, with a sound.
 */
using UnityEngine;

public class MirrorMan : MonoBehaviour
{
    public AudioClip MirrorTurnSfx;

    Mirror mSelectedMirror;

    AudioSource mAudioSource;

    /// <summary>
    /// This is a layer index, not a mask: with 8, the mask built below is 1 &lt;&lt; 8 = 256.
    /// </summary>
    public int MirrorMask = 8;

    void Awake()
    {
        mAudioSource = GetComponent<AudioSource>();
    }

    void Update ()
    {
        UpdateMirrorSelect();
	}
	
    public void SelectMirror(Mirror mirror, bool leftClick, bool rightClick)
    {
        mSelectedMirror = mirror;
        // If both buttons go down in the same frame, the left click wins.
        if (leftClick) mSelectedMirror.Rotate(15f);
        else if (rightClick) mSelectedMirror.Rotate(-15f);

        // The sound plays on every turn; a null clip just skips it.
        if (MirrorTurnSfx != null) { mAudioSource.PlayOneShot(MirrorTurnSfx); }
    }
    
    void UpdateMirrorSelect()
    {
        bool mouseAny = Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1);

        if (mouseAny)
        {
            RaycastHit hit;
            int layerMask = 1 << MirrorMask;
            bool rayHit = Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity, layerMask);

            if (rayHit && hit.transform.tag == "Mirror")
            {
                // The collider tagged "Mirror" is on a child object, so the Mirror component is
                // read from its parent.
                Mirror mirror = hit.transform.parent.GetComponent<Mirror>();
                SelectMirror(mirror, Input.GetMouseButtonDown(0), Input.GetMouseButtonDown(1));
            }
        }

    }
}
