using UnityEngine;

/// <summary>
/// Script used on the Language Selection to be able to change from one language to another.
/// </summary>

[RequireComponent(typeof(UIPopupList))]
[AddComponentMenu("NGUI/Interaction/Language Selection")]
public class LanguageSelection : MonoBehaviour
{
	UIPopupList mList;
	private static EventDelegate.Callback bk;

	void Awake() 
	{
		mList = GetComponent<UIPopupList>();
		// Filled in Awake, before Start adds the handler, so setting value here does not write
		// Localization.language back.
		Refresh();
	}

	void Start()
	{
		EventDelegate.Add(mList.onChange, delegate() {
			Localization.language = UIPopupList.current.value;
		});
	}

	/// <summary>
	/// Automatically add all known languages to the language selection list.
	/// </summary>

	public void Refresh ()
	{
		// If no languages are known, the list keeps its current items and value.
		if (mList != null && Localization.knownLanguages != null)
		{
			mList.items.Clear();

			for (int i = 0, imax = Localization.knownLanguages.Length; i < imax; ++i)
			{
				mList.items.Add(Localization.knownLanguages[i]);
			}
			mList.value = Localization.language;
		}
	}
}
