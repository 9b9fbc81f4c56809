/*
 * Runs a callback once after a delay in seconds, through a coroutine on the given MonoBehaviour or
 * on MiscManager's instance.
 */
using UnityEngine;
using System.Collections;
using System;

public class Timer {
	
	public Timer () {
	
	}

	public static Coroutine Schedule(float delay, Action task, MonoBehaviour behaviour = null) {
		if(null == behaviour) {
			behaviour = MonoSingleton<MiscManager>.Instance;
		}
		return behaviour.StartCoroutine(DoTask(task, delay));
	}

	private static IEnumerator DoTask(Action task, float delay) {
		yield return new WaitForSeconds(delay);
		task();
	}
}
