/*
 * Hides an effect object at start, then shows it each time a Player-tagged collider enters this
 * trigger.
 */
using UnityEngine;

public class StartEffectOnTrigger : MonoBehaviour {

	public GameObject effectToStart;

	public bool autoGetEffect = true;
	// Use this for initialization
	void Start () {
		if (autoGetEffect) {
			effectToStart = transform.GetChild(0).gameObject;
		}
		if (effectToStart) {
			effectToStart.SetActive(false);
		}
	}
	
	void OnTriggerEnter(Collider col) {
		if (col.CompareTag ("Player")) {
			if (effectToStart) {
				// Switching an active effect off first makes SetActive(true) enable it again, so
				// its OnEnable runs anew.
				if (effectToStart.activeSelf) {
					effectToStart.SetActive(false);
				}
				effectToStart.SetActive(true);
			} else {
				DebugNew.LogWarning("Trigger but no effect initialized");
			}
		}
	}
}
