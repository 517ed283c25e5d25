/*
 * In any scene except "Menu", waits three seconds and then eases the camera every frame toward a
 * fixed point twenty units above the origin.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CamShift : MonoBehaviour
{
    public float ShiftSpeed = 10f;

    bool mShift = false;
    Vector3 mTargetPos = new Vector3(0f, 20f, 0f);

    void Start ()
    {
        if (SceneManager.GetActiveScene().name != "Menu") Invoke("ActivateShift", 3f);
        
    }
	
	void Update ()
    {
		if (mShift)
        {
            // Lerping from the current position gives an ease-out: each frame closes a deltaTime *
            // ShiftSpeed fraction of the remaining gap.
            transform.position = Vector3.Lerp(transform.position, mTargetPos, Time.deltaTime * ShiftSpeed);
        }
	}

    void ActivateShift()
    {
        mShift = true;
    }

}
