/*
 * Keeps the character Animator switched off for two seconds after the object wakes, then lets it
 * run. On Android, whenever the app resumes, it restarts the "CharactersRandom" state. Each public
 * hop method rewinds one UISpriteAnimation so that it plays again from its first frame.
 */
using UnityEngine;
using System.Collections;

public class CharacterAniController : MonoBehaviour {

    public Animator CharacterAni;
    public UISpriteAnimation PeepHop;
    public UISpriteAnimation PeepHop02;
    public UISpriteAnimation ChirpHop;
    public UISpriteAnimation ChirpHop02;
    public UISpriteAnimation QuackHop;
    public UISpriteAnimation QuackHop02;

    // Use this for initialization
    void Awake () {
        // The animator is re-enabled by PlayCharacter after the delay, so until then it holds its
        // starting pose.
        CharacterAni.enabled = false;
        StartCoroutine(PlayCharacter());
    }

    System.Collections.IEnumerator PlayCharacter()
    {
        yield return new WaitForSeconds(2.0f);        
        CharacterAni.enabled = true;
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        // Only a resume (false) restarts the state; a pause does nothing. The restart plays layer
        // 0 from normalized time 0.
        if (pauseStatus == false)
        {
            if (Platform.IsAndroid)
            {
                CharacterAni.Play("CharactersRandom", 0, 0);
            }
        }
    }

    public void OnPeepHop()
    {
        PeepHop.ResetToBeginning();
    }

    public void OnPeepHop02()
    {
        PeepHop02.ResetToBeginning();
    }

    public void OnChirpHop()
    {
        ChirpHop.ResetToBeginning();
    }

    public void OnChirpHop02()
    {
        ChirpHop02.ResetToBeginning();
    }

    public void OnQuackHop()
    {
        QuackHop.ResetToBeginning();
    }

    public void OnQuackHop02()
    {
        QuackHop02.ResetToBeginning();
    }
}
