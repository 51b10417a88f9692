/*
 * Drives the battle panel and checks how it reacts. Each hit adds a crystal, grows the combo and
 * advances a three-enemy queue, and a miss resets the combo and animates the bad king. Fifteen
 * hits start a fever round whose presses pay crystals until the timer runs out. Attack picks the
 * button that hits or misses the front enemy, so the tests do not depend on which enemy types were
 * spawned.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class GamePanelTests : SceneTest
{
    static List<GameObject> Queue => Script<EnemyManager>()._enemys;
    /// <summary>
    /// The front of the queue is index 0.
    /// </summary>
    static bool FrontIsSwordsman => Queue[0].GetComponent<Enemy>().isSordsman;

    static void Attack(bool hit)
    {
        // Magic hits only a swordsman and the sword hits anyone else. So a hit on a swordsman
        // means magic, and a miss on a swordsman means the sword.
        Click(FrontIsSwordsman == hit ? "ButtonMagic" : "ButtonSord");
        // 0.7 s lets the attack animation finish and the queue move up.
        Wait(0.7);
    }

    [Fact]
    public void AHitAddsACrystalRaisesTheComboAndMovesTheQueueUp()
    {
        GameObject second = Queue[1], third = Queue[2];
        Attack(hit: true);
        Attack(hit: true);

        Wait(0.3);
        Assert.Equal(2, CrystalManager.GetHaveCrystalCount());
        Assert.Equal("2", Text("LabelCombo"));
        // The queue still holds three enemies after two kills, so new ones are appended. They sit
        // 70 apart in y, at 0, 70 and 140.
        Assert.Same(third, Queue[0]);
        Assert.Equal(3, Queue.Count);
        Assert.Equal(new[] { 0f, 70f, 140f }, Queue.ConvertAll(e => e.transform.localPosition.y));
        Assert.All(Queue, e => Assert.Same(Find("Enemies").transform, e.transform.parent));
        // Unity's overloaded == makes a destroyed object compare equal to null even though the
        // reference is not null, so Assert.Null would not work here.
        Assert.True(second == null);
    }

    [Theory]
    [InlineData(true, "ButtonMagic", 1)]
    [InlineData(true, "ButtonSord", 0)]
    [InlineData(false, "ButtonSord", 1)]
    [InlineData(false, "ButtonMagic", 0)]
    public void MagicBeatsOnlySwordsmenAndTheSwordEveryoneElse(bool swordsman, string button, int crystals)
    {
        Queue[0].GetComponent<Enemy>().isSordsman = swordsman;
        Click(button);
        Wait(0.7);
        Assert.Equal(crystals, CrystalManager.GetHaveCrystalCount());
    }

    [Fact]
    public void AMissResetsTheComboSlidesTheBadKingInAndOutAndStillMovesTheQueue()
    {
        Attack(hit: true);
        Attack(hit: true);
        GameObject missed = Queue[0];
        Transform badKing = Find("BadKing").transform;

        Attack(hit: false);
        Assert.Equal(0, Script<ComboManager>().getCoumboCount());
        Assert.Null(Find("Good"));
        Wait(0.2);
        // The bad king slides in to -200, and 1.4 s after the miss it is back at -400. The missed
        // enemy is still removed from the queue.
        Assert.Equal(-200, badKing.localPosition.x);
        Assert.True(missed == null);
        Wait(1.2);
        Assert.Equal(-400, badKing.localPosition.x);
        Assert.Equal(2, CrystalManager.GetHaveCrystalCount());
    }

    [Fact]
    public void FifteenHitsBringTheFeverWhosePressesPayTenCrystalsEach()
    {
        for (int i = 0; i < 14; i++) Attack(hit: true);
        // The fifteenth enemy carries the fever crystal sprite.
        Assert.Equal("fever_crystal", Queue[0].transform.GetChild(0).GetComponent<UI2DSprite>().sprite2D.name);
        Attack(hit: true);
        Assert.False(Enabled("ButtonSord"));
        Assert.Equal("fever_banner_level1", Sprite("FeverBanner"));

        Wait(3.5);
        Assert.NotNull(Find("PanelFerver"));
        Assert.Contains("[sound] ■㈰通常ゲームFEVER中", Printed());
        Assert.Equal("fever_background", Sprite("FeverBackground"));
        Open("ButtonBring");
        // The menu ignores the bring button during fever.
        Assert.Null(Find("PanelBring"));

        Click("FerverButton0");
        Click("FerverButton0");
        Click("FerverButton1");
        Wait(1);
        // Button 0 is disabled after its press, so only two of the three clicks pay: 15 from the
        // hits plus 2 × 10.
        Assert.Equal(15 + 20, CrystalManager.GetHaveCrystalCount());
        Assert.Equal("9", Text("LabelTimer"));
        Wait(10);
        Assert.Equal("0", Text("LabelTimer"));
        Assert.Equal("20", Text("LabelFeverResult"));
        // When the timer reaches 0, the fever buttons are disabled and the result shows the
        // fever's earnings.
        Assert.False(Enabled("FerverButton2"));

        Click("FeverResultClose");
        Wait(0.6);
        Assert.Null(Find("PanelFerver"));
        Assert.True(Enabled("ButtonSord"));
        Assert.Contains("[sound] ■㈰通常ゲームBGM", Printed());
        Assert.False(UnderUIManager.canSceneMove);
        Assert.False(FeverManager.isFerver);
    }

    [Fact]
    public void FeverPressesAlternateSwordAndMagicAcrossTheButtonsInTurn()
    {
        FeverManager fever = Script<FeverManager>();
        fever.Init(false);
        fever.StartFerver();
        Wait(0.6);
        Printed();

        // Button 0 is enabled again by its second press. The attacks alternate sword and magic by
        // press order, not by button.
        foreach (string button in new[] { "FerverButton0", "FerverButton1", "FerverButton2", "FerverButton0" })
        {
            Assert.True(Enabled(button));
            Click(button);
            Assert.False(Enabled(button));
        }
        Wait(0.6);
        string attacks = string.Join(" ", Regex.Matches(Printed(), "(sord|magic)Damaged").Select(m => m.Value));
        Assert.Equal("sordDamaged magicDamaged sordDamaged magicDamaged", attacks);
    }

    [Fact]
    public void ASuperFeverPaysFiftyCrystalsAPressAndShowsPressesTimesReward()
    {
        FeverManager fever = Script<FeverManager>();
        fever.Init(true);
        fever.StartFerver();
        Wait(0.6);
        Assert.Equal("super_fever_background", Sprite("FeverBackground"));

        Click("FerverButton0");
        Wait(11);
        Assert.Equal(50, CrystalManager.GetHaveCrystalCount());
        // One press at 50 gives a result of 1 × 50.
        Assert.Equal("50", Text("LabelFeverResult"));
    }

    [Fact]
    public void ShowAdInterShowsTheInterstitialLoadedAtLaunch()
    {
        Assert.Null(Find("ButtonImobileInter"));
        Script<GameManager>().ShowAdInter();
        Assert.Contains("[nend] interstitial shown for spot YOUR_NEND_SPOT_ID", Printed());
    }
}
