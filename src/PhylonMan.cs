/*
 * Collects every object tagged "Phylon" on Awake. Once all of them report Hit in the same frame,
 * it loads the next build scene two seconds later.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class PhylonMan : MonoBehaviour
{
    bool mAdvancingNextScene = false;

    List<Phylon> mPhylons = new List<Phylon>();

    void Awake()
    {
        GameObject[] phys = GameObject.FindGameObjectsWithTag("Phylon");

        foreach (GameObject p in phys)
            mPhylons.Add(p.GetComponent<Phylon>());
    }

    void Update ()
    {
        // The flag is set when the load is scheduled, so the load is queued only once, and phylons
        // that later lose Hit can't cancel it.
        if (!mAdvancingNextScene)
        CheckPhylonCount();
	}

    void CheckPhylonCount()
    {
        int hitCount = 0;

        foreach (Phylon phy in mPhylons)
        {
            if (phy.Hit)
                hitCount++;
        }
        // With no phylons found, 0 >= 0 holds, so the advance is scheduled on the first frame.
        if (hitCount >= mPhylons.Count)
        {
            Invoke("AdvanceToNextScene", 2f);
            mAdvancingNextScene = true;
        }
    }

    void AdvanceToNextScene()
    {
        int nextSceneIndex = SceneManager.GetActiveScene().buildIndex + 1;
        // On the last scene in the build nothing loads.
        if ( nextSceneIndex < SceneManager.sceneCountInBuildSettings)
            SceneManager.LoadScene(nextSceneIndex);
    }
}
