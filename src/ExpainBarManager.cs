using UnityEngine;

/**
 *　修行用クリスタルをクリックした数と勇者と魔法使いのレベル管理
 */
public class ExpainBarManager : MonoBehaviour
{

    /// <summary>
    /// Holds the collected-crystal count in PlayerPrefs and draws it as a bar whose width goes from
    /// 30 to 290.
    /// </summary>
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
        // From level 5 on the bar is always drawn full and no longer tracks the count.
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
        if (LevelManager.GetNowLevel() > 5)
        {
            return 300;
        }

        float value = 0;
        // Integer division: with 260 pixels of range and 40 needed crystals the step is 6, so a
        // full count reaches 270, not 290.
        value = ((_maxExpSpriteWidthValue - _baseExpSpriteWidthValue) / LevelManager.CountOfNeedCrystalForNextLevelUp()) * count + _baseExpSpriteWidthValue;
        return value;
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

        // When the count reaches the threshold it is not saved; LevelUp resets it to 0 afterwards.
        if (checkLevelUp(count))
        {
            _ExpUi2dSprite.width = _maxExpSpriteWidthValue;
            // Started by name, so the coroutine runs on BringManager and keeps going if this
            // object is disabled.
            _BringManager.StartCoroutine("LevelUp");
        }
        else
        {
            UpdateExpCount(count);
        }
    }

    public void ResetExpValueForLevelUp()
    {
        UpdateExpBar(0);
        ResetExpCount();
    }

    /**
     * レベルアップの条件が満たされたか確認
     */
    private bool checkLevelUp(int count)
    {
        bool result = (LevelManager.CountOfNeedCrystalForNextLevelUp() <= count);

        return result;
    }


}
