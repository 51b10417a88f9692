/*
 * Shows a paged tutorial the first time the game runs, using a saved PlayerPrefs flag.
 * StartTutorial resets the page index, shows the first sprite and scales the root panel up from
 * zero with the shared TweenScale. The Next button advances pages until the index passes the last
 * sprite, then hides itself. QuitTutorial runs the same tween in reverse and deactivates the panel
 * in its finish callback.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour
{
	public GameObject _tutorialRootPanel;
	public TweenScale _TweenScale;
	public Sprite[] _tutorialSprites;
	public UI2DSprite _tutorialBackgroundSprite;
	public GameObject NextButton;
	int _tutorialCount;

	void Start()
	{
		//一度でもやったかどうかのチェック
		bool isFirst = PlayerPrefs.GetInt ("isFirst", 0) == 0;
		if(isFirst)
		{
			StartTutorial();
			PlayerPrefs.SetInt("isFirst",1);
		}
	}

	public void StartTutorial()
	{
		//はじめたらチュートリアル回数をリセットして、初期の画像をセット。Next button も初期化。
		_tutorialCount = 0;
		SetTutorialBackground (_tutorialCount);
		NextButton.SetActive (true);
		ResetTween ();

		//パネルをひらく
		SetTween(true);
		_tutorialRootPanel.SetActive (true);
		_TweenScale.PlayForward ();
	}

	public void onClickNextButton()
	{
		_tutorialCount++;
		if(checkTutorialEnd())
		{
			NextButton.SetActive(false);
		}else
		{
			SetTutorialBackground(_tutorialCount);
		}
	}

	public void onClickQuitButton()
	{
		QuitTutorial ();
	}

	bool checkTutorialEnd()
	{
		// Becomes true once the index passes the last sprite; with 3 sprites it is true at count
		// 3.
		return _tutorialSprites.Length-1 < _tutorialCount;
	}

	void SetTutorialBackground(int tutorialNumber)
	{
		_tutorialBackgroundSprite.sprite2D = _tutorialSprites [tutorialNumber];
	}

	public void QuitTutorial()
	{
		ResetTween ();

		SetTween (false);
		_TweenScale.SetOnFinished (
			delegate {
				_tutorialRootPanel.SetActive (false);
			}
		);

		_TweenScale.PlayForward ();
	}
	void ResetTween()
	{
		_TweenScale.tweenFactor = 0;
		// Drops the finish callback left by QuitTutorial so that a later opening does not hide the
		// panel when its tween ends.
		_TweenScale.onFinished = null;
	}
	void SetTween(bool isStartTutorial)
	{
		if(isStartTutorial)
		{
			_TweenScale.from = new Vector3(0.0f,0.0f,0.0f);
			_TweenScale.to = new Vector3(0.8f,0.8f,1.0f);
		}else
		{
			_TweenScale.from = new Vector3(0.8f,0.8f,1.0f);
			_TweenScale.to = new Vector3(0.0f,0.0f,0.0f);
		}
	}

}
