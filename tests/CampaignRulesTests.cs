/*
 * Checks the campaign panel, the review check, the settings popup, sharing, crystal spending and
 * the level table. Each test drives the scene through SceneTest's click and wait helpers and then
 * reads sprites, labels, saved prefs and printed output. The campaign count shows in the name of
 * the explain sprite, so the campaign tests follow it as it counts down to zero.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class CampaignRulesTests : SceneTest
{
    /// <summary>
    /// The explain image's sprite name carries the remaining campaign count, for example
    /// "campaign_explain_3_left" before anything is done.
    /// </summary>
    static string Explain => Script<CampaignManager>()._CampaignExplain.sprite2D.name;

    /// <summary>
    /// A non-null answer replies to the confirm dialog the click opened. The 5-second wait lets the
    /// game finish the action before the test asserts.
    /// </summary>
    static void Press(string button, bool? answer = null)
    {
        Click(button);
        if (answer != null) GameConsole.Answer(answer.Value);
        Wait(5);
    }

    [Fact]
    public void ReviewSharesAndPromotionsGiveFiveHundredEachAndCountTheCampaignDown()
    {
        Open("ButtonOpenCampaign");
        Assert.Equal("campaign_explain_3_left", Explain);
        // Discards earlier output, so the next Contains only sees what the review press printed.
        Printed();

        Press("CampaignReview", answer: true);
        Assert.Contains("[open] https://play.google.com/store/apps/details?id=com.example.heroapp", Printed());
        Assert.Equal("500", Text("LabelCrystalCount"));
        // One review takes the count from 3 to 2. A second review is refused by a dialog and does
        // not count again.
        Assert.Equal("campaign_explain_2_left", Explain);
        Press("CampaignReview", answer: true);
        Assert.Contains("[dialog] すでにレビューにしています [閉じる]", Printed());

        Press("CampaignTwitter", answer: true);
        Press("CampaignTwitter", answer: true);
        Assert.Contains("[dialog] ツイートは1日1回のみできます [閉じる]", Printed());
        Press("CampaignLine", answer: true);
        Press("CampaignLine", answer: true);
        Assert.Contains("[dialog] LINEへの投稿は1日1回のみできます [閉じる]", Printed());
        // Twitter and LINE each count once, and each second press that day is refused, so three
        // actions bring the count from 3 to 0.
        Assert.Equal("campaign_explain_0_left", Explain);
        Assert.True(Enabled("CampaignSubmit"));

        Press("CampaignRecommend");
        Press("CampaignRecommend");
        Press("CampaignPazz");
        Press("CampaignPazz");
        // 2500 is five payments of 500. The explain sprite stays at 0 after these presses.
        Assert.Equal(2500, CrystalManager.GetHaveCrystalCount());
        Assert.Equal("campaign_explain_0_left", Explain);
        Printed();

        Click("CampaignSubmit");
        Assert.StartsWith("[open] mailto:gift@mail.example?subject=", Printed());
        Click("CampaignSubmit");
        Assert.Equal("[dialog] すでにキャンペーンに応募しています [閉じる]", Printed().Trim());
    }

    [Fact]
    public void TheDailyLimitIsKeptUnderTodaysDate()
    {
        // The daily flags are keyed by the "yyyyMMdd" date followed by the action name. A flag
        // stored under yesterday's key must not block today.
        string today = DateTime.Now.ToString("yyyyMMdd"), yesterday = DateTime.Now.AddDays(-1).ToString("yyyyMMdd");
        PlayerPrefs.SetInt(yesterday + "Line", 1);
        Open("ButtonCampain");
        Press("CampaignLine", answer: false);
        Assert.Contains("[dialog] LINEに投稿しますか？", Printed());
        // Answering no saves nothing for today.
        Assert.Equal(0, PlayerPrefs.GetInt(today + "Line"));
        Press("CampaignLine", answer: true);
        Assert.Equal(1, PlayerPrefs.GetInt(today + "Line"));
        // Only the LINE key is set, and the tweet key for today stays 0.
        Assert.Equal(0, PlayerPrefs.GetInt(today + "Tweet"));
    }

    [Fact]
    public void TheCampaignCountNeverGoesBelowZero()
    {
        // Reopening the scene makes the game read the negative count. The panel treats it as zero,
        // and the next recommend stores 0 instead of going further below.
        PlayerPrefs.SetInt("KEY_Campaign", -2);
        GameConsole.Open(1);
        Open("ButtonCampain");
        Assert.Equal("campaign_explain_0_left", Explain);
        Assert.True(Enabled("CampaignSubmit"));

        Press("CampaignRecommend");
        Assert.Equal(0, PlayerPrefs.GetInt("KEY_Campaign"));
        Assert.Equal("campaign_explain_0_left", Explain);
        Assert.True(Enabled("CampaignSubmit"));
    }

    [Fact]
    public void APanelSwitchSavesTheReviewFlagAndShowsTheCampaignButtonWhenTheBackendSaysNotReviewed()
    {
        GameObject campaignButton = Script<ParceManager>()._Camp;
        // The campaign button is hidden first, so the check has to show it again.
        campaignButton.SetActive(false);
        Open("ButtonBring");
        Assert.Contains("isReview:False", Printed());
        Assert.Equal(1, PlayerPrefs.GetInt(ParceManager.KEY_REVIEW));
        Assert.True(campaignButton.activeSelf);
    }

    [Fact]
    public void TheReviewFlagIsLeftAloneWhenTheBackendSaysReviewed()
    {
        string data = Path.GetTempFileName();
        // A false record comes before the true one. The test expects True, so the lookup does not
        // just take the first record.
        File.WriteAllText(data, "{ \"Review\": [ { \"objectId\": \"other\", \"isReview\": false }, { \"objectId\": \"kGFoUcdB4g\", \"isReview\": true } ] }");
        Environment.SetEnvironmentVariable("PARSE_DATA", data);
        try
        {
            Open("ButtonBring");
            Assert.Contains("isReview:True", Printed());
            Assert.Equal(0, PlayerPrefs.GetInt(ParceManager.KEY_REVIEW));
        }
        finally
        {
            // Clears the variable and deletes the file, so later tests go back to the default
            // data.
            Environment.SetEnvironmentVariable("PARSE_DATA", null);
            File.Delete(data);
        }
    }

    [Fact]
    public void TheSettingsPanelOpensClosesAndSetsTheLanguage()
    {
        Click("ButtonSettings");
        Assert.Equal(new[] { "English", "Japanese" }, Find("LanguagePopup").GetComponent<UIPopupList>().items);
        GameConsole.Choose("LanguagePopup", "Japanese");
        Assert.Equal("Japanese", Localization.language);
        GameConsole.Choose("LanguagePopup", "English");
        Assert.Equal("English", Localization.language);
        Click("ButtonSettingsClose");
        Assert.Null(Find("PanelSettings"));
    }

    [Fact]
    public void ShareManagerPostsThePromotionWithEachServicesLink()
    {
        ShareManager.ShareTweet();
        ShareManager.ShareFb();
        ShareManager.ShareLine();
        string printed = Printed();
        // [^\[]+ matches the message text up to the next bracketed tag. Each service gets its own
        // tracking suffix.
        Assert.Matches(@"\[share\] Twitter: [^\[]+ https://click\.adzcore\.com/1\.0\.YOUR_TRACKING_ID_TWEET", printed);
        Assert.Matches(@"\[share\] Facebook: [^\[]+ https://click\.adzcore\.com/1\.0\.YOUR_TRACKING_ID_FB", printed);
        Assert.Matches(@"\[share\] [^\[]+ https://click\.adzcore\.com/1\.0\.YOUR_TRACKING_ID_LINE", printed);
    }

    [Fact]
    public void CrystalsAreConsumedDownToZeroAtMost()
    {
        CrystalManager.AddCrystalCount(100);
        CrystalManager.ConsumeCrystal(30);
        Assert.Equal(70, CrystalManager.GetHaveCrystalCount());
        // 70 minus 150 would be -80, but the count is held at 0.
        CrystalManager.ConsumeCrystal(150);
        Assert.Equal(0, CrystalManager.GetHaveCrystalCount());
    }

    [Theory]
    [InlineData(1, 5, 0)]
    [InlineData(2, 50, 500)]
    [InlineData(3, 300, 1200)]
    [InlineData(4, 3000, 2300)]
    [InlineData(5, 99999, 3500)]
    public void EachLevelHasItsThresholdAndBonus(int level, float needed, int bonus)
    {
        PlayerPrefs.SetInt(LevelManager.KEY_LEVEL, level);
        // needed is a float because the threshold method returns one. Level 5 pairs a 99999
        // threshold with a 3500 bonus.
        Assert.Equal(needed, LevelManager.CountOfNeedCrystalForNextLevelUp());
        Assert.Equal(bonus, LevelManager.CountOfLevelUpBonus());
    }

    [Fact]
    public void TheLevelStopsAtFive()
    {
        PlayerPrefs.SetInt(LevelManager.KEY_LEVEL, 9);
        // A stored 9 reads back as 5, and UpdateLevel writes the capped value back to the prefs.
        Assert.Equal(5, LevelManager.GetNowLevel());
        LevelManager.UpdateLevel();
        Assert.Equal(5, PlayerPrefs.GetInt(LevelManager.KEY_LEVEL));
    }
}
