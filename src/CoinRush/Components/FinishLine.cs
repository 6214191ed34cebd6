/*
 * Whenever any collider enters this trigger, plays the Confetti sound and activates every object
 * in ActivateOnTouch. It does this on each entry and does not check what entered.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CoinRush.Components
{
    public class FinishLine : MonoBehaviour {
        public List<GameObject> ActivateOnTouch;

        public void OnTriggerEnter(Collider other) {
            SingletonLoad<SoundManager>.Instance.PlayOverlappingSound("Confetti");

            foreach (GameObject toActivate in ActivateOnTouch) {
                toActivate.SetActive(true);
            }
        }
    }
}
