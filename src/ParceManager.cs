/*
 * Queries a Parse "Review" object by a fixed id. If that object's isReview field is false, it sets
 * a PlayerPrefs flag and shows the campaign object. Check and GetIsReview both start the same
 * coroutine.
 */
using UnityEngine;
using System.Collections;
using Parse;
using System.Collections.Generic;

public class ParceManager : MonoBehaviour {
	public static string KEY_REVIEW = "isReview";

	public GameObject _Camp;

	void Start()
	{
		_Camp.SetActive(true);
    }

    public void Check() {
		GetIsReview();
	}

	public void GetIsReview()
	{
		StartCoroutine(ReviewOn());
	}

	private IEnumerator ReviewOn() {
		var query = ParseObject.GetQuery("Review")
			.WhereEqualTo("objectId", "kGFoUcdB4g");

		var queryTask = query.FindAsync();
		// Polls the async task once per frame, so the query does not block the main thread.
		while(!queryTask.IsCompleted)
		{
			yield return null;
		}
		
		// A failed, canceled or empty result ends the coroutine and leaves the flag and _Camp
		// untouched.
		if (queryTask.IsFaulted || queryTask.IsCanceled)
		{
			yield break;
		}
		IEnumerable<ParseObject> result = queryTask.Result;

		IEnumerator<ParseObject> enumerator = result.GetEnumerator();
		if (!enumerator.MoveNext())
		{
			yield break;
		}

		ParseObject obj = enumerator.Current;

		bool isReview = obj.Get<bool>("isReview");

		Debug.Log ("isReview:" + isReview);

		if (!isReview) {
			PlayerPrefs.SetInt(KEY_REVIEW, 1);
			_Camp.SetActive(true);
		}

		yield break;
	}
}
