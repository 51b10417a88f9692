/*
 * Drives the hero sprite and its attack animations, and sets up ads at start. Awake loads the hero
 * sprites for the current level from Resources. Each attack button starts a coroutine that shows
 * two attack frames, spawns an attack line object, then restores the normal sprite. That line
 * object's AttackEnd calls EnemyManager to resolve the hit. Start also hides the interstitial
 * buttons, loads an interstitial ad, and shows a banner ad and icon ads.
 */
using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour {
	public GameObject PanelGame;

	public UI2DSprite _charactersSprite;
	public GameObject LineSord;
	public GameObject LineMagic;

	public Sprite Normal;
	public Sprite AttackSord1;
	public Sprite AttackSord2;
	public Sprite AttackMagic1;
	public Sprite AttackMagic2;


    public GameObject[] _ImobileInterButtons;

	void Awake()
	{
		UpdateHeroSprite();
	}

	void Start() {
		_charactersSprite.sprite2D = Normal;
        BgmManager.Instance.Play("■㈰通常ゲームBGM");

        // ObjectをActiveOffにしてImobileを表示
        for (int i = 0; i < _ImobileInterButtons.Length; i++)
        {
            _ImobileInterButtons[i].SetActive(false);
        }
        
        NendUnityPlugin.AD.NendAdInterstitial.Instance.Load(AdSetting.Nend_AppKey, AdSetting.Nend_SpotId);
        ShowAdBanner();
		ShowAdIcon();

		Partytrack.start(0, "YOUR_PARTYTRACK_APP_KEY");
	}

	public void UpdateHeroSprite()
	{
		// GetNowLevel caps the level at 5, so sprites exist for levels 1 to 5 at most.
		int level = LevelManager.GetNowLevel();

		SetUpGameHeroSprite(level);

		_charactersSprite.sprite2D = Normal;
	}

	/// <summary>
	/// インタースティシャル広告を表示する
	/// </summary>
	public void ShowAdInter(){
        NendUnityPlugin.AD.NendAdInterstitial.Instance.Show(AdSetting.Nend_SpotId);
	}

	/// <summary>
	/// iMobile APIを使用して、バナーを表示する
	/// </summary>
	public void ShowAdBanner()
	{
		IMobileSdkAdsUnityPlugin.registerInline(AdSetting.Imobile_Pub, AdSetting.Imobile_Media_Android, AdSetting.Imobile_Spot_Banner_Android);
		IMobileSdkAdsUnityPlugin.start(AdSetting.Imobile_Spot_Banner_Android);
		IMobileSdkAdsUnityPlugin.show(AdSetting.Imobile_Spot_Banner_Android, IMobileSdkAdsUnityPlugin.AdType.NORMAL_BANNER, IMobileSdkAdsUnityPlugin.AdAlignPosition.MIDDLE, IMobileSdkAdsUnityPlugin.AdValignPosition.TOP);
	}

	/// <summary>
	/// iMobile APIを使用して、アイコン広告を表示する
	/// </summary>
	void ShowAdIcon()
	{
		IMobileSdkAdsUnityPlugin.registerInline(AdSetting.Imobile_Pub, AdSetting.Imobile_Media_Android, AdSetting.Imobile_Spot_Icon_Android);
		IMobileSdkAdsUnityPlugin.start(AdSetting.Imobile_Spot_Icon_Android);
		
		IMobileIconParams iconParams = new IMobileIconParams();
		iconParams.iconNumber = 1;
		
		// Two icon ads with one icon each, one at the lower left and one at the lower right.
		IMobileSdkAdsUnityPlugin.show(AdSetting.Imobile_Spot_Icon_Android, IMobileSdkAdsUnityPlugin.AdType.ICON, IMobileSdkAdsUnityPlugin.AdAlignPosition.LEFT, IMobileSdkAdsUnityPlugin.AdValignPosition.LOWER, iconParams);
		IMobileSdkAdsUnityPlugin.show(AdSetting.Imobile_Spot_Icon_Android, IMobileSdkAdsUnityPlugin.AdType.ICON, IMobileSdkAdsUnityPlugin.AdAlignPosition.RIGHT, IMobileSdkAdsUnityPlugin.AdValignPosition.LOWER, iconParams);
	}

	#region i-mobileAPI

	/// <summary>
	/// 読みこみ
	/// </summary>
	void ReadAdInter()
	{
		IMobileSdkAdsUnityPlugin.registerFullScreen(AdSetting.Imobile_Pub, AdSetting.Imobile_Media, AdSetting.Imobile_Spot_Inter);
		IMobileSdkAdsUnityPlugin.start(AdSetting.Imobile_Spot_Inter);
	}


#endregion


	/// <summary>
	/// ヒーローのレベルにあった画像をセットする
	/// </summary>
	private void SetUpGameHeroSprite(int level)
	{
		// Paths are built from the level. Level 3 loads "Hero/hero_type3_0_normal", and
		// Resources.Load returns null if no asset matches.
		Normal = Resources.Load<Sprite>("Hero/hero_type" + level + "_0_normal");
		AttackSord1 = Resources.Load<Sprite>("Hero/hero_type" + level + "_1_sword1");
		AttackSord2 = Resources.Load<Sprite>("Hero/hero_type" + level + "_1_sword2");
		AttackMagic1 = Resources.Load<Sprite>("Hero/hero_type" + level + "_2_magic1");
		AttackMagic2 = Resources.Load<Sprite>("Hero/hero_type" + level + "_2_magic2");
	}

	public void onClickMagicButton()
	{
		// The coroutine is started by its string name, and each click starts a fresh run.
		StartCoroutine ("AttackMagic");
	}

	public void onClickSordButton()
	{
		StartCoroutine ("AttackSord");
	}

	IEnumerator AttackSord()
	{
		_charactersSprite.sprite2D = AttackSord1;
		yield return new WaitForSeconds (0.1f);
		_charactersSprite.sprite2D = AttackSord2;

		// The spawned line's Start aims it at the enemy, and its AttackEnd applies the damage. The
		// hero returns to Normal 0.4 seconds after the click.
		NGUITools.AddChild(PanelGame, LineSord);
		yield return new WaitForSeconds (0.3f);
		_charactersSprite.sprite2D = Normal;
	}

	IEnumerator  AttackMagic()
	{
		_charactersSprite.sprite2D = AttackMagic1;
		yield return new WaitForSeconds (0.1f);
		_charactersSprite.sprite2D = AttackMagic2;

		NGUITools.AddChild(PanelGame, LineMagic);
		yield return new WaitForSeconds (0.3f);
		_charactersSprite.sprite2D = Normal;
	}
}
