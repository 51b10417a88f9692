/*
 * Magic attack line: on start it turns to face the enemy, treating up as its front. On end it
 * applies magic damage if an EnemyManager was found, then destroys itself.
 */
using UnityEngine;

public class MagicAttackManager : InterfaceAttackLine {	
	public override void AttackStart(Vector3 target)
	{
		this.transform.LookAt2D(target, Vector2.up);
	}

	public override void AttackEnd()
	{	
		if(_enemyManager)
		{
			_enemyManager.MagicDamage();
		}
		Destroy(this.gameObject);
	}
}
