using UnityEngine;

/// <summary>
/// Button that can enable or disable the specified target object when pressed.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	void OnClick ()
	{
		// true shows the target and false hides it. A null target is ignored.
		if (target != null) NGUITools.SetActive(target, state);
	}
}
