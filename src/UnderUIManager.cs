/*
 * Switches between four root panels from a menu of four buttons. Each click handler returns at
 * once while the static canSceneMove flag is true. Otherwise it plays a background track, disables
 * the target panel's button, enables the other three, and starts the StartPanelMove coroutine.
 * That coroutine closes the panel recorded in _nowPanelType, restarts the fade tween and waits
 * half its duration. It then opens the target panel, records it, and has _parceManager run Check.
 * Awake matches the button states to whichever panel is active at load.
 */
using UnityEngine;
using System.Collections;

public class UnderUIManager : MonoBehaviour {

	public enum PanelType{
		Game,
		Gift,
		Bring,
		Campain,
	}
	public GameObject SceneMoveAnimation;
	public GameObject RootPanelGame;
	public GameObject RootPanelGift;
	public GameObject RootPanelBring;
	public GameObject RootPanelCampain;
	public static bool canSceneMove=false;
	/// <summary>
	/// Starts as Game, the enum's first value. Only OpenPanel changes it, so it is not set from the
	/// panel that is active at Awake.
	/// </summary>
	private PanelType _nowPanelType;
	public UIButton ButtonGame;
	public UIButton ButtonBring;
	public UIButton ButtonGift;
	public UIButton ButtonCampain;
	public ParceManager _parceManager;
	void Awake()
	{
		// Checks Game, Gift, Bring and Campain in that order and uses the first active one. If
		// none is active, the buttons keep their scene states.
		if (RootPanelGame.activeSelf) {
				ButtonGame.enabled = false;
				ButtonGift.enabled = true;
				ButtonBring.enabled = true;
				ButtonCampain.enabled = true;
		} else if (RootPanelGift.activeSelf) {
				ButtonGame.enabled = true;
				ButtonGift.enabled = false;
				ButtonBring.enabled = true;
				ButtonCampain.enabled = true;
		} else if (RootPanelBring.activeSelf) {
				ButtonGame.enabled = true;
				ButtonGift.enabled = true;
				ButtonBring.enabled = false;
				ButtonCampain.enabled = true;
		} else if (RootPanelCampain.activeSelf) {
				ButtonGame.enabled = true;
				ButtonGift.enabled = true;
				ButtonBring.enabled = true;
				ButtonCampain.enabled = false;
		}
	}

	public void onClickGift()
	{
		if(canSceneMove){return;}
		BgmManager.Instance.Play("■㈫ギフトBGM");
		ButtonGame.enabled = true;
		ButtonGift.enabled = false;
		ButtonBring.enabled = true;
		ButtonCampain.enabled = true;
		// Started by name, passing the panel to open as its single argument.
		StartCoroutine("StartPanelMove",PanelType.Gift);
	}
	public void onClickBring()
	{
		if(canSceneMove){return;}
		BgmManager.Instance.Play("■㈪育成BGM");
		ButtonGame.enabled = true;
		ButtonGift.enabled = true;
		ButtonBring.enabled = false;
		ButtonCampain.enabled = true;
		StartCoroutine("StartPanelMove",PanelType.Bring);
	}
	public void onClickGame()
	{
		if(canSceneMove){return;}
		BgmManager.Instance.Play("■㈰通常ゲームBGM");
		ButtonGame.enabled = false;
		ButtonGift.enabled = true;
		ButtonBring.enabled = true;
		ButtonCampain.enabled = true;
		StartCoroutine("StartPanelMove",PanelType.Game);
		// Also refreshes the hero sprite through a GameManager on the same object.
		GetComponent<GameManager>().UpdateHeroSprite();
	}
	public void onClickCampain()
	{
		if(canSceneMove){return;}
		BgmManager.Instance.Play("■㈪育成BGM");
		ButtonGame.enabled = true;
		ButtonGift.enabled = true;
		ButtonBring.enabled = true;
		ButtonCampain.enabled = false;
		StartCoroutine("StartPanelMove",PanelType.Campain);
	}

	bool CanChangePanel(PanelType open)
	{
		//今開いてるパネルと、次に開くパネルが同じなら開かない。
		return open != _nowPanelType;
	}
	IEnumerator StartPanelMove(PanelType open)
	{
		//今開いているパネルを閉じる
		ClosePanel(_nowPanelType);

		TweenAlpha tween = SceneMoveAnimation.GetComponentInChildren<TweenAlpha>();
		tween.tweenFactor = 0;
		tween.PlayForward();

		//画面が隠れるまで待つ
		yield return new WaitForSeconds(tween.duration/2);

		//次に開くパネルを開く
		OpenPanel(open);
	}
	void ClosePanel(PanelType closePanel)
	{
		switch(closePanel)
		{
		case PanelType.Game:
			RootPanelGame.SetActive(false);
			break;
		case PanelType.Gift:
			RootPanelGift.SetActive(false);
			break;
		case PanelType.Bring:
			RootPanelBring.SetActive(false);
			break;
		case PanelType.Campain:
			RootPanelCampain.SetActive(false);
			break;
		default:
			break;
		}
	}
	void OpenPanel(PanelType openPanel)
	{
		_nowPanelType = openPanel;
		switch(openPanel)
		{
		case PanelType.Game:
			RootPanelGame.SetActive(true);
			break;
		case PanelType.Gift:
			RootPanelGift.SetActive(true);
			break;
		case PanelType.Bring:
			RootPanelBring.SetActive(true);
			break;
		case PanelType.Campain:
			RootPanelCampain.SetActive(true);
			// Scrolls the campaign list back to its start each time that panel opens.
			RootPanelCampain.GetComponent<UIScrollView>().ResetPosition();
			break;
		default:
			break;
		}
		
		// Runs after every panel opens, whichever panel it is.
		_parceManager.Check();
	}

}
