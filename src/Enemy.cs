/*
 * EnemyManager reads this flag: an attack whose type matches it misses.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {
	public bool isSordsman;
}
