/*
 * Shows a combo popup: an "x" icon and a digit sprite fade out over showDuration while their
 * shared parent drifts upward. Start stores the parent's starting position, and each ShowCombo
 * resets the parent to it before restarting.
 */
using UnityEngine;
using System.Collections;

class ComboShower : MonoBehaviour {
	public static ComboShower instance;
	public SpriteComponent xicon;
	public SpriteComponent digital;
	
	public float showDuration = 2.0f;
	public float slideUpSpeed = 0.02f;
	
	Vector3 _xDigitalPos,_defDigitalPos;
	Vector3 _parentDefPos;
	
	void Awake() {
		instance = this;
	}
	
	void Start() {
		_xDigitalPos = xicon.transform.localPosition;
		_defDigitalPos = digital.transform.localPosition;
		_parentDefPos = xicon.transform.parent.localPosition;
		
		xicon.sprite.hidden = true;
		digital.sprite.hidden = true;
	}
	
	public void ShowCombo(int combo) {
		
		// Cancels the previous popup's fades and slide so that repeated combos restart cleanly.
		StopAllCoroutines();
		
		xicon.transform.parent.localPosition = _parentDefPos;
		xicon.sprite.hidden = false;
		digital.sprite.hidden = false;
		// Picks the digit cell at x = 42 + 42 * combo; for example, combo 3 gives 168.
		digital.SetSpriteUV(42 + 42 * combo, digital.uvY);	
		
		StartCoroutine_Auto(PowerUPs.FadeOutIcon(xicon,showDuration));
		StartCoroutine_Auto(PowerUPs.FadeOutIcon(digital,showDuration));
		StartCoroutine_Auto(SlideUp(xicon.transform.parent,Vector3.up, slideUpSpeed,showDuration));
		
	}
	
	/// <summary>
	/// Moves speed units per frame, not per second, for duration seconds of frame time, and resets
	/// rotation each frame.
	/// </summary>
	static IEnumerator SlideUp(Transform go, Vector3 towards, float speed, float duration) {
		float t = 0;
		var up = towards * speed;
		while (t < duration) {
			go.Translate(up);
			go.rotation = Quaternion.identity;
			t += Time.deltaTime;
			yield return null;
		}
	}
	
}
