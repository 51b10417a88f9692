/*
 * Drives the game through the SceneTest helpers to check the Bring and Gift panels: fetching
 * crystals by clicking, level-ups with their bonus panel, crystals kept across a quit and a
 * restart, the width of the experience bar, and the gift challenge's cost, miss and mail paths.
 * Tests put saved values in PlayerPrefs or add crystals first, then click objects by name and move
 * simulated time on with Wait. After that they assert on the scene, on the printed output and on
 * the managers' static state.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BringGiftTests : SceneTest
{
    static Transform Crystals => Script<BringManager>()._PowerCrystalParent;
    /// <summary>
    /// Crystals whose BoxCollider is still enabled are the ones a click can still reach.
    /// </summary>
    static int WaitingCrystals => Enumerable.Range(0, Crystals.childCount).Count(i => Crystals.GetChild(i).GetComponent<BoxCollider>().enabled);

    /// <summary>Starts again with crystals saved at the last quit, on the Bring panel.</summary>
    static void StartOnBring(int savedCrystals)
    {
        PlayerPrefs.SetInt("saveCrystalCount", savedCrystals);
        // The saved count is set before Open, so it is already there when the game starts and
        // reads it.
        GameConsole.Open(1);
        Open("ButtonBring");
    }

    [Fact]
    public void FetchingFiveCrystalsOnLevelOneLevelsTheHeroesUpWithABonus()
    {
        StartOnBring(4);
        Wait(30);
        // Four saved crystals plus one more after 30 simulated seconds make five, and the fifth is
        // the newly added one.
        Assert.Equal(5, Crystals.childCount);
        Assert.Equal("crystal1", Crystals.GetChild(4).GetComponent<UI2DSprite>().sprite2D.name);

        for (int i = 0; i < 4; i++)
        {
            Click("PowerCrystal");
            Wait(2);
        }
        // The bar starts 30 wide and grows by 52 for each fetched crystal, so four fetches give 30
        // + 208 = 238.
        Assert.Equal(30 + 4 * 52, Find("ExpBar").GetComponent<UI2DSprite>().width);
        Assert.Equal(1, Crystals.childCount);

        Click("PowerCrystal");
        Wait(3);
        Assert.Equal(2, LevelManager.GetNowLevel());
        Assert.Equal("500", Text("LabelCrystalCount"));
        Assert.Equal("500", Text("LabelLevelUpBonus"));
        Assert.Equal(1f, Find("PanelLevelUpBonus").transform.localScale.x);
        Assert.StartsWith("hero_f_type2_m_", Sprite("CharaSord"));
        Assert.Equal(30, Find("ExpBar").GetComponent<UI2DSprite>().width);
        // While the bonus panel is open, asking for the Game panel leaves Bring in place; only
        // after the close does the switch go through.
        Open("ButtonGame");
        Assert.NotNull(Find("PanelBring"));

        Click("LevelUpBonusClose");
        Open("ButtonGame");
        Assert.NotNull(Find("PanelGame"));
    }

    [Fact]
    public void TapsWaitWhileACrystalIsFetchedAndDuringALevelUp()
    {
        // With four crystals of experience saved, a single fetch on level one reaches level two.
        PlayerPrefs.SetInt(ExpainBarManager.KEY_EXP_COUNT, 4);
        StartOnBring(3);
        Click("PowerCrystal");
        Click("PowerCrystal");
        // Only the first click is taken, because the second comes while that crystal is still
        // being fetched, so two of the three keep their colliders.
        Assert.Equal(2, WaitingCrystals);

        Wait(3);
        Assert.Equal(2, LevelManager.GetNowLevel());
        Click("PowerCrystal");
        Wait(2);
        // During the level-up the click is not taken, so the count stays at two.
        Assert.Equal(2, WaitingCrystals);

        Click("LevelUpBonusClose");
        Click("PowerCrystal");
        Wait(2);
        // Once the bonus panel is closed, the click takes a crystal, and one of the two is left.
        Assert.Equal(1, Crystals.childCount);
    }

    [Fact]
    public void CrystalsLeftAtQuitAreThereOnTheNextStart()
    {
        StartOnBring(2);
        GameConsole.Quit();
        GameConsole.Open(1);
        Assert.Equal(2, Crystals.childCount);
        // The saved count is cleared once the crystals are restored, so they are not restored a
        // second time.
        Assert.Equal(0, PlayerPrefs.GetInt("saveCrystalCount"));
    }

    [Theory]
    [InlineData(1, 0, 30)]
    [InlineData(3, 25, 51)]
    [InlineData(5, 7, 290)]
    public void TheExpBarGrowsWithTheCrystalsNeededForTheNextLevelAndIsFullAtTheTop(int level, int exp, int width)
    {
        PlayerPrefs.SetInt(LevelManager.KEY_LEVEL, level);
        PlayerPrefs.SetInt(ExpainBarManager.KEY_EXP_COUNT, exp);
        StartOnBring(0);
        Assert.Equal(width, Find("ExpBar").GetComponent<UI2DSprite>().width);
    }

    [Fact]
    public void TheChallengeTakesFiveHundredCrystalsAndAMissCanBeReset()
    {
        // 600 crystals cover the 500 the challenge costs, and the label then shows 600 - 500 =
        // 100.
        CrystalManager.AddCrystalCount(600);
        Open("ButtonGift");
        Click("GiftStart");
        Click("GiftNo");
        Assert.Null(Find("DialogCharengeGift"));
        Click("GiftStart");
        Click("GiftYes");
        Assert.Equal("100", Text("LabelCrystalCount"));
        Wait(0.6);
        Assert.NotNull(Find("GiftChallenge"));
        Assert.Null(Find("GiftChallengeStandby"));

        Click("BossAttack");
        // The attack button turns off after one press, so a second attack cannot start during the
        // first.
        Assert.False(Enabled("BossAttack"));
        Wait(5);
        Assert.Equal("treasure_open", Sprite("Treasure"));
        Assert.NotNull(Find("MissDialog"));
        Assert.Matches(@"view (\d+): ICON of spot YOUR_IMOBILE_ICON_SPOT_ID_ANDROID at MIDDLE MIDDLE, 2 icon", Printed());

        Click("MissBack");
        Assert.Matches(@"view \d+ hidden", Printed());
        Wait(0.6);
        Assert.NotNull(Find("GiftChallengeStandby"));
        Assert.Null(Find("PanelResultDialog"));
        // After MissBack the challenge is set back to its start: boss at y 285 with scale 1,
        // attack button on and treasure closed.
        Assert.False(UnderUIManager.canSceneMove);
        Transform boss = Script<GiftManager>()._BossMonster.transform;
        Assert.Equal(285, boss.localPosition.y);
        Assert.Equal(1, boss.localScale.x);
        Assert.True(Script<GiftManager>()._ButtonAttackStart.enabled);
        Assert.Equal("treasure_closed", Script<GiftManager>()._Tresure.sprite2D.name);
    }

    [Fact]
    public void ChallengingWithFewerThanFiveHundredCrystalsSaysTheyAreShort()
    {
        CrystalManager.AddCrystalCount(499);
        Open("ButtonGift");
        Click("GiftStart");
        Click("GiftYes");
        // The challenge is refused with a dialog, and the 499 crystals are left untouched.
        Assert.Contains("[dialog] クリスタルが不足しています [閉じる]", Printed());
        Assert.Equal(499, CrystalManager.GetHaveCrystalCount());
        Wait(0.6);
        Assert.NotNull(Find("GiftChallengeStandby"));
        Assert.False(UnderUIManager.canSceneMove);
    }

    [Fact]
    public void TheHitSubmitOpensTheEncodedMailAndFreesTheMenu()
    {
        GiftManager gift = Script<GiftManager>();
        Open("ButtonGift");
        UnderUIManager.canSceneMove = true;
        gift._PanelResultDialog.SetActive(true);
        gift._HitDialog.SetActive(true);
        // The printed output is read and dropped here, so the checks after the click see only what
        // the click prints.
        Printed();

        Click("HitSubmit");
        string printed = Printed();
        // The subject and the body are percent-encoded, and %0D%0A%0D%0A is two CR LF line breaks
        // inside the body.
        Assert.StartsWith("[open] mailto:gift@mail.example?subject=%E3%80%8E", printed);
        Assert.Contains("&body=", printed);
        Assert.Contains("%0D%0A%0D%0A", printed);
        Assert.False(UnderUIManager.canSceneMove);
    }
}
