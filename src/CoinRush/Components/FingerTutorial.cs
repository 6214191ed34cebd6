/*
 * Shows a tutorial image fully opaque each time the object is enabled and waits TimeUntilFade
 * seconds. It then tweens the alpha to zero over FadeTime and deactivates the object, so the next
 * enable starts the cycle again.
 */
using HyperCasual.Extensions;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace CoinRush.Components {
	public class FingerTutorial : MonoBehaviour {
		public float TimeUntilFade;
		public float FadeTime;
		public Image FadeTarget;

		public void OnEnable() {
			FadeTarget.color = FadeTarget.color.SetAlpha(1f);
			StartCoroutine(PerformFade());
		}

		IEnumerator PerformFade() {
			yield return new WaitForSeconds(TimeUntilFade);

			LeanTween.value(gameObject, UpdateAlpha, FadeTarget.color.a, 0, FadeTime).setOnComplete(() => gameObject.SetActiveState(false));
		}

		void UpdateAlpha(float value) {
			FadeTarget.color = FadeTarget.color.SetAlpha(value);
		}
	}
}
