using UnityEngine;

public class BadKingEffectManager : MonoBehaviour {
    public AudioSource _BadKingSource;

	TweenPosition _tweenPosi;

    bool isEffectOn = false;

	// Use this for initialization
	void Start () {
         _tweenPosi = this.GetComponent<TweenPosition>();
    }
	
    /// <summary>
    /// Rewinds the tween to its start before playing, so a miss during a running or finished tween
    /// always slides in from the same place.
    /// </summary>
    public void StartBadKingEffect()
    {
        CancelInvoke("PlayReverse");
        ResetTween();
        isEffectOn = true;
        _tweenPosi.PlayForward();
        _BadKingSource.Play();
    }

    public void EndBadKingEffect()
    {
        if (isEffectOn)
        {
            isEffectOn = false;
            // The reverse slide waits half a second; a StartBadKingEffect within that window cancels it.
            Invoke("PlayReverse", 0.5f);
        }
    }

    void PlayReverse()
    {
        Debug.Log("playreverse");
        _tweenPosi.PlayReverse();
    }

    void ResetTween()
    {
        _tweenPosi.tweenFactor = 0f;
    }
}
