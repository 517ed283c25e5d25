/*
 * Player mirrors turn about their vertical axis through Rotate. In the "Menu" and "GameOver"
 * scenes a mirror instead drifts toward negative Z at a random speed, spins, and destroys itself
 * past z = -30.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Mirror : MonoBehaviour
{
    bool mMenuMode = false;

    float mRandomRotateSpd;
    float mRandomSpeed;

    void Start()
    {
        mMenuMode = SceneManager.GetActiveScene().name == "Menu" || SceneManager.GetActiveScene().name == "GameOver";

        if (mMenuMode)
        {
            // Picked once per instance, so each menu mirror spins in its own direction at up to 20
            // degrees per second and drifts at 2 to 10 units per second.
            mRandomRotateSpd = Random.Range(-20f, 20f);
            mRandomSpeed = Random.Range(2f, 10f);
        }

    }

    void Update()
    {
        if (mMenuMode)
            UpdateMenuMode();
	}

    public void Rotate(float rotation)
    {
        transform.Rotate(0f, rotation, 0f);
    }

    void UpdateMenuMode() //Gives some life to movement
    {
        transform.Rotate(0f, Time.deltaTime * mRandomRotateSpd, 0f);

        transform.position += Vector3.back * Time.deltaTime * mRandomSpeed;
        if (transform.position.z < -30f)
            Destroy(gameObject);
    }

}
