/*
 * Shows a row of splash canvas groups one at a time. Each group is held for its own time, then
 * faded out before the next one appears. After the last group the component disables itself and
 * starts the SDK singleton's scene loader. Each step is a coroutine that schedules the next step.
 * A key press or tap starts a step with no wait, and a shared counter lets only the newest step
 * act, so an older wait or fade drops out.
 */
using UnityEngine;
using System.Collections;


public class InGameSplash : MonoBehaviour 
{
    public CanvasGroup[] splashGroups;
    public float[] ShowDuration;
    
    public float DefaultDurationInterval = 4f;

    /// <summary>
    /// Hold time for the current splash. When ShowDuration is missing or shorter than the group
    /// list, the default is used: with two entries and three groups, the third group is held for 4
    /// seconds.
    /// </summary>
    private float Duration
    {
        get
        {
            if (ShowDuration == null || pointer >= ShowDuration.Length)
                return DefaultDurationInterval;

            return ShowDuration[pointer];
        }
    }

    private int pointer = 0;
    private const int SPLASH_END = 2;

    private int nextSplashID = 0;

	// Use this for initialization
	void Start () 
    {
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == 0)
        {
            GameData.InitGameSetting();
            SGUSDKCallback.Get.SOLMEVIOInitialize();
        }

        for (int i = 0; i < splashGroups.Length; i++)
        {
            if (i > 0)
            {
                splashGroups[i].alpha = 0;
                splashGroups[i].gameObject.SetActive(false);
            }
            else
            {
                splashGroups[i].alpha = 1;
                splashGroups[i].gameObject.SetActive(true);
            }
        }

        StartCoroutine(NextSplash(Duration));
	}

    void Update()
    {
        if (Input.anyKeyDown || (Input.touchCount > 0
            && Input.GetTouch(0).phase == TouchPhase.Began))
        {
            StartCoroutine(NextSplash(0));
        }
    }

    private IEnumerator NextSplash(float waitTime)
    {
        // Each call takes a new ID. A later call, such as one from a tap, makes this one stop at
        // its next ID check.
        nextSplashID++;
        int internalID = nextSplashID;

        if (waitTime > 0)
        {
            yield return new WaitForSeconds(waitTime);
        }

        float time = 0;
        float startAlpha = splashGroups[pointer].alpha;
        // Fade time scales with the current alpha. A full splash fades over 1.5 s, and one cut
        // short by a tap at alpha 0.4 fades over 0.6 s. Lerping toward -0.2 brings alpha to 0
        // before the loop ends: from 1.0 it reaches 0 after 1.25 s.
        float duration = Mathf.Abs(startAlpha) * 1.5f;

        if (startAlpha > 0)
        {
            while (time < duration && internalID == nextSplashID)
            {
                splashGroups[pointer].alpha = Mathf.Lerp(startAlpha, -0.2f, time / duration);

                time += Time.deltaTime;

                yield return null;
            }
        }
        

        if (internalID == nextSplashID)
        {
            splashGroups[pointer].alpha = 0f;
            splashGroups[pointer].gameObject.SetActive(false);
            pointer++;

            if (pointer < splashGroups.Length)
            {
                splashGroups[pointer].alpha = 1;
                splashGroups[pointer].gameObject.SetActive(true);
                StartCoroutine(NextSplash(Duration));
            }
            else
            {
                pointer = 0;
                // Input is no longer taken, so a press while the next scene loads starts nothing.
                enabled = false;
                StartCoroutine(SGUSDKCallback.Get.NextScene());
            }
        }
    }
}
