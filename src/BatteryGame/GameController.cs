using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace BatteryGame
{
	public class GameController : MonoBehaviour {

		public int targetVolume;
		public Text userVolumeText;
		public Text targetVolumeText;
	
	    void Start () {
            int power = getPower();
            // Target is 1 to 10 below the current battery percentage, so the player must drain the
            // phone to reach it; it is never below 1.
            targetVolume = Mathf.Max(1, power - Random.Range(1,11));
			targetVolumeText.text = targetVolume.ToString ();

            StartCoroutine(game());
		}

        /// <summary>
        /// Polls every 2 seconds and never stops; onLevelFinish is called again on each poll while
        /// the battery stays at the target.
        /// </summary>
        public IEnumerator game(){
			while (true) {
				int battery = getPower();
				userVolumeText.text = battery.ToString ();
				if (battery == targetVolume) {
					LevelsManager.instance.onLevelFinish(targetVolume);
				}
            	yield return new WaitForSeconds(2);
			}
        }

        public int getPower(){
            return SenseInterfaces.instance.getPhonePower();
        }
	}
}
