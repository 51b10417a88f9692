/*
 * Counts consecutive successful hits, shows the "good" and combo pop-ups, and starts the fever
 * intro when the count reaches a threshold. EnemyManager calls UpdateCombo once per successful
 * hit. When the count equals _ferverCount outside fever, it disables the normal buttons and shows
 * a banner picked by level and by _nextSuperFerver. Three seconds later it hands off to
 * FeverManager through Init and then StartFerver. GetNextFerverType has to run before that hit so
 * the banner and fever use the same roll. ResetCombo zeroes the count and hides both pop-ups.
 */
using UnityEngine;

public class ComboManager : MonoBehaviour {
    public GameObject _GoodSpriteGameObject;
    public TweenScale _GoodTweenScale;
    public TweenAlpha _GoodTweenAlpha;

    public GameObject _ComboSpriteGameObject;
    public TweenScale _ComboTweenScale;
    public TweenAlpha _ComboTweenAlpha;

    int _comboCount = 0;

    public UILabel _ComboLabel;

    public Transform _enemyParent;

    public FeverManager _FeverManager;

    public UIButton[] _buttons;
    public GameObject _FeverAnimation;

    public Sprite[] _FerverBannerSprites;
    public Sprite[] _SuperFerverBannerSprites;

    public AudioSource _FerverStartAudioSource;

    bool _nextSuperFerver = false;

    /// <summary>
    /// Threshold hit count. EnemyManager separately checks for 14, one below this default.
    /// </summary>
    int _ferverCount = 15;

    public void UpdateCombo()
    {
        _comboCount++;

        // Outside fever the count keeps rising past the threshold, but no pop-up is shown. With
        // 15, hit 16 increments to 16 and returns here; during fever every hit is displayed.
        if (!FeverManager.isFerver && _comboCount > _ferverCount)
        {
            return;
        }

        _ComboLabel.text = _comboCount.ToString();
        ResetTweenScale();
        ResetTweenAlpha();

        _GoodSpriteGameObject.SetActive(true);
        _GoodTweenScale.PlayForward();
        
        _ComboSpriteGameObject.SetActive(true);
        _ComboTweenScale.PlayForward();

        // ferver fire
        if (!FeverManager.isFerver && _comboCount == _ferverCount)
        {
            for (int i = 0; i < _buttons.Length; i++)
            {
                _buttons[i].isEnabled = false;
            }

            _FeverAnimation.SetActive(true);

            Sprite banner = _nextSuperFerver ? _SuperFerverBannerSprites[LevelManager.GetNowLevel() - 1] : _FerverBannerSprites[LevelManager.GetNowLevel() - 1];
            _FeverAnimation.transform.GetChild(1).GetComponent<UI2DSprite>().sprite2D = banner;

            TweenScale tween = _FeverAnimation.GetComponent<TweenScale>();
            tween.ResetToBeginning();
            tween.Play();

            _FerverStartAudioSource.Play();

            // The three-second delay lets the banner tween and start sound play before the fever
            // scene begins.
            Invoke("StartFever", 3f);
        }
    }

    void StartFever()
    {
        _FeverManager.Init(_nextSuperFerver);
        _FeverManager.StartFerver();
    }

    /// <summary>
    /// Range(0, 100) with ints yields 0 to 99, so one value in 100 gives super fever. The result is
    /// stored so UpdateCombo's banner and StartFever's Init use the same roll.
    /// </summary>
    public bool GetNextFerverType()
    {
        _nextSuperFerver = UnityEngine.Random.Range(0, 100) == 0;

        return _nextSuperFerver;
    }

    public int getCoumboCount()
    {
        return _comboCount;
    }

    /// <summary>
    /// Both fades are rewound first, but each only plays for a pop-up that is currently active.
    /// </summary>
    public void EndComboAnimation()
    {
        _GoodTweenAlpha.ResetToBeginning();
        _ComboTweenAlpha.ResetToBeginning();

        if (_GoodSpriteGameObject.activeSelf)
        {
            _GoodTweenAlpha.PlayForward();
        }
        
        if(_ComboSpriteGameObject.activeSelf)
        {
            _ComboTweenAlpha.PlayForward();
        }
    }

    /// <summary>
    /// Delegates to ResetCombo, so the count also returns to zero here.
    /// </summary>
    public void EndFadeOutComboAnimation()
    {
        ResetCombo();
    }

    public void ResetCombo()
    {
        _comboCount = 0;

        _GoodSpriteGameObject.SetActive(false);
        _ComboSpriteGameObject.SetActive(false); 
    }
    
    /// <summary>
    /// Rewinding the scale tweens to factor 0 lets PlayForward replay the pop from the start on
    /// every hit.
    /// </summary>
    void ResetTweenScale()
    {
        _GoodTweenScale.tweenFactor = 0f;
        _ComboTweenScale.tweenFactor = 0f;
    }

    void ResetTweenAlpha()
    {
        _GoodTweenAlpha.ResetToBeginning();
        _ComboTweenAlpha.ResetToBeginning();
    }
}
