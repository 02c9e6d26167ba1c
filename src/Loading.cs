/*
 * Waits one second, then loads a scene asynchronously, filling the image with load progress and
 * spinning the circle 5 degrees per frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class Loading : MonoBehaviour
{

    AsyncOperation ao;
    public Image loadFillImage;
    public Transform loadingCircle;
    void Start()
    {
        StartCoroutine(LoadSceneWithProgress(2));
    }

    public void LoadScene(int buildIndex)
    {
        StartCoroutine(LoadSceneWithProgress(buildIndex));
    }

   IEnumerator LoadSceneWithProgress(int buildIndex)
    {
        yield return new WaitForSeconds(1);

        ao = SceneManager.LoadSceneAsync(buildIndex);
        ao.allowSceneActivation = false;
        while (!ao.isDone)
        {

            loadFillImage.fillAmount = ao.progress;
            loadingCircle.Rotate(0, 0, 5);
            // With activation held back, Unity stops progress at 0.9, so activation is allowed
            // there to let the load finish; the bar therefore tops out near 0.9.
            if (ao.progress >= 0.9f)
            {
                ao.allowSceneActivation = true;
            }
            yield return null;
        }
    }
}
