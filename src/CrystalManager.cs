/*
 * Keeps the player's crystal count in PlayerPrefs under a single key, with no cached copy, so
 * every read and write goes straight to storage. Add and consume are read-modify-write on that
 * stored value.
 */
using UnityEngine;

/// <summary>
/// クリスタルを積算する
/// </summary>
public static class CrystalManager
{
    public static readonly string KEY_HAVE_CRYSTAL = "KEY_HAVE_CRYSTAL";

    /// <summary>
    /// クリスタルの所持数を取得
    /// </summary>
    /// <returns>クリスタルの所持数</returns>
    public static int GetHaveCrystalCount()
    {
        return PlayerPrefs.GetInt(KEY_HAVE_CRYSTAL, 0);
    }

    /// <summary>
    /// クリスタルを更新
    /// </summary>
    /// <param name="count">クリスタルの更新値</param>
    public static void UpdateCrystalCount(int count)
    {
        PlayerPrefs.SetInt(KEY_HAVE_CRYSTAL, count);
    }

    /// <summary>
    /// 所有クリスタル数を追加
    /// </summary>
    /// <param name="add"></param>
    public static void AddCrystalCount(int add)
    {
        int crystalCount = GetHaveCrystalCount();
        // No clamp here, so a negative add can store a negative count.
        crystalCount += add;

        UpdateCrystalCount(crystalCount);
    }

    /// <summary>
    /// 所有数を消費する
    /// </summary>
    /// <param name="consume"></param>
    public static void ConsumeCrystal(int consume)
    {
        int crystalCount = GetHaveCrystalCount();
        crystalCount -= consume;

        // Spending more than is owned stores zero rather than a negative. With 3 owned, consuming
        // 5 gives -2, which is clamped to 0.
        if (crystalCount < 0)
        {
            crystalCount = 0;
        }

        UpdateCrystalCount(crystalCount);
    }
}
