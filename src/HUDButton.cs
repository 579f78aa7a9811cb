/*
 * Turns the sprite into a polled on-screen button. Each frame a press counts when the mouse (while
 * held) or any touch lies within a radius of the sprite's cached screen position. While held it
 * fires the trigger's onPress every frame, fires onRelease once on release, and fades alpha toward
 * full on press and back toward the settings opacity on release.
 */
using UnityEngine;
using System.Collections;
using System;

public class HUDButton : MonoBehaviour
{

		public Camera uicam;
		public float rayon;
		private UIEventTrigger uie;
		public UISprite uis;

		private float pixelSizeAjustement;

		void Start ()
		{
				uie = GetComponent<UIEventTrigger> ();
				uis = GetComponent<UISprite> ();
				// Update never runs for these two, so this script sends them no polled press or
				// release.
				if (gameObject.name.Equals ("btnJump") || gameObject.name.Equals ("btnAction")) {
						enabled = false;
				}
				pixelSizeAjustement = UIRoot.GetPixelSizeAdjustment (gameObject);
		}

		Vector3 expos1, expos2;
		/// <summary>
		/// The screen position is recomputed only when the world position has changed.
		/// </summary>
		Vector3 position {
				get {
						if (transform.position != expos1) {
								expos1 = transform.position;
								expos2 = uicam.WorldToScreenPoint (transform.position);
						}
						return expos2;
				}
		}

		void test (Vector3 v)
		{
				float dist = (position - v).magnitude;
				pressed |= (dist < rayon);
		}
		bool expressed;
		bool pressed;

		void Update ()
		{
				// The radius is half the scaled sprite width in screen pixels. For example, width
				// 100, scale 1 and adjustment 1 give 50.
				rayon = uis.localSize.x * transform.localScale.x / 2f / pixelSizeAjustement;
				var wasPressed = pressed;
				pressed = false;
				if (Input.GetMouseButton (0)) {
						test (Input.mousePosition);
				}
				for (int i = 0; i < Input.touches.Length; i++) {
						test (Input.touches [i].position);
				}
				if (!pressed && wasPressed) {
						wasPressed = false;
						EventDelegate.Execute (uie.onRelease);
						StopAllCoroutines ();
						StartCoroutine ("fade", true);
				} else {
						if (pressed) {
								EventDelegate.Execute (uie.onPress);
						}
				}
				if (pressed && !wasPressed) {
						StopAllCoroutines ();
						StartCoroutine ("fade", false);

				}
				wasPressed = pressed;
		}

		IEnumerator fade (bool direction)
		{
				float t = 0f;

				while (t < 1f) {
						yield return false;
						// Four times delta time makes each fade last about a quarter second. The
						// lower end is the slider opacity, floored at 0.1.
						t += Time.deltaTime * 4f;
						uis.color = Color.Lerp (new Color (1f, 1f, 1f, ((UIRootSettingsControlsManager.Instance.sliderOpacity.value > 0.1f) ? UIRootSettingsControlsManager.Instance.sliderOpacity.value : 0.1f)), new Color (1f, 1f, 1f, 1f), direction ? 1f - t : t);

				}
		}

		void OnPress (bool press)
		{
				if (UIRootSettingsControlsManager.Instance.configMode && !press) {
						UIRootSettingsControlsManager.Instance.SetButtonPosition (gameObject);
				}
		}

}
