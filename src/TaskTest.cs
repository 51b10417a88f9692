/*
 * Empty MonoBehaviour; its Start and Update methods do no work.
 */
using UnityEngine;

public class TaskTest : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
	
	}
}
