/*
 * Runs a chance game: after the player pays 500 crystals, a screen transition reveals a boss, an
 * attack animation plays, a treasure opens and a 1-in-100000 roll decides hit or miss. A hit opens
 * a prefilled mail; a miss shows an ad icon, and its back button transitions back and restores the
 * boss, treasure and panels to their starting state. Awake loads the attack sprites for the
 * current level, and UnderUIManager.canSceneMove is true from the start of a challenge until the
 * hit submit or miss back button. Steps are chained by fixed WaitForSeconds delays, which set all
 * the timing.
 */
using UnityEngine;
using System;
using System.Collections;

public class GiftManager : MonoBehaviour
{

    public GameObject SceneMoveAnimation;

    public BoxCollider _ButtonAttackStart;
    public GameObject _DialogCharengeGift;

    public GameObject _GiftCharengeNonStart;
    public GameObject _GiftCharengeStart;

    public UI2DSprite _charaSprite;
    public Sprite[] _CharaAttackSprites;

    public GameObject _CharaGiftAttackEnergy;
    public GameObject _CharaGiftAttackMagicCircle;

    public GameObject _BossMonster;

    public GameObject _TresureParent;
    public UI2DSprite _Tresure;
    public Sprite _TresureCloseSprite;
    public Sprite _TresureOpenSprite;
    public GameObject _Shine;

    public GameObject _PanelResultDialog;
    public GameObject _HitDialog;
    public GameObject _MissDialog;

    public AudioClip[] _GiftClips;

    public TopUIManager _TopUIManager;

    private int resultIconId;

    void Awake()
    {
        int level = LevelManager.GetNowLevel();
        SetUpCharaSprite(level);
    }
    // Use this for initialization
    void Start()
    {
        // Index 2 is the normal pose loaded in SetUpCharaSprite.
        _charaSprite.sprite2D = _CharaAttackSprites[2];
        
    }

    private void SetUpCharaSprite(int level)
    {
        //Attack Animation
        _CharaAttackSprites[0] = Resources.Load<Sprite>("Hero/hero_type" + level + "_3_kyouryoku1");
        // The level is part of the path, e.g. level 2 loads "Hero/hero_type2_3_kyouryoku2"; the
        // array needs three slots.
        _CharaAttackSprites[1] = Resources.Load<Sprite>("Hero/hero_type" + level + "_3_kyouryoku2");
        _CharaAttackSprites[2] = Resources.Load<Sprite>("Hero/hero_type" + level + "_0_normal");
    }

    //隕石チャレンジ押下して、チャレンジするか確認
    public void OnClickGiftStartButton()
    {
        ShowDialogCharengeGift();
    }

    //隕石チャレンジするか確認「HIT!!」押下
    public void OnClickDialogCharengeGiftButtonYes()
    {
        // The confirmation closes first, whether or not the player can pay.
        HideDialogCharengeGift();

        // Exactly 500 is enough; the crystals are consumed and the top count refreshed before the
        // challenge begins.
        if (500 <= CrystalManager.GetHaveCrystalCount())
        {
            CrystalManager.ConsumeCrystal(500);
            _TopUIManager.UpdateCrystalCount();

            StartCharengeGift();
        }
        else
        {
            CannotGiftCharenge();
        }
        
    }

    private void CannotGiftCharenge()
    {
        DialogManager.Instance.ShowSubmitDialog("クリスタルが不足しています", (result) =>
        {
        });
    }

    //隕石チャレンジするか確認「まだまだ育てる…」押下
    public void OnClickDialogCharengeGiftButtonNo()
    {
        HideDialogCharengeGift();
    }

    //隕石チャレンジするか確認を非アクティブ
    private void HideDialogCharengeGift()
    {
        _DialogCharengeGift.SetActive(false);
    }

    //隕石チャレンジするか確認をアクティブ
    private void ShowDialogCharengeGift()
    {
        _DialogCharengeGift.SetActive(true);
    }

    //隕石チャレンジ開始処理
    void StartCharengeGift()
    {
        // Stays true for the whole challenge; cleared in OnClickHitSubmitBUtton or
        // OnClickMissBackBUtton.
        UnderUIManager.canSceneMove = true;
        StartCoroutine(StartShowBossMonster(() =>
        {
            ShowBossMonster();
        }));
    }

    //シーン遷移を行い、遷移が半分行ったら、action実行
    private IEnumerator StartShowBossMonster(Action action)
    {
        var tween = SceneMoveAnimation.GetComponentInChildren<TweenAlpha>();
        // Rewinds the fade so it plays from the start every time.
        tween.tweenFactor = 0.0f;
        tween.PlayForward();

        // The action runs halfway through the fade, so the objects swap mid-transition.
        yield return new WaitForSeconds(tween.duration / 2);
        action();
    }

    //ボスモンスターを表示
    private void ShowBossMonster()
    {
        _GiftCharengeNonStart.SetActive(false);
        _GiftCharengeStart.SetActive(true);
    }

    //ボスモンスターを攻撃する「勇者＆魔法使いアタック」押下
    public void OnClickBossAttackButton()
    {
        // Disabling the collider stops a second tap from starting another attack;
        // ResetAllGiftGameObjects re-enables it.
        _ButtonAttackStart.enabled = false;
        StartCoroutine("StartGiftCharenge");
    }

    //隕石チャレンジ開始処理
    IEnumerator StartGiftCharenge()
    {
        // CharaAttack runs alongside; counted from the tap, the treasure appears at 1.8 s, sounds
        // at 2.3 s, opens at 3.8 s and the result shows at 4.8 s.
        StartCoroutine("CharaAttack");

        yield return new WaitForSeconds(1.8f);
        _TresureParent.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        _Tresure.GetComponent<AudioSource>().Play();

        yield return new WaitForSeconds(1.5f);
        _Tresure.sprite2D = _TresureOpenSprite;
        _Shine.SetActive(true);

        yield return new WaitForSeconds(1.0f);

        // Integer Random.Range excludes its maximum, giving 0 to 99999, and only 0 hits: a 1 in
        // 100000 chance.
        var isHit = UnityEngine.Random.Range(0, 100000) < 1;
        ShowResultDialog(isHit);
    }



    IEnumerator CharaAttack()
    {
        _charaSprite.sprite2D = _CharaAttackSprites[0];
        yield return new WaitForSeconds(0.1f);
        _charaSprite.sprite2D = _CharaAttackSprites[1];
        yield return new WaitForSeconds(0.1f);
        // The energy object is added at 0.2 s and destroyed at 0.45 s.
        GameObject energy = NGUITools.AddChild(_GiftCharengeStart, _CharaGiftAttackEnergy);

        yield return new WaitForSeconds(0.1f);
        _charaSprite.sprite2D = _CharaAttackSprites[2];
        yield return new WaitForSeconds(0.15f);

        Destroy(energy);

        _BossMonster.GetComponent<AudioSource>().PlayOneShot( _GiftClips[0]);
        GameObject circle =  NGUITools.AddChild(_GiftCharengeStart, _CharaGiftAttackMagicCircle);
        // y 285 matches the boss position restored in ResetBossMonster.
        circle.transform.localPosition = new Vector3(0, 285, 0);

        DamageBossMonster();

        yield return new WaitForSeconds(2f);
        Destroy(circle);
    }

    private void DamageBossMonster()
    {
        var tweenRotation = _BossMonster.GetComponent<TweenRotation>();
        // Each tween is rewound to factor 0 before Play so the hit reaction replays from the start
        // in every challenge.
        tweenRotation.tweenFactor = 0.0f;
        tweenRotation.Play();
        var tweenScale = _BossMonster.GetComponent<TweenScale>();
        tweenScale.tweenFactor = 0.0f;
        tweenScale.Play();
        var tweenPosition = _BossMonster.GetComponent<TweenPosition>();
        tweenPosition.tweenFactor = 0.0f;
        tweenPosition.Play();

        _BossMonster.GetComponent<AudioSource>().PlayOneShot(_GiftClips[1]);

    }

    private void ShowResultDialog(bool isGiftHit)
    {
        _PanelResultDialog.SetActive(true);
        if (isGiftHit)
        {
            _HitDialog.SetActive(true);
        }
        else
        {
            _MissDialog.SetActive(true);

            // Miss only: the ad plugin shows an icon and its id is kept in resultIconId so
            // OnClickMissBackBUtton can hide it.
            IMobileIconParams iMobileIconParam = new IMobileIconParams();
            iMobileIconParam.iconNumber = 2; // iconNumberで"2"を選択
            resultIconId = IMobileSdkAdsUnityPlugin.show(AdSetting.Imobile_Spot_Icon_Android,
                IMobileSdkAdsUnityPlugin.AdType.ICON,
                IMobileSdkAdsUnityPlugin.AdAlignPosition.MIDDLE,
                IMobileSdkAdsUnityPlugin.AdValignPosition.MIDDLE,
                iMobileIconParam);
        }
    }

    private void HideResultDialog()
    {
        _PanelResultDialog.SetActive(false);
        _HitDialog.SetActive(false);
        _MissDialog.SetActive(false);
    }

    public void OnClickHitSubmitBUtton()
    {
        sendMail();

        UnderUIManager.canSceneMove = false;
    }

    public static void sendMail()
    {
        //宛先
        string address = "gift@mail.example";

        //件名
        string mailTitle = "『勇者＆ドラゴン』当選メール";

        //本文
        string mailBody = "勇者と魔法使いを育てて強くしろ！" + "\r\n" + "そして…ドラゴンを倒してギフトをGET!" + "\r\n" + "\r\n" + "新登場『勇者＆ドラゴン』！！！";

        //URLエンコード
        mailBody = Uri.EscapeDataString(mailBody);
        // EscapeDataString percent-encodes the Japanese text and the CR/LF pairs so they survive
        // inside the mailto query.
        mailTitle = Uri.EscapeDataString(mailTitle);

        Application.OpenURL("mailto:" + address + "?subject=" + mailTitle + "&body=" + mailBody);
    }

    public void OnClickMissBackBUtton()
    {
        UnderUIManager.canSceneMove = false;
        // Reuses the fade: the objects are reset halfway through it.
        StartCoroutine(StartShowBossMonster(() =>
        {
            ResetAllGiftGameObjects();
        }));

        IMobileSdkAdsUnityPlugin.setVisibility(resultIconId, false);
    }

    private void ResetTresure()
    {
        _Shine.SetActive(false);
        _TresureParent.SetActive(false);
        // Moves the treasure back to y 888 and shows the closed sprite again.
        _Tresure.transform.localPosition = new Vector3(0, 888, 0);
        _Tresure.sprite2D = _TresureCloseSprite;
    }

    private void ResetAllGiftGameObjects()
    {
        HideResultDialog();
        _GiftCharengeStart.SetActive(false);
        _GiftCharengeNonStart.SetActive(true);
        _ButtonAttackStart.enabled = true;
        ResetTresure();
        ResetBossMonster();
    }

    private void ResetBossMonster()
    {
        var tween = _BossMonster.GetComponent<TweenRotation>();
        // Only the rotation tween is disabled; scale, rotation and position are written back
        // directly.
        tween.enabled = false;
        _BossMonster.transform.localScale = new Vector3(1, 1, 1);
        _BossMonster.transform.rotation = Quaternion.identity;
        _BossMonster.transform.localPosition = new Vector3(0, 285, 0);
    }

}       
