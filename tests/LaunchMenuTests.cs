/*
 * Checks the state of the scene at launch, with fresh prefs and with saved ones, the fade from one
 * menu button to its panel and its music, the menu lock during a dragon challenge, the tutorial
 * pages and the top bar. Every test starts from the launch that SceneTest performs.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class LaunchMenuTests : SceneTest
{
    [Fact]
    public void TheFirstLaunchOpensTheGamePanelWithMusicAdsAndTheTutorial()
    {
        // Takes everything printed during the launch in a single read.
        string printed = Printed();
        Assert.Equal(60, Application.targetFrameRate);
        Assert.NotNull(Find("PanelGame"));
        Assert.Null(Find("PanelBring"));
        // The button of the panel being shown is disabled.
        Assert.False(Enabled("ButtonGame"));
        Assert.True(Enabled("ButtonBring"));
        // The hero sprite's type number follows the saved level, which is 1 on a first launch.
        Assert.Equal("hero_type1_0_normal", Sprite("Hero"));
        Assert.Equal("0", Text("LabelCrystalCount"));
        Assert.Contains("[sound] ■㈰通常ゲームBGM", printed);
        Assert.Contains("NORMAL_BANNER of spot YOUR_IMOBILE_BANNER_SPOT_ID_ANDROID at MIDDLE TOP", printed);
        // Two icon ads are placed, one in each lower corner.
        Assert.Equal(2, Regex.Matches(printed, "ICON of spot YOUR_IMOBILE_ICON_SPOT_ID_ANDROID at (LEFT|RIGHT) LOWER").Count);
        Assert.Contains("[nend] interstitial loaded for spot YOUR_NEND_SPOT_ID", printed);
        Assert.Contains("[partytrack] started", printed);
        // With empty prefs the tutorial opens at launch.
        Assert.NotNull(Find("PanelTutorial"));
    }

    [Fact]
    public void ALaterLaunchShowsTheSavedLevelAndCrystalsWithoutTheTutorial()
    {
        // Reopening makes the game read these prefs, so the hero becomes type 3 and the label
        // shows 42.
        PlayerPrefs.SetInt(LevelManager.KEY_LEVEL, 3);
        PlayerPrefs.SetInt(CrystalManager.KEY_HAVE_CRYSTAL, 42);
        GameConsole.Open(1);

        Assert.Null(Find("PanelTutorial"));
        Assert.Equal("hero_type3_0_normal", Sprite("Hero"));
        Assert.Equal("42", Text("LabelCrystalCount"));
    }

    [Fact]
    public void EachMenuButtonFadesToItsPanelWithItsMusicAndRunsTheReviewCheck()
    {
        Printed();
        Click("ButtonBring");
        // The music and the button states change at the click, before the fade.
        Assert.Contains("[sound] ■㈪育成BGM", Printed());
        Assert.False(Enabled("ButtonBring"));
        Assert.True(Enabled("ButtonGame"));
        Wait(0.4);
        // At 0.4 s both panels are gone, and the new one appears by 0.6 s.
        Assert.Null(Find("PanelGame"));
        Assert.Null(Find("PanelBring"));
        Wait(0.2);
        Assert.NotNull(Find("PanelBring"));
        Assert.Equal(1, PlayerPrefs.GetInt(ParceManager.KEY_REVIEW));

        Open("ButtonGift");
        Assert.Contains("[sound] ■㈫ギフトBGM", Printed());
        Assert.NotNull(Find("PanelGift"));

        // The campaign panel is moved away first, and opening it resets its y to 0.
        Script<UnderUIManager>().RootPanelCampain.transform.localPosition = new Vector3(0, -400, 0);
        Open("ButtonCampain");
        Assert.NotNull(Find("PanelCampain"));
        Assert.Equal(0, Find("PanelCampain").transform.localPosition.y);

        // The level changes while the game panel is closed. The hero shows type 2 on reopening, so
        // the level is read when the panel opens.
        PlayerPrefs.SetInt(LevelManager.KEY_LEVEL, 2);
        Open("ButtonGame");
        Assert.Contains("[sound] ■㈰通常ゲームBGM", Printed());
        Assert.Equal("hero_type2_0_normal", Sprite("Hero"));
        Assert.False(Enabled("ButtonGame"));
        Assert.True(Enabled("ButtonCampain"));
    }

    [Fact]
    public void TheMenuDoesNothingDuringADragonChallenge()
    {
        CrystalManager.AddCrystalCount(500);
        Open("ButtonGift");
        Click("GiftStart");
        // Spends the 500 crystals added above to start a dragon challenge.
        Click("GiftYes");
        Printed();

        Open("ButtonBring");
        // No music plays and the gift panel stays, so the menu press had no effect.
        Assert.DoesNotContain("[sound]", Printed());
        Assert.NotNull(Find("PanelGift"));
        Assert.True(Enabled("ButtonBring"));
    }

    [Fact]
    public void TheTutorialTurnsItsPagesAndShrinksAwayWhenQuit()
    {
        Click("TutorialQuit");
        Wait(0.5);
        Assert.Null(Find("PanelTutorial"));

        Click("ButtonTutorial");
        Wait(0.5);
        Assert.Equal("tutorial1", Sprite("PanelTutorial"));
        Click("TutorialNext");
        Assert.Equal("tutorial2", Sprite("PanelTutorial"));
        Click("TutorialNext");
        Click("TutorialNext");
        Assert.Equal("tutorial3", Sprite("PanelTutorial"));
        // The next button is removed on the last of the three pages.
        Assert.Null(Find("TutorialNext"));

        Click("TutorialQuit");
        Wait(0.1);
        // The panel is still there 0.1 s after quitting and gone by 0.4 s, while it shrinks away.
        Assert.NotNull(Find("PanelTutorial"));
        Wait(0.3);
        Assert.Null(Find("PanelTutorial"));
    }

    [Fact]
    public void TheTopBarFollowsTheCrystalsAndOpensTheCampaign()
    {
        Click("ButtonMagic");
        Wait(0.7);
        // The top bar label follows the crystal count as it changes.
        Assert.Equal("1", Text("LabelCrystalCount"));

        Open("ButtonOpenCampaign");
        Assert.NotNull(Find("PanelCampain"));
        Assert.False(Enabled("ButtonCampain"));
    }
}
