/*
 * Waits 0.1 s, then loads scene index 1 asynchronously. Meanwhile each frame moves LoadingBar's
 * world x to ten times the load progress.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class LoadGame : MonoBehaviour
{
    public AsyncOperation async;

    public Transform LoadingBar;

    // Use this for initialization
    public IEnumerator Start()
    {
        yield return new WaitForSeconds(0.1f);

        async = Application.LoadLevelAsync(1);
        async.priority = 4;

        yield return async;
    }

    // Update is called once per frame
    public void Update()
    {
        if (async == null)
            return;

        Vector3 pos = LoadingBar.position;
        // Example: progress 0.5 puts the bar at x=5, and a finished load at x=10.
        pos.x = async.progress * 10;
        LoadingBar.position = pos;
    }
}
