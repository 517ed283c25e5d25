/*
 * A target that heats while the beam lights it. HitPhylon marks it lit for one frame. Update
 * raises or lowers a heat level between 0 and 1, then tints and spins the object by that level.
 * Hit turns true once the phylon is fully heated.
 */
using UnityEngine;

public class Phylon : MonoBehaviour
{
    public bool Hit { get; private set; }

    public float HeatSpeed = 1f;
    public float CoolSpeed = 0.5f;

    public Color ClearColor;
    public Color HitColor;

    Material mMat;

    float mHeatTimer;
    float mRotateSpeed = 100f;

    bool mHit;

    AudioSource mAudio;
    bool mHitPlayed = false;

    void Awake()
    {
        mMat = GetComponent<Renderer>().material;
        mAudio = GetComponent<AudioSource>();
    }

    void Start ()
    {
        Hit = false;
    }
	
	void Update ()
    {
        if (mHit)
        {
            mHeatTimer += Time.deltaTime * HeatSpeed;
        }
        else
        {
            mHeatTimer -= Time.deltaTime * CoolSpeed;

        }

        // Hit turns on only above 1 and off only below 0, so a powered phylon stays Hit while it
        // cools. With the default speeds it needs just over one second of beam to power on and two
        // seconds without beam to power off.
        if (mHeatTimer > 1f)
        {
            Hit = true;
            PlayPowerOn();
        }
        else if (mHeatTimer < 0f )
        {
            Hit = false;
            mHitPlayed = false;
        }

        // The clamp comes after the threshold checks, because those checks rely on the unclamped
        // overshoot past 0 or 1.
        mHeatTimer = Mathf.Clamp01(mHeatTimer);

        mMat.color = Color.Lerp(ClearColor, HitColor, mHeatTimer);

        // The lit flag lasts one frame, so the beam must call HitPhylon every frame to keep the
        // heat rising.
        ForceClear();


        // Spin grows with heat: 100 * 0.1 = 10 degrees per second cold, and 100 * 2.1 = 210 fully
        // heated, about each axis.
        float rotAmount = Time.deltaTime * mRotateSpeed * (mHeatTimer * 2f + 0.1f);
        transform.Rotate(rotAmount, rotAmount, rotAmount);
    }

    public void ForceClear()
    {
        mHit = false;
    }

    public void HitPhylon()
    {
        mHit = true;
    }

    void PlayPowerOn()
    {
        if (!mHitPlayed)
        {
            mAudio.Play();
            // mHitPlayed is reset only when Hit clears, so the power-on sound plays once per
            // power-on.
            mHitPlayed = true;
        }
    }
}
