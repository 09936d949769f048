/*
 * Loads sceneToLoad in the background and tweens fillImag toward the reported progress. The new
 * scene is only activated once the bar is full.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour {
    public Image fillImag;
    public string sceneToLoad = "GamePlay";
    private AsyncOperation async;

    void Start () {
        Time.timeScale = 1;
        async = SceneManager.LoadSceneAsync(sceneToLoad);
        // While activation is held back, Unity stops progress at 0.9, which is why _Loading treats
        // 0.9 as finished.
        async.allowSceneActivation = false;
        _Loading();
    }

    public void _Loading()
    {
        if (async.progress >= 0.9f)
        {
            fillImag.DOFillAmount(1f, 1).OnComplete(()=>
            {
                async.allowSceneActivation = true;
            }).WaitForCompletion();
        }
        else
        {
            // Each pass tweens for one second, then waits half a second before polling progress
            // again.
            fillImag.DOFillAmount(async.progress, 1).OnComplete(() =>
            {
                Invoke("_Loading",0.5f);
            }).WaitForCompletion();
        }
    }
	
}
