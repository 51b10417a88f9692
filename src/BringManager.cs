/*
 * Drives the training screen: clicks on power crystals send the sword character and the magic
 * character alternately to fetch them, each pickup adds experience, and a level-up plays a sprite
 * sequence and grants bonus crystals. ClickPowerCrystal hands the crystal to a CharaBringManager
 * whose arrival callback calls ExpainBarManager.AddExpalue and starts ResorbPowerCrystal;
 * AddExpalue may in turn start LevelUp here by name. Two flags gate input: canGetPowerCrystal
 * stays false until the current crystal is absorbed, and isLevelUpAnimationPlay stays true from
 * LevelUp until ClosePanelLevelUpBonus. The number of crystals left on screen is saved on quit for
 * PowerCrystalMakeManager to restore.
 */
using UnityEngine;
using System.Collections;

public class BringManager : MonoBehaviour
{

    public ExpainBarManager _ExpainBarManager;
    public CharaBringManager _CharaBringManager_Sord;
    public CharaBringManager _CharaBringManager_Magic;

    public TweenAlpha _LevelUpFlashAnimation;

    public Sprite[] _MoveMotionSord;
    public Sprite[] _MoveMotionGirl;

    public Sprite[] _LevelUpMotionSord;
    public Sprite[] _LevelUpMotionMagic;

    public GameObject _PanelLevelUpBonus;

    public PowerCrystalMakeManager _PowerCrystalMakeManager;
    public Transform _PowerCrystalParent;

    public AudioSource _LevelUpAudio;

    public TopUIManager _TopUIManager;

    /// <summary>
    /// True from the start of LevelUp until the bonus panel is closed; crystal clicks are ignored
    /// meanwhile.
    /// </summary>
    private bool isLevelUpAnimationPlay = false;

    /// <summary>
    /// Allows one crystal at a time: cleared on an accepted click and set again only at the end of
    /// ResorbPowerCrystal.
    /// </summary>
    private bool canGetPowerCrystal = true;

    /// <summary>
    /// Chooses the character for the next crystal; flipped on every accepted click, so the first
    /// goes to the sword character, the second to the magic one.
    /// </summary>
    private bool isNextBringSord = true;

    void Awake()
    {
        // Sprites are loaded here in Awake so that Start can copy them into the walk animation
        // frames.
        int level = LevelManager.GetNowLevel();
        SetUpCharaSprite(level);
    }

    // Use this for initialization
    void Start()
    {
        UpdateCharaBringSpriteAnimation();
    }

    /**
     * 走るアニメーションを起動
     */
    void UpdateCharaBringSpriteAnimation()
    {
        // Copies the two walk sprites into frames 0 and 1 of each character's animation; called
        // again after a level-up so the new level's sprites appear.
        _CharaBringManager_Sord.GetComponent<UI2DSpriteAnimation>().frames[0] = _MoveMotionSord[0];
        _CharaBringManager_Sord.GetComponent<UI2DSpriteAnimation>().frames[1] = _MoveMotionSord[1];
        _CharaBringManager_Magic.GetComponent<UI2DSpriteAnimation>().frames[0] = _MoveMotionGirl[0];
        _CharaBringManager_Magic.GetComponent<UI2DSpriteAnimation>().frames[1] = _MoveMotionGirl[1];
    }

    /**
     * レベルによって、キャラを変える
     */
    private void SetUpCharaSprite(int level)
    {
        //Walk Animation
        _MoveMotionSord[0] = Resources.Load<Sprite>("Hero/hero_f_type" + level + "_m_aruku1");
        // Each path embeds the level, e.g. level 3 loads "Hero/hero_f_type3_m_aruku2" here; each
        // serialized sprite array needs at least two slots.
        _MoveMotionSord[1] = Resources.Load<Sprite>("Hero/hero_f_type" + level + "_m_aruku2");
        _MoveMotionGirl[0] = Resources.Load<Sprite>("Hero/hero_f_type" + level + "_w_aruku1");
        _MoveMotionGirl[1] = Resources.Load<Sprite>("Hero/hero_f_type" + level + "_w_aruku2");
        //Levle Up Animation
        _LevelUpMotionSord[0] = Resources.Load<Sprite>("Hero/hero_f_type" + level + "_m_powerup1");
        _LevelUpMotionSord[1] = Resources.Load<Sprite>("Hero/hero_f_type" + level + "_m_powerup2");
        _LevelUpMotionMagic[0] = Resources.Load<Sprite>("Hero/hero_f_type" + level + "_w_powerup1");
        _LevelUpMotionMagic[1] = Resources.Load<Sprite>("Hero/hero_f_type" + level + "_w_powerup2");
    }

    /**
     * パワークリスタルをクリックしたべったりメソッド
     * 各キャラクターのコントローラーを起動
     */
    public void ClickPowerCrystal(GameObject crystal)
    {
        // Rejects the click while another crystal is being fetched or absorbed, or while the
        // level-up sequence is showing.
        if (!canGetPowerCrystal || isLevelUpAnimationPlay)
        {
            return;
        }

        canGetPowerCrystal = false;

        //二度とクリスタルを触らないように
        crystal.GetComponent<BoxCollider>().enabled = false;

        if (isNextBringSord)
        {
            _CharaBringManager_Sord.GetPowerCrystal(crystal, (powerCrystal) =>
            {
                // Arrival callback: one experience point is added before the crystal flies into
                // the character.
                _ExpainBarManager.AddExpalue();
                StartCoroutine("ResorbPowerCrystal", powerCrystal);
            });
        }
        else
        {
            _CharaBringManager_Magic.GetPowerCrystal(crystal, (powerCrystal) =>
            {
                _ExpainBarManager.AddExpalue();
                StartCoroutine("ResorbPowerCrystal", powerCrystal);
            });
        }

        // Flipped at click time, before the character arrives, so ResorbPowerCrystal reads the
        // already toggled value.
        isNextBringSord = !isNextBringSord;
    }

    /**
     * クリスタルを削除
     * クリスタルを触れるようにする
     */
    private IEnumerator ResorbPowerCrystal(GameObject powerCrystal)
    {
        TweenPosition tweenPosition = powerCrystal.GetComponent<TweenPosition>();

        // Depth 200 draws the crystal above the other sprites while it flies.
        powerCrystal.GetComponent<UI2DSprite>().depth = 200;
        tweenPosition.from = powerCrystal.transform.localPosition;
        // No new click is accepted until this coroutine ends, so the flag still holds its
        // post-click value: after a sword fetch it is false and the target is the sword character,
        // i.e. the one that fetched this crystal.
        tweenPosition.to = isNextBringSord ? _CharaBringManager_Magic.transform.localPosition : _CharaBringManager_Sord.transform.localPosition;
        tweenPosition.Play();
        powerCrystal.GetComponent<TweenScale>().Play();

        powerCrystal.GetComponent<AudioSource>().Play();

        // Destruction and reopening of input wait for the whole flight.
        yield return new WaitForSeconds(tweenPosition.duration);

        Destroy(powerCrystal);
        canGetPowerCrystal = true;
    }

    /**
     * LevelUpアニメーション用
     */
    private IEnumerator LevelUp()
    {
        isLevelUpAnimationPlay = true;
        UnderUIManager.canSceneMove = true;
        // The level is advanced first, so every later GetNowLevel call in this sequence sees the
        // new level; canSceneMove stays true until ClosePanelLevelUpBonus.
        LevelManager.UpdateLevel();

        _CharaBringManager_Sord.GetComponent<UI2DSpriteAnimation>().Pause();
        _CharaBringManager_Magic.GetComponent<UI2DSpriteAnimation>().Pause();

        // Timeline: 0.3 s pause, first power-up frame for 0.2 s, second frame for 0.3 s, then the
        // flash.
        yield return new WaitForSeconds(0.3f);

        _LevelUpAudio.Play();
        _CharaBringManager_Sord.GetComponent<UI2DSprite>().sprite2D = _LevelUpMotionSord[0];
        _CharaBringManager_Magic.GetComponent<UI2DSprite>().sprite2D = _LevelUpMotionMagic[0];

        yield return new WaitForSeconds(0.2f);

        _CharaBringManager_Sord.GetComponent<UI2DSprite>().sprite2D = _LevelUpMotionSord[1];
        _CharaBringManager_Magic.GetComponent<UI2DSprite>().sprite2D = _LevelUpMotionMagic[1];

        yield return new WaitForSeconds(0.3f);

        _LevelUpFlashAnimation.tweenFactor = 0.0f;
        _LevelUpFlashAnimation.Play();
        // Sprites are swapped halfway through the flash.
        yield return new WaitForSeconds(_LevelUpFlashAnimation.duration/2);

        // The bar is reset only below level 5; from level 5 ExpainBarManager keeps it at full
        // width.
        if (LevelManager.GetNowLevel() < 5)
        {
            _ExpainBarManager.ResetExpValueForLevelUp();
        }
        SetUpCharaSprite(LevelManager.GetNowLevel());
        UpdateCharaBringSpriteAnimation();
        UpdateCrystailsSprite();

        _CharaBringManager_Sord.GetComponent<UI2DSpriteAnimation>().Play();
        _CharaBringManager_Magic.GetComponent<UI2DSpriteAnimation>().Play();

        // Waits out the other half of the flash plus 0.3 s before showing the bonus.
        yield return new WaitForSeconds(_LevelUpFlashAnimation.duration / 2 + 0.3f);

        // The bonus is added to the stored crystal total, the top UI is refreshed, and the number
        // is written into the panel's label.
        int countofBonusCrystal = LevelManager.CountOfLevelUpBonus();
        CrystalManager.AddCrystalCount(countofBonusCrystal);
        _TopUIManager.UpdateCrystalCount();
        _PanelLevelUpBonus.GetComponentInChildren<UILabel>().text = countofBonusCrystal.ToString();

        _PanelLevelUpBonus.GetComponent<TweenScale>().Play();
    }

    void UpdateCrystailsSprite()
    {
        // Crystals already on screen are reskinned with the new level's sprite.
        Sprite crystalSprite = _PowerCrystalMakeManager.getCrystalSprite(LevelManager.GetNowLevel());
        for (int i = 0; i < _PowerCrystalParent.childCount; i++)
        {
            _PowerCrystalParent.GetChild(i).GetComponent<UI2DSprite>().sprite2D = crystalSprite;
        }
    }

    public void ClosePanelLevelUpBonus()
    {
        // Hides the bonus panel, reopens crystal clicks and clears canSceneMove set by LevelUp.
        _PanelLevelUpBonus.GetComponent<TweenScale>().PlayReverse();
        isLevelUpAnimationPlay = false;
        UnderUIManager.canSceneMove = false;
    }


    /**
     * アプリが閉じるときにクリスタルの数を保存
     */
    void OnApplicationQuit()
    {
        // PowerCrystalMakeManager.SetUpSavedCrystals recreates this many crystals on the next
        // start.
        PlayerPrefs.SetInt("saveCrystalCount", _PowerCrystalParent.childCount);
    }
}
