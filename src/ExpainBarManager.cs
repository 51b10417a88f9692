/*
 * Keeps the count of crystals collected toward the next level in PlayerPrefs under KEY_EXP_COUNT
 * and sizes the bar from it. On start it draws the bar, full from level 5, and starts crystal
 * spawning through PowerCrystalMakeManager. AddExpalue is called once per pickup; when the count
 * reaches the level's requirement it fills the bar and starts BringManager's LevelUp coroutine,
 * which later calls ResetExpValueForLevelUp.
 */
using UnityEngine;

/**
 *　修行用クリスタルをクリックした数と勇者と魔法使いのレベル管理
 */
/// <summary>
/// Holds the collected-crystal count in PlayerPrefs and draws it as a bar whose width goes from
/// 30 to 290.
/// </summary>
public class ExpainBarManager : MonoBehaviour
{

    public BringManager _BringManager;
    public UI2DSprite _ExpUi2dSprite;

    public GameObject _PowerCrystalParent;
    public GameObject _PowerCrystalPrefab;

    public static readonly string KEY_EXP_COUNT = "KEY_EXP_COUNT";

    private int _baseExpSpriteWidthValue = 30;
    private int _maxExpSpriteWidthValue = 290;
    // Use this for initialization
    void Start()
    {
        if (LevelManager.GetNowLevel() >= 5)
        {
            _ExpUi2dSprite.width = _maxExpSpriteWidthValue;
        }
        else
        {
            UpdateExpBar(GetHaveExpCount());
        }
        SingletonMonoBehaviour<PowerCrystalMakeManager>.Instance.MakeStart(_PowerCrystalParent, _PowerCrystalPrefab);
    }
    
    /**
     * クリスタルをクリックした数によって、画面下部の経験値バーを更新
     */
    void UpdateExpBar(int count)
    {
        float width = ConvateExpValueToSpriteWidth(count);
        _ExpUi2dSprite.width = (int)width;
    }

    private float ConvateExpValueToSpriteWidth(int count)
    {
        // Above level 5 the width is 300; otherwise each crystal adds (290 - 30) / needed count to
        // the base 30, e.g. 4 needed and 2 collected gives 65 * 2 + 30 = 160.
        if (LevelManager.GetNowLevel() > 5)
        {
            return 300;
        }

        // The needed count is a float, so the 260 pixels of range split evenly: at level 1, 5 crystals
        // of 52 pixels each reach 290.
        return ((_maxExpSpriteWidthValue - _baseExpSpriteWidthValue) / LevelManager.CountOfNeedCrystalForNextLevelUp()) * count + _baseExpSpriteWidthValue;
    }

    private int GetHaveExpCount()
    {
        return PlayerPrefs.GetInt(KEY_EXP_COUNT, 0);
    }


    public static void ResetExpCount()
    {
        PlayerPrefs.SetInt(KEY_EXP_COUNT, 0);
    }
    private void UpdateExpCount(int count)
    {
        PlayerPrefs.SetInt(KEY_EXP_COUNT, count);
        UpdateExpBar(count);
    }

    public void AddExpalue()
    {
        if (LevelManager.GetNowLevel() >= 5)
        {
            _ExpUi2dSprite.width = _maxExpSpriteWidthValue;

            Debug.Log("hoge:" + _ExpUi2dSprite.width);
            return;
        }

        int count = GetHaveExpCount();
        count++;

        // On reaching the requirement the count is not stored; ResetExpValueForLevelUp zeroes it
        // later when the new level is below 5.
        if (checkLevelUp(count))
        {
            _ExpUi2dSprite.width = _maxExpSpriteWidthValue;
            // Started by name on BringManager, so the coroutine runs on that component.
            _BringManager.StartCoroutine("LevelUp");
        }
        else
        {
            UpdateExpCount(count);
        }
    }

    public void ResetExpValueForLevelUp()
    {
        // Draws the empty bar (width 30) and then clears the stored count.
        UpdateExpBar(0);
        ResetExpCount();
    }

    /**
     * レベルアップの条件が満たされたか確認
     */
    private bool checkLevelUp(int count)
    {
        // Uses <=, so a count above the requirement also triggers a level-up.
        return LevelManager.CountOfNeedCrystalForNextLevelUp() <= count;
    }


}
