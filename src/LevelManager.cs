/*
 * Stores the hero level in PlayerPrefs, defaulting to 1 and capped at 5 on both read and write. It
 * also gives the crystal cost of the next level and the bonus for the current level.
 */
using UnityEngine;

/// <summary>
/// レベルを積算する
/// </summary>
public static class LevelManager
{
    public static readonly string KEY_LEVEL = "KEY_LEVEL";

    public static int GetNowLevel()
    {
        int level = PlayerPrefs.GetInt(KEY_LEVEL, 1);

        // Only the upper bound is clamped; a stored value below 1 is returned as is.
        if (level > 5)
        {
            level = 5;
        }

        return level;
    }

    public static void UpdateLevel()
    {
        int level = GetNowLevel();
        level += 1;

        if (level > 5)
        {
            level = 5;
        }

        PlayerPrefs.SetInt(KEY_LEVEL, level);
    }

    public static void ResetLevel()
    {
        PlayerPrefs.SetInt(KEY_LEVEL, 1);
    }

   /// <summary>
   /// 次のレベルアップまでに必要なクリスタル数を取得
   /// </summary>
    public static float CountOfNeedCrystalForNextLevelUp()
    {
        // Costs are keyed on the next level: level 1 needs 5 and level 4 needs 3000. At level 5
        // the next level is 6, so the default 99999 applies.
        int level = GetNowLevel() + 1;

        float countOfNeedCrystal = 0;

        switch (level)
        {
            case 2:
                countOfNeedCrystal = 5f;
                break;
            case 3:
                countOfNeedCrystal = 50f;
                break;
            case 4:
                countOfNeedCrystal = 300f;
                break;
            case 5:
                countOfNeedCrystal = 3000f;
                break;              
 
            // MAXレベルは99999として扱う
            default:
                countOfNeedCrystal = 99999f;
                break;
        }

        return countOfNeedCrystal;
    }

    /// <summary>
    /// The bonus is keyed on the current level, so level 1 or any unlisted value returns 0.
    /// </summary>
    public static int CountOfLevelUpBonus()
    {
        int level = GetNowLevel();

        int countOfBonus = 0;

        switch (level)
        {
            case 2:
                countOfBonus = 500;
                break;
            case 3:
                countOfBonus = 1200;
                break;
            case 4:
                countOfBonus = 2300;
                break;
            case 5:
                countOfBonus = 3500;
                break;
        }

        return countOfBonus;
    }

}
