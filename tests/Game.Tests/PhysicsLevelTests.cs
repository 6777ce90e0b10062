/*
 * Plays four physics levels (parabola, ruler, cast target and falling cubes) as a player would.
 * Each level is first built by hand under a parentless Panel object. Every builder passed to
 * Host.OpenLevel assigns its controller to a field, so after a replay the field points to the
 * rebuilt controller. Random.InitState(1) fixes the random targets each test reads back from the
 * UI. The falling-cube helpers share the score and resets fields: Play updates them, and the cost
 * functions read them to choose lanes.
 */
using System.Collections.Generic;
using System.Linq;
using CastTargetGame;
using FallingCubeGame;
using HorizontalParabola;
using Level16;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class PhysicsLevelTests {
	/// <summary>
	/// Reassigned whenever OpenLevel or a replay reload runs the matching builder.
	/// </summary>
	HorizontalParabolaGameController parabola;
	Level16Manager ruler;
	CastTargetGameController cast;
	FallingCubeGameController cubes;
	/// <summary>
	/// The falling-cube score the test expects, kept by Play through Next and checked against the
	/// on-screen score after every catch.
	/// </summary>
	int score;
	/// <summary>
	/// Number of RESET cubes caught; the first Play call's cost function reads it to switch from
	/// wanting a reset to wanting a minus.
	/// </summary>
	int resets;

	static GameObject Panel() {
		return Host.Child(null, "Panel");
	}

	/// <summary>
	/// A 40-unit-high box collider of the given width, centred at x, y in the panel's local space.
	/// </summary>
	static GameObject Ground(GameObject panel, float x, float y, float width) {
		GameObject ground = Host.Child(panel, "Ground");
		ground.transform.localPosition = new Vector3(x, y, 0);
		ground.AddComponent<BoxCollider2D>().size = new Vector2(width, 40);
		return ground;
	}

	static float Y(Component c) {
		return c.transform.position.y;
	}

	void BuildParabola() {
		GameObject panel = Panel();
		parabola = Host.Add<HorizontalParabolaGameController>(panel, "GameController");
		parabola.button = Host.Add<UIButtonCallback>(panel, "button").gameObject;
		// The ball starts from this button, so moving the button sideways moves the landing spot.
		parabola.button.transform.localPosition = new Vector3(-300, 0, 0);
		parabola.ScoreText = Host.Add<Text>(panel, "Score");
		parabola.TargetScoreText = Host.Add<Text>(panel, "Target");
		Ground(panel, 0, -100, 4000).AddComponent<UIParabolaGround>();
	}

	// Holds the speaker button for 0.5 s; answers where the ball landed.
	float Throw() {
		UIButtonCallback button = parabola.button.GetComponent<UIButtonCallback>();
		button.OnPointerDown(new PointerEventData());
		Engine.Run(0.5f);
		button.OnPointerUp(new PointerEventData());
		Engine.Run(2.5f);
		// The thrown ball is the instantiated clone, found by its default clone name.
		return GameObject.Find("Ball(Clone)").transform.localPosition.x;
	}

	[Fact]
	public void ParabolaScoresTheLandingSpotAndFinishesOnTheTarget() {
		if (Host.Fresh(this)) return;
		Random.InitState(1);
		Host.OpenLevel(2, BuildParabola);
		int target = int.Parse(parabola.TargetScoreText.text);

		float x = Throw();
		// Score is (x + 140) / 3.8 truncated; for example, a landing at x = 240 gives 380 / 3.8 =
		// 100.
		Assert.Equal(((int)((x + 140) / 3.8f)).ToString(), parabola.ScoreText.text);
		Assert.False(Host.Finished(2));

		// Shifts the launcher so that the next landing falls at 3.8 * target - 140, which scores
		// exactly the target.
		parabola.button.transform.localPosition += new Vector3(-140 + 3.8f * target - x, 0, 0);
		Throw();
		Assert.Equal(target.ToString(), parabola.ScoreText.text);
		Assert.True(Host.Overlay.gameFinishDialog.activeSelf);
		Assert.True(Host.Finished(2));
	}

	void BuildRuler() {
		GameObject panel = Panel();
		ruler = Host.Add<Level16Manager>(panel, "Level16Manager");
		ruler.controllerBtn = Host.Add<Button>(panel, "Button");
		ruler.targetVoiceText = Host.Add<Text>(panel, "Target");
		ruler.currentVoiceText = Host.Add<Text>(panel, "Current");
		ruler.rule = Host.Add<RuleController>(panel, "Rule");
		// The rule gets a non-simulated body and a collider 10 units tall, and the line below is a
		// trigger.
		ruler.rule.gameObject.AddComponent<Rigidbody2D>().simulated = false;
		ruler.rule.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1, 10);
		ruler.line = Host.Add<lineController>(panel, "Line");
		ruler.line.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
	}

	[Fact]
	public void RulerStoppedNearTheTargetFinishesElseFailsAndTheThirdClickReloads() {
		if (Host.Fresh(this)) return;
		Random.InitState(1);
		Host.OpenLevel(9, BuildRuler);
		// A click, one frame, then a second click stops the rule before it has moved, so the
		// reading is 0 and the level fails.
		ruler.controllerBtn.onClick.Invoke();
		Engine.Frame();
		ruler.controllerBtn.onClick.Invoke();
		Engine.Run(0.5f);
		Assert.True(Host.Overlay.gameFailDialog.activeSelf);
		Assert.Equal(ruler.targetVoiceText.text, Host.Overlay.targetVolumeTextInGameFail.text);
		Assert.Equal("0", Host.Overlay.yoursVolumeTextInGameFail.text);

		Host.Overlay.onReplayInFailDialogClick();
		Engine.Run(0.04f);
		// The target is read again because the reload built a new ruler, which may draw a
		// different target.
		int target = int.Parse(ruler.targetVoiceText.text);
		ruler.controllerBtn.onClick.Invoke();
		Engine.Run(0.3f);
		// The reading is -y / 10 * 100 truncated; for example, y = -3 gives 30.
		Assert.Equal(((int)(-Y(ruler.rule) / 10 * 100)).ToString(), ruler.currentVoiceText.text);
		// Steps one frame at a time until the reading is at least target - 2; the click then shows
		// the target itself, as the next assertion requires.
		while (int.Parse(ruler.currentVoiceText.text) < target - 2) {
			Engine.Frame();
		}
		ruler.controllerBtn.onClick.Invoke();
		Assert.Equal(target.ToString(), ruler.currentVoiceText.text);
		Engine.Run(0.5f);
		Assert.True(Host.Overlay.gameFinishDialog.activeSelf);
		Assert.True(Host.Finished(9));

		// A click after finishing reloads the level, so the field ends up holding a new manager
		// whose reading starts at 0.
		Level16Manager played = ruler;
		ruler.controllerBtn.onClick.Invoke();
		Engine.Run(0.04f);
		Assert.NotSame(played, ruler);
		Assert.Equal("0", ruler.currentVoiceText.text);
	}

	void BuildCast() {
		GameObject panel = Panel();
		cast = Host.Add<CastTargetGameController>(panel, "GameController");
		cast.angleSlider = Host.Add<Slider>(panel, "Angle");
		cast.angleSlider.maxValue = 90;
		cast.speedSlider = Host.Add<Slider>(panel, "Speed");
		cast.speedSlider.maxValue = 1000;
		cast.button = Host.Child(panel, "button");
		cast.button.transform.localPosition = new Vector3(-200, 0, 0);
		cast.ScoreText = Host.Add<Text>(panel, "Score");
		cast.TargetScoreText = Host.Add<Text>(panel, "Target");
		// Four adjacent ground zones with edges -400, -47, 4, 83 and 2000. Zone i is tagged with
		// target type i; the first zone, for example, is centred at -223.5 and is 353 wide.
		float[] edges = { -400, -47, 4, 83, 2000 };
		for (int i = 0; i < 4; i++) {
			Ground(panel, (edges[i] + edges[i + 1]) / 2, -100, edges[i + 1] - edges[i]).AddComponent<UICastTarget>().TargetType = (UICastTarget.TARGET_TYPE)i;
		}
	}

	[Fact]
	public void CastTargetScoresTheZoneAndFinishesWithinTwoOfTheTarget() {
		if (Host.Fresh(this)) return;
		Random.InitState(1);
		Host.OpenLevel(11, BuildCast);
		int target = int.Parse(cast.TargetScoreText.text);
		cast.angleSlider.value = 45;
		float slow = 0, fast = 1000;
		// Bisects the launch speed: a low score raises the lower bound, a high score lowers the
		// upper one, and at most 16 throws are allowed.
		for (int throws = 0; !Host.Finished(11); throws++) {
			Assert.InRange(throws, 0, 15);
			cast.speedSlider.value = (slow + fast) / 2;
			cast.LaunchClick();
			Engine.Run(2);
			int shown = int.Parse(cast.ScoreText.text);
			// A score within two of the target is always shown as the target itself.
			Assert.True(shown == target || Mathf.Abs(shown - target) > 2);
			slow = shown < target ? cast.speedSlider.value : slow;
			fast = shown > target ? cast.speedSlider.value : fast;
		}
		Assert.Equal(target.ToString(), cast.ScoreText.text);
		Engine.Run(0.5f);
		Assert.True(Host.Overlay.gameFinishDialog.activeSelf);
	}

	void BuildFallingCube() {
		GameObject panel = Panel();
		cubes = Host.Add<FallingCubeGameController>(panel, "GameController");
		cubes.ScoreText = Host.Add<Text>(panel, "Score");
		cubes.TargetScoreText = Host.Add<Text>(panel, "Target");
		cubes.LoopPanel = Host.Child(panel, "LoopPanel");
		cubes.uiVolumnCube = Host.Add<UIVolumnCube>(panel, "VolumnCube");
		cubes.volumnObj = cubes.uiVolumnCube.gameObject;
		// The catcher is 90 wide and sits at y = -300, above the deadline ground at -400.
		cubes.volumnObj.AddComponent<BoxCollider2D>().size = new Vector2(90, 20);
		cubes.volumnObj.transform.localPosition = new Vector3(0, -300, 0);
		Ground(panel, 0, -400, 1000).AddComponent<UIDeadline>();
	}

	List<UIFallingCube> Falling() {
		Transform loop = cubes.LoopPanel.transform;
		// Cubes are the children of LoopPanel; a cube destroyed after this call stays in the list
		// but then compares equal to null.
		return Enumerable.Range(0, loop.childCount).Select(i => loop.GetChild(i).GetComponent<UIFallingCube>()).ToList();
	}

	int Next(UIFallingCube cube) {
		// The object cast tests for a real null, which is an empty lane. PLUS_3 adds 3, MINUS_1
		// subtracts 1, and any other type (such as RESET) gives 0. For example, a score of 5
		// followed by a MINUS_1 cube gives 4.
		return (object)cube == null ? score : cube.type == UIFallingCube.Type.PLUS_3 ? score + 3 : cube.type == UIFallingCube.Type.MINUS_1 ? score - 1 : 0;
	}

	// Plays as a player: while no cube is near the catcher, moves it to the lane of the next row's
	// cube (or gap) that costs least, a key press a lane; checks the score after each catch.
	// Answers the fastest fall.
	float Play(System.Func<UIFallingCube, int> cost) {
		float fastest = 0;
		while (!Host.Overlay.gameFinishDialog.activeSelf && !Host.Overlay.gameFailDialog.activeSelf) {
			Assert.InRange(Time.time, 0, 300);
			// A key held in the previous pass is released now, and a new key is pressed only when
			// none was held, so every press lasts one frame and moves one lane.
			bool held = Engine.keysHeld.Count > 0;
			Engine.keysHeld.Clear();
			float y = Y(cubes.uiVolumnCube);
			List<UIFallingCube> all = Falling();
			float step = all.Select(c => -c.GetComponent<Rigidbody2D>().velocity.y).DefaultIfEmpty(0).Max();
			fastest = System.Math.Max(fastest, step);
			// The farthest a cube can fall in one frame, plus an 11-unit margin; the catcher is
			// left alone while any cube is within that band above it or within 11 below it.
			step = step * Engine.frameTime + 11;
			List<UIFallingCube> above = all.Where(c => Y(c) > y + step).ToList();
			if (above.Count > 0 && !all.Any(c => Y(c) > y - 11 && Y(c) <= y + step)) {
				float low = above.Min(c => Y(c));
				UIFallingCube[] lanes = new UIFallingCube[3];
				// Only the lowest row counts, meaning cubes within 1 unit of the lowest one. Lanes
				// sit at x = -95, 0 and 95, which map to indexes 0, 1 and 2.
				above.Where(c => Y(c) < low + 1).ToList().ForEach(c => lanes[(int)System.Math.Round(c.transform.localPosition.x / 95) + 1] = c);
				// OrderBy is stable, so when costs tie the leftmost lane wins.
				float dx = 95 * Enumerable.Range(-1, 3).OrderBy(i => cost(lanes[i + 1])).First() - cubes.volumnObj.transform.localPosition.x;
				if (dx != 0 && !held) {
					Engine.keysHeld.Add(dx < 0 ? KeyCode.LeftArrow : KeyCode.RightArrow);
				}
			}
			Engine.Frame();
			// A cube that compares equal to null after the frame, and was above y - 50 before it,
			// counts as caught.
			foreach (UIFallingCube c in all.Where(c => c == null && Y(c) > y - 50)) {
				score = Next(c);
				resets += c.type == UIFallingCube.Type.RESET ? 1 : 0;
				Assert.Equal(score.ToString(), cubes.ScoreText.text);
			}
			// No cube may ever fall past the deadline at -400.
			Assert.DoesNotContain(Falling(), c => Y(c) < -400);
		}
		Engine.keysHeld.Clear();
		return fastest;
	}

	[Fact]
	public void FallingCubesAreCaughtForScoreFailBelowZeroAndStopOnTheTarget() {
		if (Host.Fresh(this)) return;
		Random.InitState(1);
		Host.OpenLevel(14, BuildFallingCube);
		// A key held for several frames moves the catcher one lane.
		foreach (KeyCode key in new[] { KeyCode.LeftArrow, KeyCode.RightArrow }) {
			Engine.keysHeld.Add(key);
			Engine.Run(0.1f);
			Engine.keysHeld.Clear();
			Engine.Frame();
		}
		// One left and one right move bring the catcher back to the centre lane.
		Assert.Equal(0, cubes.volumnObj.transform.localPosition.x);
		// Wants a plus, then a reset, then a minus at 0.
		Play(c => (object)c == null ? 1 : c.type == (resets > 0 ? UIFallingCube.Type.MINUS_1 : score > 0 ? UIFallingCube.Type.RESET : UIFallingCube.Type.PLUS_3) ? 0 : 2);
		Assert.True(resets > 0);
		Assert.Equal("-1", Host.Overlay.yoursVolumeTextInGameFail.text);
		Assert.Equal(cubes.TargetScoreText.text, Host.Overlay.targetVolumeTextInGameFail.text);

		Host.Overlay.onReplayInFailDialogClick();
		Engine.Run(0.04f);
		score = 0;
		int target = int.Parse(cubes.TargetScoreText.text);
		// Catches needed: pluses up to the target or just past it, then minuses down to it.
		float fastest = Play(c => Next(c) < 0 ? 999 : Next(c) > target ? Next(c) - target : 4 * ((target - Next(c) + 2) / 3) - (target - Next(c)));
		// The cubes must have reached a downward speed above 150 before the target was hit.
		Assert.True(fastest > 150);
		Assert.Equal(target.ToString(), cubes.ScoreText.text);
		Assert.True(Host.Finished(14));
		// After the finish the remaining cubes stay where they are for a whole second.
		string still = string.Join(" ", Falling().Select(c => c.transform.position));
		Engine.Run(1);
		Assert.NotEmpty(Falling());
		Assert.Equal(still, string.Join(" ", Falling().Select(c => c.transform.position)));
	}
}
