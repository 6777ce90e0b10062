/*
 * Sits on each of four target zones. When the ball hits a zone, the ball is stopped and its local
 * x is turned into a score within that zone's quarter of 1–100. The offset from the zone's left
 * edge gives 25 points per 150 units. The result is clamped to the zone's range and sent to the
 * object named GameController.
 */
using System;
using UnityEngine;

namespace CastTargetGame
{
	public class UICastTarget : MonoBehaviour {

		public enum TARGET_TYPE{
			TARGET1,
			TARGET2,
			TARGET3,
			TARGET4
		}
		public TARGET_TYPE TargetType;

		private const int TARGET_1_LEFT = -104;
		private const int TARGET_2_LEFT = -47;
		private const int TARGET_3_LEFT = 4;
		private const int TARGET_4_LEFT = 83;

		// Use this for initialization
		void Start () {
		
		}
		
		// Update is called once per frame
		void Update () {
		
		}

		void OnCollisionEnter2D(Collision2D coll){
			Rigidbody2D rigidbody2d = coll.gameObject.GetComponent<Rigidbody2D> ();
			rigidbody2d.velocity = Vector2.zero;
			PosToScore (coll.transform.localPosition);
		}

		private void PosToScore(Vector2 pos){
			float posx = pos.x;
			double score = 0;
			if (TargetType == TARGET_TYPE.TARGET1) {
				score = GetSubScore (posx - TARGET_1_LEFT);
				if (score > 25) {
					score = 25;
				} else if (score < 1) {
					score = 1;
				}
			} else if (TargetType == TARGET_TYPE.TARGET2) {
				score = 25 + GetSubScore (posx - TARGET_2_LEFT);
				if (score > 50) {
					score = 50;
				} else if (score < 26) {
					score = 26;
				}
			} else if (TargetType == TARGET_TYPE.TARGET3) {
				score = 50 + GetSubScore (posx - TARGET_3_LEFT);
				if (score > 75) {
					score = 75;
				} else if (score < 51) {
					score = 51;
				}
			} else if (TargetType == TARGET_TYPE.TARGET4) {
				score = 75 + GetSubScore (posx - TARGET_4_LEFT);
				if (score > 100) {
					score = 100;
				} else if (score < 76) {
					score = 76;
				}
			}

			GameObject.Find ("GameController").SendMessage ("OnBallDropToGround", (float)score);
		}

		private int GetSubScore(float deltaX){
			// Example: a ball at x 29 on the third zone is 25 units past its left edge. That gives
			// round(25 / 150 * 25) = 4, so the score is 50 + 4 = 54.
			return (int)Math.Round (deltaX / 150 * 25);
		}
	}
}
