/*
 * Forwards a press-down on this crystal to the BringManager on the object tagged "Script".
 */
using UnityEngine;

public class PowerCrystalManager : MonoBehaviour {

    public static readonly int ValueOfExp = 100;

    void OnPress(bool isDown)
    {
        if (isDown)
        {
            GameObject.FindWithTag("Script").GetComponent<BringManager>().ClickPowerCrystal(this.gameObject);
        }
    }
}
