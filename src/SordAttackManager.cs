/*
 * Sword attack line: it does no aiming on start. On end it applies sword damage and destroys
 * itself.
 */
using UnityEngine;

public class SordAttackManager : InterfaceAttackLine{
	public override void AttackStart(Vector3 target)
	{
		// nothing.
	}

	public override void AttackEnd()
	{
		_enemyManager.SordDamage ();
		Destroy (this.gameObject);
	}

}
