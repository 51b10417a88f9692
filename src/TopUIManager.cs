/*
 * Shows the stored crystal count in a label. The label refreshes on Start and whenever
 * EnemyManager calls UpdateCrystalCount after a hit. The tutorial and campaign buttons are
 * forwarded to components on the same GameObject.
 */
using UnityEngine;

public class TopUIManager : MonoBehaviour {
	public UILabel LabelCrystalCount;

	void Start()
	{
		UpdateCrystalCount();
	}

	private int getCrystalCount()
	{
        return CrystalManager.GetHaveCrystalCount();
    }

	/// <summary>
	/// 所持クリスタルを表示する
	/// </summary>
	public void UpdateCrystalCount()
	{
		// Reads PlayerPrefs through CrystalManager each time, so the label matches the stored
		// value.
		LabelCrystalCount.text = getCrystalCount().ToString();
    }

	/// <summary>
	/// チュートリアルを再生する
	/// </summary>
	public void onClickOpenTutorial()
	{
		GetComponent<TutorialManager> ().StartTutorial();
	}

	/// <summary>
	/// キャンペーンページを開く
	/// </summary>
	public void onClickOpenCampaign()
	{
		GetComponent<UnderUIManager>().onClickCampain();	
	}
}
