/*
 * Grants 500-crystal rewards for a review, tweets, LINE posts and two one-time promotions, and
 * counts these rewards down toward unlocking a campaign entry button. One-time rewards are
 * remembered by fixed PlayerPrefs flags, while tweets and LINE posts use a key built from the
 * local date and a type, allowing one of each per calendar day. Each reward runs ObtainCrystal,
 * which after 5 seconds adds crystals, refreshes the TopUIManager on the same GameObject and
 * lowers the KEY_Campaign counter from its default of 3. The submit button is enabled only when
 * that counter is 0, and Submit opens a mail once.
 */
using UnityEngine;
using System.Collections;

public class CampaignManager : MonoBehaviour {

    public Sprite[] _CampaignExplainSprites;
    public UI2DSprite _CampaignExplain;
    public UIButton _CampaignSubmitButton;

    private string APP_ID = "YOUR_APP_ID";
    private string APP_PAZU_ID = "YOUR_PUZZLE_APP_ID";
    private string KEY_Campaign = "KEY_Campaign";

    public void onClickReview()
    {
        // The "review" flag is set to 1 only after the user confirms, so declining leaves the
        // offer open.
        if (PlayerPrefs.GetInt("review", 0) == 0)
        {

            DialogManager.Instance.ShowSelectDialog("レビューを投稿しますか？", (result) =>
            {
                if (result)
                {
                    Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.heroapp");
                    StartCoroutine("ObtainCrystal");
                    PlayerPrefs.SetInt("review", 1);
                }
            });
        }
        else
        {
            DialogManager.Instance.ShowSubmitDialog("すでにレビューにしています", (result) =>
            {
            });
        }
    }

    private bool canSNS(string type)
    {
        // The key is the local date as yyyyMMdd followed by the type, so "Tweet" gets a fresh key
        // each calendar day and the limit resets at local midnight.
        string key = getDay() + type;
        return PlayerPrefs.GetInt(key, 0) == 0;
    }


    private void useSNS(string type)
    {
        string key = getDay() + type;
        PlayerPrefs.SetInt(key, 1);
    }

    private string getDay()
    {
        System.DateTime dt = System.DateTime.Now;
        return dt.ToString("yyyyMMdd");
    }

    void Start()
    {
        // Clamped because it indexes _CampaignExplainSprites; with the default 3 the index runs 3,
        // 2, 1, 0, so that array needs four entries.
        int left = PlayerPrefs.GetInt(KEY_Campaign, 3);
        if (left < 0)
        {
            left = 0;
        }

        if (left == 0)
        {
            _CampaignSubmitButton.isEnabled = true;
        }
        else
        {
            _CampaignSubmitButton.isEnabled = false;
        }

        _CampaignExplain.sprite2D = _CampaignExplainSprites[left];
    }

    public void Submit()
    {
        if (PlayerPrefs.GetInt("Campaign", 0) != 0)
        {
            DialogManager.Instance.ShowSubmitDialog("すでにキャンペーンに応募しています", (result) =>
            {
            });
            return;
        }
        PlayerPrefs.SetInt("Campaign", 1);
        GiftManager.sendMail();
    }

    public void DegreeCampaign()
    {
        int left = PlayerPrefs.GetInt(KEY_Campaign, 3);
        // Three rewards take 3 to 0; further rewards stay at 0 through the clamp.
        left--;
        if (left < 0)
        {
            left = 0;
        }

        // This only disables; enabling at 0 is done by Start and ObtainCrystal.
        if (left != 0)
        {
            _CampaignSubmitButton.isEnabled = false;
        }
        PlayerPrefs.SetInt(KEY_Campaign, left);
        _CampaignExplain.sprite2D = _CampaignExplainSprites[left];
    }

    public void onClickTwitter()
    {
        string key = "Tweet";
        if (!canSNS(key))
        {
            DialogManager.Instance.ShowSubmitDialog("ツイートは1日1回のみできます", (result) =>
            {
            });
            return;
        }

        DialogManager.Instance.ShowSelectDialog("ツイートしますか？", (result) =>
        {
            if (result)
            {
                // The daily key is marked only after the user confirms.
                useSNS(key);
                ShareManager.ShareTweet();
                StartCoroutine("ObtainCrystal");
            }
        });
    }

    public void onClickRecommend()
    {
        // Grants crystals once, as the puzzle app promotion does.
        if (PlayerPrefs.GetInt("Recommend", 0) != 0)
        {
            return;
        }
        // The flag is set before the delayed reward starts, so repeated taps during the 5 s wait
        // grant nothing more.
        PlayerPrefs.SetInt("Recommend", 1);
        StartCoroutine("ObtainCrystal");
    }

    public void onClickLine()
    {
        string key = "Line";
        if (!canSNS(key))
        {
            DialogManager.Instance.ShowSubmitDialog("LINEへの投稿は1日1回のみできます", (result) =>
            {
            });
            return;
        }

        DialogManager.Instance.ShowSelectDialog("LINEに投稿しますか？", (result) =>
        {
            if (result)
            {
                useSNS(key);
                ShareManager.ShareLine();
                StartCoroutine("ObtainCrystal");
            }
        });
    }

    public void onClickPazz()
    {
        if (PlayerPrefs.GetInt("Pazz", 0) != 0)
        {
            return;
        }
        // Same once-only rule as "Recommend": flag first, then the store page and the delayed
        // reward.
        PlayerPrefs.SetInt("Pazz", 1);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.puzzleapp");
        StartCoroutine("ObtainCrystal");
    }

    private IEnumerator ObtainCrystal()
    {
        yield return new WaitForSeconds(5);

        CrystalManager.AddCrystalCount(500);
        GetComponent<TopUIManager>().UpdateCrystalCount();
        DegreeCampaign();

        // Re-reads the counter DegreeCampaign just stored so the button becomes enabled once it
        // reaches 0.
        int left = PlayerPrefs.GetInt(KEY_Campaign, 3);
        if (left < 0)
        {
            left = 0;
        }
        if (left == 0)
        {
            _CampaignSubmitButton.isEnabled = true;
        }
        else
        {
            _CampaignSubmitButton.isEnabled = false;
        }
    }
}
