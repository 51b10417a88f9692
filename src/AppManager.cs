/*
 * Caps the frame rate at 60 and sets the three button labels of the shared DialogManager as soon
 * as this object wakes.
 */
using UnityEngine;

public class AppManager : MonoBehaviour {

    void Awake()
    {
        Application.targetFrameRate = 60;

        DialogManager.Instance.SetLabel("はい", "いいえ", "閉じる");
    }
}
