/*
 * Represents the player's cube, which moves between three lanes at x -95, 0 and 95 while keeping
 * its y and z. posStatus tracks the lane, so moving toward an edge while already at that edge does
 * nothing. Any cube that collides with it is reported by type to the object named GameController
 * and then destroyed.
 */
using UnityEngine;

namespace FallingCubeGame
{
	public class UIVolumnCube : MonoBehaviour {

		public enum POS_STATUS
		{
			LEFT,
			MIDDLE,
			RIGHT
		}
		public POS_STATUS posStatus;

		// Use this for initialization
		void Start () {
			// Start always places the status in the middle lane, whatever value was set in the
			// editor.
			posStatus = POS_STATUS.MIDDLE;
		}
		
		// Update is called once per frame
		void Update () {
		}

		void OnCollisionEnter2D(Collision2D coll){
			print ("碰撞");
			UIFallingCube uiFallingCube = coll.gameObject.GetComponent<UIFallingCube> ();
			GameObject.Find ("GameController").SendMessage ("OnCubeCollision", uiFallingCube.type);
			Destroy (coll.gameObject);
		}

		public void MoveToLeft(){
			Vector3 localPos = gameObject.transform.localPosition;
			if (posStatus == POS_STATUS.MIDDLE) {
				print ("MoveToLeft#1");
				gameObject.transform.localPosition = new Vector3 (-95, localPos.y, localPos.z);
				posStatus = POS_STATUS.LEFT;
			} else if(posStatus == POS_STATUS.RIGHT){
				print ("MoveToLeft#2");
				gameObject.transform.localPosition = new Vector3 (0, localPos.y, localPos.z);
				posStatus = POS_STATUS.MIDDLE;
			}
		}
		public void MoveToRight(){
			Vector3 localPos = gameObject.transform.localPosition;
			if (posStatus == POS_STATUS.LEFT) {
				print ("MoveToRight#1");
				gameObject.transform.localPosition = new Vector3 (0, localPos.y, localPos.z);
				posStatus = POS_STATUS.MIDDLE;
			} else if(posStatus == POS_STATUS.MIDDLE){
				print ("MoveToRight#2");
				gameObject.transform.localPosition = new Vector3 (95, localPos.y, localPos.z);
				posStatus = POS_STATUS.RIGHT;
			}
		}

		/// <summary>
		/// This centers the cube but leaves posStatus unchanged.
		/// </summary>
		public void MoveToMid(){
			Vector3 localPos = gameObject.transform.localPosition;
			gameObject.transform.localPosition = new Vector3 (0, localPos.y, localPos.z);
		}
	}
}
