/*
 * Keeps a queue of three enemies stacked in depth and resolves each sword or magic hit against the
 * front one. A hit succeeds during fever, or when the attack type differs from the front enemy's
 * isSordsman flag. Success spawns a damage effect, advances the combo, knocks the enemy away and
 * awards crystals. Failure resets the combo and plays the bad-king effect. In both cases the
 * spawned effect's action callback later calls MoveEnemy, which destroys the front enemy, shifts
 * the other two forward and spawns a random new one at the back.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EnemyManager : MonoBehaviour {
	public List<GameObject> _enemys;

	public GameObject _enemyParent;
	public GameObject[] _enemyPrefab;

	public GameObject _panelGameRoot;
	public GameObject _DamageEffectMagic;
	public GameObject _DamageEffectSord;
	public GameObject _FailAttackEffect;


	/// <summary>
	/// Local Y at which each success damage effect is placed under _panelGameRoot.
	/// </summary>
	public float damageEffectPositionY = 252f;

    public BadKingEffectManager _badKingEffectManager;
    public ComboManager _comboManager;

    public TopUIManager _topUIManager;
    public GameObject _CrystalFerver;
    public Sprite[] _FerverSprites;

	void Awake()
	{
	}

	public Vector3 GetEnemyPosition()
	{
		return _enemyParent.transform.position;
	}


	public void SordDamage()
	{
		// During fever the type check is skipped, so every press counts as a hit.
		if (FeverManager.isFerver || checkAttackSuccess(isAttackTypeSord: true))
		{
		    SuccessAttack(true);
		}
		else
		{
			FailAttackEffect();
		}

		Debug.Log("sordDamaged");
	}

	public void MagicDamage()
	{
        if (FeverManager.isFerver || checkAttackSuccess(isAttackTypeSord: false))
		{
            SuccessAttack(false);
		}
		else
		{
			FailAttackEffect();
		}

        Debug.Log("magicDamaged");
    }

    void UpdateCombo()
    {
        _comboManager.UpdateCombo();
    }

    void SuccessAttack(bool isAttackTypeSord)
    {
        // create attack damage effect
        Transform damageEffectObject;
        if (isAttackTypeSord)
        {
            damageEffectObject = NGUITools.AddChild(_panelGameRoot, _DamageEffectSord).transform;
        }
        else
        {
            damageEffectObject = NGUITools.AddChild(_panelGameRoot, _DamageEffectMagic).transform;
        }
        damageEffectObject.localPosition = new Vector2(0, damageEffectPositionY);
        // The queue advances only when the effect invokes this callback, not at the moment of the
        // hit.
        damageEffectObject.GetComponent<AttackEffectManager>().action = () =>
        {
            MoveEnemy();
        };

        UpdateCombo();
        // Magic hits push the enemy up and right. Sword hits push it up and left, with its
        // rotation tween set to a full 360 turn.
        KnockedEnemy(_enemys[0], !isAttackTypeSord);

        // update clytal
        if (FeverManager.isFerver)
        {
            // Per-hit award: 50 in super fever, 10 in normal fever, 1 outside fever.
            CrystalManager.AddCrystalCount(FeverManager._CountOfGetCrystal);
        }
        else
        {
            CrystalManager.AddCrystalCount(1);
        }
        
        _topUIManager.UpdateCrystalCount();
    }

	void FailAttackEffect()
	{        
        _comboManager.ResetCombo();
        
        GameObject obj = NGUITools.AddChild(_panelGameRoot, _FailAttackEffect);
        obj.GetComponent<AttackEffectManager>().action = () =>
        {
            MoveEnemy();
        };

        _badKingEffectManager.StartBadKingEffect();
    }


	/// <summary>
	/// The attack succeeds when its type differs from the enemy's. A sword on a swordsman fails;
	/// magic on a swordsman succeeds.
	/// </summary>
	bool checkAttackSuccess(bool isAttackTypeSord)
	{		
		bool isAttackSuccess = true;

		if (_enemys[0].GetComponent<Enemy>().isSordsman == isAttackTypeSord)
		{
			isAttackSuccess = false;
		}

		return isAttackSuccess;
	}

	/// <summary>
	/// Needs at least three enemies in _enemys on entry: index 0 is removed, then the new indexes 0
	/// and 1 are moved. Adding the new enemy restores the original count, so with three it lands at
	/// index 2.
	/// </summary>
	public void MoveEnemy()
	{
		Destroy(_enemys[0]);
		// Removing the entry right away keeps index 0 pointing at the next enemy, even though
		// Unity finishes the Destroy later in the frame.
		_enemys.RemoveAt(0);

        MoveTo0(_enemys [0].transform);
        MoveTo1(_enemys [1].transform);

        int rand = UnityEngine.Random.Range(0, _enemyPrefab.Length);
        GameObject enemy = NGUITools.AddChild(_enemyParent, _enemyPrefab[rand]);
        _enemys.Add(enemy);

        MoveTo2(_enemys[2].transform);
    }

    void KnockedEnemy(GameObject enemy, bool isRight)
    {
        enemy.GetComponent<UI2DSprite>().pivot = UIWidget.Pivot.Center;
        TweenRotation tween = enemy.GetComponent<TweenRotation>();

        // destroy effect child object
        if (enemy.transform.childCount != 0)
        {
            Destroy(enemy.transform.GetChild(0).gameObject);
        }

        if (isRight)
        {
            enemy.rigidbody2D.AddForce(new Vector2(1, 1) * 150);
        }
        else
        {
            tween.to = new Vector3(0, 0, 360);
            enemy.rigidbody2D.AddForce(new Vector2(-1, 1) * 150);
        }

        tween.Play();
    }

	/// <summary>
	/// The three slots are front (y 70 to 0, alpha 0.85 to 1, depth 2), middle (140 to 70, 0.7 to
	/// 0.85, depth 1) and back (210 to 140, 0.5 to 0.7, depth 0). Each move rewinds to factor 0
	/// with explicit from and to values, so it replays the same step.
	/// </summary>
	void MoveTo0(Transform enemy)
	{
        enemy.GetComponent<UI2DSprite>().depth = 2;

        TweenPosition tween = enemy.GetComponent<TweenPosition>();
		tween.tweenFactor = 0f;
		tween.from = new Vector3 (0, 70, 0);
		tween.to = new Vector3 (0, 0, 0);

		tween.PlayForward ();

		TweenAlpha tweenAlpha = enemy.GetComponent<TweenAlpha> ();
		tweenAlpha.tweenFactor = 0f;		
		tweenAlpha.from = 0.85f;
		tweenAlpha.to = 1f;
		tweenAlpha.PlayForward ();

		// The combo is updated at hit time but MoveEnemy runs later, so a count of 14 means the
		// enemy arriving at the front is the target of hit 15. It gets a marker showing the fever
		// type, and GetNextFerverType rolls that type here.
		if (!FeverManager.isFerver && _comboManager.getCoumboCount() == 14)
        {
            GameObject obj = NGUITools.AddChild(enemy.gameObject, _CrystalFerver);
            int rand = _comboManager.GetNextFerverType() ? 1 : 0;
            obj.GetComponent<UI2DSprite>().sprite2D = _FerverSprites[rand];
            Vector3 pos = obj.transform.localPosition;
            // Places the marker 20 units above the enemy sprite's height.
            pos.y = enemy.GetComponent<UI2DSprite>().height + 20;
            obj.transform.localPosition = pos;
        }

    }
    void MoveTo1(Transform enemy)
    {
        enemy.GetComponent<UI2DSprite>().depth = 1;

        TweenPosition tween = enemy.GetComponent<TweenPosition>();
        tween.tweenFactor = 0f;
        tween.from = new Vector3(0, 140, 0);
        tween.to = new Vector3(0, 70, 0);

        tween.PlayForward();

        TweenAlpha tweenAlpha = enemy.GetComponent<TweenAlpha>();
        tweenAlpha.tweenFactor = 0f;
        tweenAlpha.from = 0.7f;
        tweenAlpha.to = 0.85f;
        tweenAlpha.PlayForward();
    }

    void MoveTo2(Transform enemy)
    {
        enemy.GetComponent<UI2DSprite>().depth = 0;

        TweenPosition tween = enemy.GetComponent<TweenPosition>();
        tween.tweenFactor = 0f;
        tween.from = new Vector3(0, 210, 0);
        tween.to = new Vector3(0, 140, 0);

        tween.PlayForward();

        TweenAlpha tweenAlpha = enemy.GetComponent<TweenAlpha>();
        tweenAlpha.tweenFactor = 0f;
        tweenAlpha.from = 0.5f;
        tweenAlpha.to = 0.7f;
        tweenAlpha.PlayForward();
    }
}
