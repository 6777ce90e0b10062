/*
 * Represents a falling cube. Its type, which the spawner sets right after instantiating it, picks
 * the symbol shown at Start. The controller's broadcast Boost sets its velocity, and that call is
 * ignored until Start has cached the Rigidbody2D.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FallingCubeGame
{
	/**
	 * 降落中的方块，有三个类型：
	 * 增加3点、减少1点、归零
	 **/
	public class UIFallingCube : MonoBehaviour
	{
		public enum Type{
			PLUS_3,
			MINUS_1,
			RESET,
			DEFALUT
		}
		public Text ContentText;
		public Type type;
		private Rigidbody2D rb2d;
		// Use this for initialization
		void Start ()
		{
			rb2d = gameObject.GetComponent<Rigidbody2D>();
			if (type == Type.PLUS_3) {
				ContentText.text = "+";
			} else if (type == Type.MINUS_1) {
				ContentText.text = "_";
			} else if (type == Type.RESET) {
				ContentText.text = "x";
			}
		}

		// Update is called once per frame
		void Update ()
		{
			
		}

		public void Boost(Vector2 velocity){
			if (this.gameObject == null || rb2d == null) {
				return;
			}
			rb2d.velocity = velocity;
		}
	}
}
