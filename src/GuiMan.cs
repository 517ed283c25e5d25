/*
 * Runs the title screen: after five seconds it shows the click-to-play text, and a left click then
 * plays a sound and loads build scene 1 after 0.4 seconds.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GuiMan : MonoBehaviour
{
    public GameObject ClickToPlayText;
    public AudioClip mClickSfx;

    bool mCanStart = false;

    AudioSource mAudioSource;

    void Awake()
    {
        mAudioSource = GetComponent<AudioSource>();
    }

    void Start ()
    {
        Invoke("EnableClickToPlay", 5f);
	}
	
	void Update ()
    {
        // IsInvoking stays true while the delayed StartGame is pending, so extra clicks during the
        // 0.4 second wait queue no further sounds or loads.
        if (mCanStart && Input.GetMouseButtonDown(0) && !IsInvoking())
        {
            mAudioSource.PlayOneShot(mClickSfx);

            Invoke("StartGame", 0.4f);
        }
	}

    void StartGame()
    {
        SceneManager.LoadScene(1);
    }

    void EnableClickToPlay()
    {
        ClickToPlayText.SetActive(true);
        mCanStart = true;
    }
}
