/*
 * Represents one bit of the binary puzzle. Each click flips the on/off state, swaps which of the
 * two button objects is shown, and sets the bit to 1 or 0. It then asks the object named
 * BinaryGameController to recompute the score. Clicks do nothing once the level is won.
 */
using UnityEngine;
using UnityEngine.UI;
namespace BinarySwitcherGame
{
	public class UIBinarySwitcher : MonoBehaviour {
		public Toggle toggle;
		public GameObject button;
		public int baseCoefficient;
		private bool startAnim;
		public GameObject OnButton;
		public GameObject OffButton;
		private bool isOn;
		// Use this for initialization
		void Start () {
			baseCoefficient = isOn ? 1 : 0;
			OnButton.SetActive (false);
			OffButton.SetActive (true);
		}
		
		// Update is called once per frame
		void Update () {
		}
		
		public void OnClick()
		{
			if (BinaryGameController.isWin)
			{
				return;
			}
			if (isOn) 
			{
				OnButton.SetActive (false);
				OffButton.SetActive(true);
			} 
			else
			{
				OnButton.SetActive(true);
				OffButton.SetActive (false);
			}
			isOn = isOn ? false : true;
			baseCoefficient = isOn ? 1 : 0;
			GameObject.Find ("BinaryGameController").SendMessage ("UpdateScore");
		}
	}
}
