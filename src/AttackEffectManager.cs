/*
 * Runs the assigned callback and then destroys its own GameObject when AttackEffectEnd is called,
 * so action must be set before that.
 */
using UnityEngine;
using System;

public class AttackEffectManager : MonoBehaviour {

    public bool isSord;

    public Action action;

    public void AttackEffectEnd()
    {
        action();
        Destroy(this.gameObject);
    }



}
