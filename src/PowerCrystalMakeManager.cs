/*
 * Spawns crystal objects under a parent at random positions with the current level's sprite.
 * MakeStart must run first to store the parent and prefab; it recreates the count saved at quit
 * and then schedules MakePowerCrystal, which adds one crystal every 30 seconds while fewer than 30
 * exist and reschedules itself with Invoke. BringManager also calls getCrystalSprite to reskin
 * crystals after a level-up.
 */
using UnityEngine;

public class PowerCrystalMakeManager : SingletonMonoBehaviour<PowerCrystalMakeManager>
{

    public Sprite[] _CrystalSprites;

    private GameObject _PowerCrystalParent;
    private GameObject _PowerCrystalPrefab;

    public float _interbalMakePowerCrystal = 30f;

    public int _maxPowerCrystalCount = 30;

    public void MakeStart(GameObject powerCrystalParent, GameObject powerCrystalPrefab)
    {
        _PowerCrystalParent = powerCrystalParent;
        _PowerCrystalPrefab = powerCrystalPrefab;

        SetUpSavedCrystals();

        Invoke("MakePowerCrystal", _interbalMakePowerCrystal);
    }

    private void SetUpSavedCrystals()
    {
        int count = PlayerPrefs.GetInt("saveCrystalCount", 0);
        for (int i = 0; i < count; i++)
        {
            AddCrystal();
        }

        // Cleared after restoring so the same crystals are not recreated again unless a new quit
        // writes the count.
        PlayerPrefs.SetInt("saveCrystalCount", 0);
    }

    private void MakePowerCrystal()
    {
        // The cap applies only to timed spawns; crystals restored in SetUpSavedCrystals are not
        // limited.
        if (_PowerCrystalParent.transform.childCount < _maxPowerCrystalCount)
        {
            AddCrystal();
        }

        // Rescheduled even at the cap, so spawning resumes once crystals are collected.
        Invoke("MakePowerCrystal", _interbalMakePowerCrystal);
    }

    private void AddCrystal()
    {
        GameObject crystalObject = NGUITools.AddChild(_PowerCrystalParent, _PowerCrystalPrefab);
        var crystal = crystalObject.transform;
        SetCrystalSprite(LevelManager.GetNowLevel(), crystal);

        // Integer Random.Range excludes its maximum, so x runs from -235 to 234.
        var randomX = Random.Range(-235, 235);
        var randomY = Random.Range(0, -265);
        crystal.localPosition = new Vector3(randomX, randomY, 0);
    }

    private void SetCrystalSprite(int level, Transform crystal)
    {
        UI2DSprite sprite = crystal.GetComponent<UI2DSprite>();
        sprite.sprite2D = getCrystalSprite(level);
    }

    public Sprite getCrystalSprite(int level)
    {
        Sprite crystalSprite;
        // Levels 1 and 2 share sprite 0, and 5 or any other value uses sprite 3, so the array
        // needs four entries.
        switch (level)
        {
            case 1:
                crystalSprite = _CrystalSprites[0];
                break;
            case 2:
                crystalSprite = _CrystalSprites[0];
                break;
            case 3:
                crystalSprite = _CrystalSprites[1];
                break;
            case 4:
                crystalSprite = _CrystalSprites[2];
                break;
            case 5:
                crystalSprite = _CrystalSprites[3];
                break;
            default:
                crystalSprite = _CrystalSprites[3];
                break;
        }
        return crystalSprite;
    }

}
