/*
 * Base for attack line objects. On Start it finds the EnemyManager on the object tagged "Script"
 * and passes the front enemy's position to AttackStart. Subclasses apply the damage in AttackEnd.
 */
using UnityEngine;

public abstract class InterfaceAttackLine : MonoBehaviour {
	protected EnemyManager _enemyManager;

	void Start()
	{
		_enemyManager = GameObject.FindWithTag ("Script").GetComponent<EnemyManager>();
		Vector3 target = _enemyManager.GetEnemyPosition ();

		AttackStart (target);
	}

	public abstract void AttackStart(Vector3 target);
	public abstract void AttackEnd();
}
