/*
 * Runs fever mode, a timed mode in which three fever buttons light one at a time and each press
 * fires an attack. ComboManager calls Init, then StartFerver. StartFerver fades the scene, swaps
 * in the fever panel at the fade's midpoint, sets the static isFerver flag read by EnemyManager
 * and ComboManager, and starts a one-second CountDown. When the timer runs out, the fever buttons
 * are disabled and a result dialog shows presses times crystals per hit. EndFever then fades back,
 * re-enables the normal buttons and clears isFerver.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FeverManager : MonoBehaviour {
    public GameObject SceneMoveAnimation;

    public Sprite[] _FerverBannerSprites;
    public Sprite[] _SuperFerverBannerSprites;
    public Sprite[] _FerverBackgroundSprites;
    public Sprite[] _FerverButtonSprites;

    public UIButton[] _FerverButtons;
    public UIButton[] _buttons;
    public GameObject _PanelFerver;
    public UI2DSprite _FerverTextSprite;
    public UI2DSprite _FerverBackground;
    public GameObject _FerverAnimation;

    public UILabel _TimerLabel;

    public GameManager _GameManager;

    int _Timer = 10;
    bool _isSuperFerver = false;

    /// <summary>
    /// Static so EnemyManager can read the per-hit award. Init sets it to 50 for super fever and 10
    /// otherwise.
    /// </summary>
    public static int _CountOfGetCrystal = 0;

    /// <summary>
    /// _clickCount counts every press in this fever; clickType cycles 0, 1, 2 to pick which button
    /// is lit.
    /// </summary>
    int _clickCount = 0;
    int clickType = 0;

    public static bool isFerver;

    public ComboManager _ComboManager;

    public GameObject _ResultDialog;

    public AudioClip[] _ButtonAttackClips;

    public void Init(bool isSuperFerver)
    {        
        UnderUIManager.canSceneMove = true;

        _isSuperFerver = isSuperFerver;
        _Timer = 10;
        clickType = 0;
        _clickCount = 0;

        // Only button 0 starts enabled with its first child shown. The other buttons are disabled
        // and their first child hidden.
        for (int i = 1; i < _FerverButtons.Length; i++)
        {
            _FerverButtons[i].isEnabled = false;
            _FerverButtons[i].transform.GetChild(0).gameObject.SetActive(false);
        }

        _FerverButtons[0].isEnabled = true;
        _FerverButtons[0].transform.GetChild(0).gameObject.SetActive(true);

        // Background sprite 0 is used for super fever and 1 for normal fever.
        _FerverBackground.sprite2D = _FerverBackgroundSprites[isSuperFerver ? 0 : 1];

        _CountOfGetCrystal = isSuperFerver ? 50 : 10;
    }

    public void ClickFerverButton()
    {
        clickType++;
        _clickCount++;

        // Attacks alternate by press count: press 1 is a sword attack, press 2 is magic, press 3
        // is sword again.
        if (_clickCount % 2 == 0)
        {
            _GameManager.onClickMagicButton();
        }
        else
        {
            _GameManager.onClickSordButton();
        }


        // After the increment clickType runs 1, 2, 3, and 3 wraps to 0. Press 1 lights button 1,
        // press 2 lights button 2, press 3 lights button 0.
        if (clickType >= 3)
        {
            clickType = 0;
        }

        switch (clickType)
        {
            case 0:
                // The lit button's sound clip is picked by the parity of presses so far. After
                // press 3 that is index 1.
                _FerverButtons[0].GetComponent<UIPlaySound>().audioClip = _ButtonAttackClips[_clickCount % 2];

                _FerverButtons[0].isEnabled = true;
                _FerverButtons[0].transform.GetChild(0).gameObject.SetActive(true);

                _FerverButtons[1].isEnabled = false;
                _FerverButtons[1].transform.GetChild(0).gameObject.SetActive(false);

                _FerverButtons[2].isEnabled = false;
                _FerverButtons[2].transform.GetChild(0).gameObject.SetActive(false);
                break;

            case 1:
                _FerverButtons[0].isEnabled = false;
                _FerverButtons[0].transform.GetChild(0).gameObject.SetActive(false);

                _FerverButtons[1].GetComponent<UIPlaySound>().audioClip = _ButtonAttackClips[_clickCount % 2];

                _FerverButtons[1].isEnabled = true;
                _FerverButtons[1].transform.GetChild(0).gameObject.SetActive(true);

                _FerverButtons[2].isEnabled = false;
                _FerverButtons[2].transform.GetChild(0).gameObject.SetActive(false);
                break;

            case 2:
                _FerverButtons[0].isEnabled = false;
                _FerverButtons[0].transform.GetChild(0).gameObject.SetActive(false);

                _FerverButtons[1].isEnabled = false;
                _FerverButtons[1].transform.GetChild(0).gameObject.SetActive(false);

                _FerverButtons[2].GetComponent<UIPlaySound>().audioClip = _ButtonAttackClips[_clickCount % 2];

                _FerverButtons[2].isEnabled = true;
                _FerverButtons[2].transform.GetChild(0).gameObject.SetActive(true);
                break;

            default:
                break;
        }
    }

    public void StartFerver()
    {
        StartCoroutine(ChangeFeverScene());

        BgmManager.Instance.Play("■㈰通常ゲームFEVER中");
    }

    IEnumerator ChangeFeverScene()
    {
        TweenAlpha tween = SceneMoveAnimation.GetComponentInChildren<TweenAlpha>();
        tween.tweenFactor = 0f;
        tween.PlayForward();

        // Waiting half the tween's duration makes the panel swap at the fade's midpoint.
        yield return new WaitForSeconds(tween.duration / 2);

        _FerverAnimation.SetActive(false);
        _PanelFerver.SetActive(true);
        isFerver = true;

        // The first tick comes one second after the swap, and each later tick schedules the next
        // one.
        Invoke("CountDown", 1f);
    }

    IEnumerator EndFeverScene()
    {
        TweenAlpha tween = SceneMoveAnimation.GetComponentInChildren<TweenAlpha>();
        tween.tweenFactor = 0f;
        tween.PlayForward();

        yield return new WaitForSeconds(tween.duration / 2);
        
        _PanelFerver.SetActive(false);

        for (int i = 0; i < _buttons.Length; i++)
        {
            _buttons[i].isEnabled = true;
        }

        isFerver = false;
        // Init set this to true when fever began; it goes back to false only after the fade-out.
        UnderUIManager.canSceneMove = false;
    }

    /// <summary>
    /// Starts the fade-back coroutine and shrinks the result dialog by reversing its scale tween
    /// from factor 1.
    /// </summary>
    public void EndFever()
    {
        StartCoroutine(EndFeverScene());

        TweenScale tween = _ResultDialog.GetComponent<TweenScale>();
        tween.tweenFactor = 1f;
        tween.PlayReverse();

		BgmManager.Instance.Play ("■㈰通常ゲームBGM");
    }

    void CountDown()
    {
        // _Timer starts at 10, so ticks show 9 down to 0. The eleventh tick takes it to -1 and
        // ends the mode.
        _Timer--;

        if (_Timer < 0)
        {
            for (int i = 0; i < _FerverButtons.Length; i++)
            {
                _FerverButtons[i].isEnabled = false;
                _FerverButtons[i].transform.GetChild(0).gameObject.SetActive(false);
            }

            // Resetting the combo here means normal play resumes counting from zero.
            _ComboManager.ResetCombo();
            _ResultDialog.SetActive(true);
            TweenScale tween = _ResultDialog.GetComponent<TweenScale>();
            tween.tweenFactor = 0f;
            tween.PlayForward();

            // Shows presses times the per-hit award; for example, 40 presses in normal fever
            // display 400.
            _ResultDialog.transform.GetChild(0).GetComponent<UILabel>().text = (_clickCount * _CountOfGetCrystal).ToString();
        }
        else
        {
            Invoke("CountDown", 1f);
            _TimerLabel.text = _Timer.ToString();
        }
    }
}
