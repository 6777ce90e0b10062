/*
 * Plays levels through the same calls that taps, drags and button events make. Host.OpenLevel runs
 * each test's lambda to build the level scene while it loads that scene, so the locals the lambda
 * assigns are set once OpenLevel returns. Won, Failed and Replay check and drive the finish and
 * fail dialogs of the overlay that all levels share. Tests that read a random target first call
 * Random.InitState(1) to fix the draws.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// Each test opens a level from the menu with the objects its scene holds, and plays it to its end.
public class LevelTests {
	/// <summary>
	/// A root Dice object with Canvas, CanvasRenderer and Dice components, and two children one
	/// level down: Face with a SpriteRenderer and Hold with a Toggle.
	/// </summary>
	const string dicePrefab = "Dice: UnityEngine.Canvas, UnityEngine.CanvasRenderer, Dice\n  Face: UnityEngine.SpriteRenderer\n  Hold: UnityEngine.UI.Toggle\n";

	static Text AddText(string name) {
		return Host.Add<Text>(null, name);
	}

	/// <summary>
	/// maxValue is set before any test assigns value, because the Slider setter clamps to
	/// minValue..maxValue when it runs; with the default maximum of 1, a later 1.3 would read back
	/// as 1.
	/// </summary>
	static Slider AddSlider(GameObject parent, float max) {
		Slider s = Host.Add<Slider>(parent, "Slider");
		s.maxValue = max;
		return s;
	}

	static T[] Children<T>(GameObject parent) where T : Component {
		return Enumerable.Range(0, parent.transform.childCount).Select(i => parent.transform.GetChild(i).GetComponent<T>()).Where(c => c != null).ToArray();
	}

	/// <summary>
	/// The level must count as finished at once, but the finish dialog is expected only after 0.6 s
	/// of frames.
	/// </summary>
	static void Won(int level) {
		Assert.True(Host.Finished(level));
		Engine.Run(0.6f);
		Assert.True(Host.Overlay.gameFinishDialog.activeSelf);
	}

	// After the win the timer stands still, and running out of time fails nothing.
	static void TimerStopped(Text timerText) {
		string timer = timerText.text;
		Engine.Run(10);
		Assert.Equal(timer, timerText.text);
		Assert.False(Host.Overlay.gameFailDialog.activeSelf);
	}

	static void Failed(int level, string target, string yours) {
		Engine.Run(0.6f);
		Assert.True(Host.Overlay.gameFailDialog.activeSelf);
		Assert.Equal(target, Host.Overlay.targetVolumeTextInGameFail.text);
		Assert.Equal(yours, Host.Overlay.yoursVolumeTextInGameFail.text);
		Assert.False(Host.Finished(level));
	}

	static void Replay() {
		Host.Overlay.onReplayInFailDialogClick();
		Engine.Run(0.04f);
	}

	[Fact]
	public void RandomPlusMinusFinishesOnceWhenTheVolumeMeetsTheTarget() {
		// Host.Fresh reruns this test on a load of its own and answers true in the outer run, so
		// the body runs once with fresh statics and its exceptions still reach xUnit.
		if (Host.Fresh(this)) return;
		Random.InitState(1);
		RandomPlusMinus.GameController c = null;
		Host.OpenLevel(1, () => {
			c = Host.Add<RandomPlusMinus.GameController>(null, "GameController");
			c.targetVolumeText = AddText("Target");
			c.volumeText = AddText("Volume");
			c.volumeSlider = AddSlider(null, 100);
			c.randomChance = 70;
			c.winDialog = Host.Child(null, "WinDialog");
			c.winDialog.SetActive(false);
		});
		string target = c.targetVolumeText.text;
		Assert.Equal("0", c.volumeText.text);
		// Within 5 of the target only the +1/-1 press is used, and it may move the volume by at
		// most one; farther off, the N press closes the gap. The volume must stay inside the
		// slider's 0..100.
		for (int i = 0; i < 1000 && !Host.Finished(1); i++) {
			int before = int.Parse(c.volumeText.text);
			if (System.Math.Abs(int.Parse(target) - before) < 5) {
				c.onPlusMinus1();
				Assert.InRange(int.Parse(c.volumeText.text) - before, -1, 1);
			} else c.onPlusMinusN();
			Assert.InRange(int.Parse(c.volumeText.text), 0, 100);
			Engine.Frame();
		}
		Assert.Equal(target, c.volumeText.text);
		Won(1);
		// The scene's own win dialog stays hidden 0.6 s after the finish and shows by 1.0 s.
		Assert.False(c.winDialog.activeSelf);
		Engine.Run(0.4f);
		Assert.True(c.winDialog.activeSelf);
		c.onPlusMinus1();
		c.onPlusMinusN();
		Engine.Frame();
		Assert.Equal(target, c.volumeText.text);
	}

	static Level14.Level14Manager Level14() {
		Level14.Level14Manager m = Host.Add<Level14.Level14Manager>(null, "Level14Manager");
		m.changeText = AddText("Change");
		m.currentValueText = AddText("Value");
		m.timerText = AddText("Timer");
		return m;
	}

	[Fact]
	public void Level14FinishesWithTwentyDigitsOfPi() {
		if (Host.Fresh(this)) return;
		Level14.Level14Manager m = null;
		Host.OpenLevel(3, () => m = Level14());
		foreach (char d in "15926535897932384626") {
			m.onButtonClick(d - '0');
		}
		Assert.Equal("Pi=3.1415926535897932384626", m.changeText.text);
		Assert.Equal("100", m.currentValueText.text);
		Won(3);
		TimerStopped(m.timerText);
	}

	[Fact]
	public void Level14FailsOnAWrongDigitAndWhenTheTimeRunsOut() {
		if (Host.Fresh(this)) return;
		Level14.Level14Manager m = null;
		Host.OpenLevel(3, () => m = Level14());
		// 1 and 5 continue the digits of pi and 8 does not; the seventeen underscores mark the
		// unfilled rest of the twenty slots.
		m.onButtonClick(1);
		m.onButtonClick(5);
		m.onButtonClick(8);
		Assert.Equal("Pi=3.14158_________________", m.changeText.text);
		Failed(3, "100", "10");
		Replay();
		// After the replay, 10.1 s of frames must run the timer down to 00:00 and fail the level
		// on time.
		Engine.Run(10.1f);
		Assert.Equal("00:00", m.timerText.text);
		Failed(3, "100", "0");
	}

	[Fact]
	public void BinarySwitchesMakeTheTargetThenRefuseClicks() {
		if (Host.Fresh(this)) return;
		BinarySwitcherGame.BinaryGameController c = null;
		Host.OpenLevel(4, () => {
			c = Host.Add<BinarySwitcherGame.BinaryGameController>(null, "BinaryGameController");
			c.ScoreText = AddText("Score");
			c.TargetScoreText = AddText("Target");
			for (int i = 0; i < 8; i++) {
				BinarySwitcherGame.UIBinarySwitcher s = c.switcherArray[i] = Host.Add<BinarySwitcherGame.UIBinarySwitcher>(null, "Switcher" + i);
				s.OnButton = Host.Child(s.gameObject, "OnButton");
				s.OffButton = Host.Child(s.gameObject, "OffButton");
			}
		});
		BinarySwitcherGame.UIBinarySwitcher top = c.switcherArray[0];
		// Switch 0 is the top bit, 2 to the 7th, so turning it on scores 128; the second click
		// turns it off.
		top.OnClick();
		Assert.Equal("128", c.ScoreText.text);
		Assert.True(top.OnButton.activeSelf);
		top.OnClick();
		Assert.True(top.OffButton.activeSelf);
		int target = int.Parse(c.TargetScoreText.text);
		// Switch i stands for bit 7 - i: a target of 37, binary 00100101, sets bits 5, 2 and 0, so
		// switches 2, 5 and 7 are clicked. Switch 0 stays off, so the test relies on a target
		// below 128.
		for (int i = 1; i < 8; i++) {
			if ((target >> (7 - i) & 1) == 1) c.switcherArray[i].OnClick();
		}
		Assert.Equal(target.ToString(), c.ScoreText.text);
		Won(4);
		top.OnClick();
		Assert.False(top.OnButton.activeSelf);
		Assert.Equal(target.ToString(), c.ScoreText.text);
	}

	[Fact]
	public void BoxPaintFailsAtTheBorderAndFinishesAtTheTarget() {
		if (Host.Fresh(this)) return;
		BoxPaintGame.BoxPaintGameController c = null;
		BoxPaintGame.UIDangerBorder border = null;
		Host.OpenLevel(5, () => {
			c = Host.Add<BoxPaintGame.BoxPaintGameController>(Host.Child(null, "Panel"), "GameController");
			c.ScoreText = AddText("Score");
			c.TargetScoreText = AddText("Target");
			border = Host.Add<BoxPaintGame.UIDangerBorder>(null, "DangerBorder");
		});
		// The cubes are read back as children of Panel, the controller's parent, and there must be
		// 400.
		BoxPaintGame.UIPaintCube[] cubes = Children<BoxPaintGame.UIPaintCube>(c.transform.parent.gameObject);
		Assert.Equal(400, cubes.Length);
		// Entering cubes 0 to 3 twice each must score 1 and paint cube 0 black.
		for (int i = 0; i < 8; i++) {
			cubes[i % 4].OnPointerEnter(new PointerEventData());
		}
		Assert.Equal("1", c.ScoreText.text);
		Assert.Equal(Color.black, cubes[0].GetComponent<Image>().color);
		// Once the pointer has entered the danger border, cube 4 stays white and the level fails
		// with a score of 1.
		border.OnPointerEnter(new PointerEventData());
		cubes[4].OnPointerEnter(new PointerEventData());
		Assert.Equal(Color.white, cubes[4].GetComponent<Image>().color);
		Failed(5, c.TargetScoreText.text, "1");

		Replay();
		cubes = Children<BoxPaintGame.UIPaintCube>(c.transform.parent.gameObject);
		for (int i = 0; i < 400 && !Host.Finished(5); i++) {
			cubes[i].OnPointerEnter(new PointerEventData());
		}
		Assert.Equal(c.TargetScoreText.text, c.ScoreText.text);
		Won(5);
	}

	[Fact]
	public void Level3TwoTapsGiveTheTempo() {
		if (Host.Fresh(this)) return;
		Level3Manager m = null;
		Host.OpenLevel(6, () => {
			m = Host.Add<Level3Manager>(null, "Level3Manager");
			m.screenButton = Host.Add<Button>(null, "Screen");
			m.targetText = AddText("Target");
			m.myValueText = AddText("Value");
		});
		m.screenButton.onClick.Invoke();
		Engine.Frame();
		m.screenButton.onClick.Invoke();
		Assert.Equal("316", m.myValueText.text);
		Assert.False(Host.Finished(6));
		// The next two taps are round(3000 / target) frames apart, run as that many
		// Engine.frameTime steps; a target of 100 gives 30 frames, and the value must then equal
		// the target.
		int frames = (int)System.Math.Round(3000.0 / int.Parse(m.targetText.text));
		m.screenButton.onClick.Invoke();
		Engine.Run(frames * Engine.frameTime);
		m.screenButton.onClick.Invoke();
		Assert.Equal(m.targetText.text, m.myValueText.text);
		Won(6);
	}

	static Level15Manager Level15() {
		Level15Manager m = Host.Add<Level15Manager>(null, "Level15Manager");
		m.leftText = AddText("Left");
		m.rightText = AddText("Right");
		m.currentValueText = AddText("Current");
		m.targetValueText = AddText("Target");
		m.timerText = AddText("Timer");
		m.leftButton = Host.Add<Button>(null, "LeftButton");
		m.rightButton = Host.Add<Button>(null, "RightButton");
		return m;
	}

	[Fact]
	public void Level15HoldingTheTargetDigitsFinishes() {
		if (Host.Fresh(this)) return;
		Random.InitState(1);
		Level15Manager m = null;
		Host.OpenLevel(7, () => m = Level15());
		Assert.Equal("14", m.currentValueText.text);
		// A one-digit target such as 7 is padded to 07 to match the two-digit window; goal is its
		// first place in piString from index 2.
		string target = m.targetValueText.text.PadLeft(2, '0');
		int goal = m.piString.IndexOf(target, 2);
		// Each pass presses toward goal, then runs 0.04 s steps until locate stops changing, so
		// the next press starts from a settled window; 60 presses cap the walk.
		for (int i = 0; i < 60 && m.currentValueText.text != target; i++) {
			(m.locate < goal ? m.rightButton : m.leftButton).onClick.Invoke();
			for (int at = -1; at != m.locate; ) {
				at = m.locate;
				Engine.Run(0.04f);
			}
		}
		Assert.Equal(target, m.currentValueText.text);
		Engine.Run(0.5f);
		Won(7);
		TimerStopped(m.timerText);
	}

	[Fact]
	public void Level15FailsOnceWhenTheTimeRunsOut() {
		if (Host.Fresh(this)) return;
		Level15Manager m = null;
		Host.OpenLevel(7, () => m = Level15());
		Engine.Run(10.1f);
		Assert.Equal("00:00", m.timerText.text);
		Failed(7, m.targetValueText.text, "14");
		Engine.Run(3);
		// Assert.Single with a value requires exactly one game-fail ad in shownAds, so three more
		// seconds after the failure must not show a second one.
		Assert.Single(MoPubAdsManager.instance.shownAds, GameAdsManager.mopubIdGameFail);
	}

	[Fact]
	public void Level15WindowShowsTheLastDigitsOfPi() {
		if (Host.Fresh(this)) return;
		Level15Manager m = null;
		Host.OpenLevel(7, () => {
			m = Level15();
			// Set in the build lambda, before the frame in OpenLevel runs the Starts, so the
			// window begins ten places before the end of piString.
			m.locate = m.piString.Length - 10;
		});
		m.rightButton.onClick.Invoke();
		Engine.Run(0.3f);
		Assert.Equal(m.piString.Substring(m.locate + 2), m.rightText.text);
		Assert.Equal(m.piString.Substring(m.locate, 2), m.currentValueText.text);

		// Ten presses ask for more moves than remain, yet locate must stop at Length - 2, where
		// the window holds the last two digits and the right text is empty.
		for (int i = 0; i < 10; i++) {
			m.rightButton.onClick.Invoke();
			Engine.Run(0.3f);
		}
		Assert.Equal(m.piString.Length - 2, m.locate);
		Assert.Equal(m.piString.Substring(m.locate), m.currentValueText.text);
		Assert.Equal(string.Empty, m.rightText.text);
	}

	[Fact]
	public void AccelerationParksTheVolumeOnTheTarget() {
		if (Host.Fresh(this)) return;
		// English is saved before the level opens; Text starts as an empty string, so the labels
		// checked below must be written in English by the controller.
		GlobalGameConfigure.setSystemLanguage(SystemLanguage.English);
		AccelerationVolumeGame.AccelerationVolumeGameController c = null;
		Host.OpenLevel(8, () => {
			c = Host.Add<AccelerationVolumeGame.AccelerationVolumeGameController>(null, "GameController");
			c.accelerationSlider = AddSlider(null, 2);
			c.accelerationSlider.value = 1;
			c.speedSlider = AddSlider(null, 4);
			c.volumeSlider = AddSlider(null, 100);
			c.TargetScoreText = AddText("Target");
			c.ScoreText = AddText("Score");
			c.AccelerationText = AddText("Boost");
			c.SpeedText = AddText("Speed");
			c.volumeText = AddText("Volume");
		});
		Assert.Equal(new[] { "Boost", "Speed", "Volume" }, new[] { c.AccelerationText.text, c.SpeedText.text, c.volumeText.text });
		// The only input is the acceleration going up to 1.3 and back to 1, each change reported
		// through AccelerationChange; frames then run until the level finishes, at most 400.
		c.accelerationSlider.value = 1.3f;
		c.AccelerationChange();
		c.accelerationSlider.value = 1;
		c.AccelerationChange();
		for (int i = 0; i < 400 && !Host.Finished(8); i++) {
			Engine.Frame();
		}
		Assert.Equal(c.TargetScoreText.text, c.ScoreText.text);
		Assert.Equal(2.3f, c.speedSlider.value, 3);
		Won(8);
	}

	[Fact]
	public void Level5DigitsThroughTheHiddenOperatorReachTheTarget() {
		if (Host.Fresh(this)) return;
		Random.InitState(1);
		Level5.Level5Manager m = null;
		Host.OpenLevel(10, () => {
			m = Host.Add<Level5.Level5Manager>(null, "Level5Manager");
			m.timerText = AddText("Timer");
			m.targetText = AddText("Target");
			m.currentText = AddText("Current");
			m.changeStringText = AddText("Change");
			m.resetButton = Host.Add<Button>(null, "Reset");
		});
		// Digits fill four underscore slots from the right, so 4 then 2 show __42.
		m.onButtonClick(4);
		m.onButtonClick(2);
		Assert.Equal("__42", m.changeStringText.text);
		m.resetButton.onClick.Invoke();
		Assert.Equal("____", m.changeStringText.text);
		for (int n = 1; n < 100 && !Host.Finished(10); n++) {
			m.resetButton.onClick.Invoke();
			foreach (char d in n.ToString()) {
				m.onButtonClick(d - '0');
			}
		}
		Assert.Equal(m.targetText.text, m.currentText.text);
		Won(10);
	}

	/// <summary>
	/// Waits up to 100 frames for the die to show face, checks that the sprite in its children is
	/// pics[face], then holds it.
	/// </summary>
	static void Hold(Dice d, int face) {
		for (int i = 0; i < 100 && (int)d.currNum != face; i++) {
			Engine.Frame();
		}
		Assert.Same(d.pics[face], d.gameObject.GetComponentInChildren<SpriteRenderer>().sprite);
		d.HoldButtonPressed();
	}

	[Fact]
	public void DiceStoppedOnTheTargetFinishAndOffItFail() {
		if (Host.Fresh(this)) return;
		RollDice r = null;
		Host.OpenLevel(12, () => {
			GameObject canvas = Host.Child(null, "Canvas");
			((RectTransform)canvas.transform).sizeDelta = new Vector2(1080, 1920);
			r = Host.Add<RollDice>(canvas, "RollDice");
			r.mainCanvas = canvas.AddComponent<Canvas>();
			r.startButton = Host.Add<Button>(canvas, "Start");
			r.currNumText = AddText("Current");
			r.targetNumText = AddText("Target");
			r.dicesRow = 1;
			r.dicesCol = 3;
			r.targetNum = 7;
			r.stdObj = Engine.ReadPrefab(dicePrefab).GetComponent<Dice>();
			r.stdObj.pics = Enumerable.Range(0, 7).Select(i => new Sprite()).ToArray();
		});
		Assert.Equal("7", r.targetNumText.text);
		r.StartButtonPressed();
		Assert.False(r.startButton.enabled);
		Dice[] dice = Children<Dice>(r.mainCanvas.gameObject);
		Assert.Equal(3, dice.Length);
		Hold(dice[0], 6);
		Hold(dice[1], 2);
		// 6 and 2 make 8, above the target 7, and the level fails while the third die is still
		// unheld.
		Assert.Equal("8", r.currNumText.text);
		Failed(12, "7", "8");

		Replay();
		r.StartButtonPressed();
		foreach (Dice d in Children<Dice>(r.mainCanvas.gameObject)) {
			Hold(d, 1);
		}
		Failed(12, "7", "3");

		Replay();
		r.StartButtonPressed();
		dice = Children<Dice>(r.mainCanvas.gameObject);
		Hold(dice[2], 6);
		Hold(dice[0], 1);
		// 6 and 1 make 7; holding a die turns on the Toggle in its children, and after one frame
		// the sum shows 7 with the third die unheld.
		Assert.True(dice[0].gameObject.GetComponentInChildren<Toggle>().isOn);
		Engine.Frame();
		Assert.Equal("7", r.currNumText.text);
		Won(12);
	}

	static void Press(Level17.Level17Manager m, int line, int digit) {
		// Runs up to 1000 frames until the line's slider value equals digit, then clicks.
		for (int i = 0; i < 1000 && m.myCuteLineList[line].mySliderValue != digit; i++) {
			Engine.Frame();
		}
		m.clickButton.onClick.Invoke();
	}

	[Fact]
	public void Level17ThreePressesFillHundredsTensAndOnes() {
		if (Host.Fresh(this)) return;
		Random.InitState(1);
		Level17.Level17Manager m = null;
		Host.OpenLevel(13, () => {
			m = Host.Add<Level17.Level17Manager>(null, "Level17Manager");
			m.clickButton = Host.Add<Button>(null, "Click");
			m.targetText = AddText("Target");
			m.showText = AddText("Show");
			m.baiText = AddText("Hundreds");
			m.shiText = AddText("Tens");
			m.geText = AddText("Ones");
			for (int i = 0; i < 3; i++) {
				Level17.LineManager line = Host.Add<Level17.LineManager>(null, "Line" + i);
				line.mySlider = AddSlider(line.gameObject, 10);
				m.myCuteLineList.Add(line);
			}
		});
		int target = int.Parse(m.targetText.text);
		// wrong always differs from the ones digit: for a target of 47 it is (7 + 5) % 10 = 2, and
		// the fail dialog then shows 42 as the player's value.
		int wrong = (target % 10 + 5) % 10;
		// The hundreds line gets 0, so the test relies on a target below 100.
		Press(m, 0, 0);
		Press(m, 1, target / 10);
		Press(m, 2, wrong);
		Assert.Equal(new[] { "0", (target / 10).ToString(), wrong.ToString() }, new[] { m.baiText.text, m.shiText.text, m.geText.text });
		Failed(13, target.ToString(), (target / 10 * 10 + wrong).ToString());

		Replay();
		target = int.Parse(m.targetText.text);
		Press(m, 0, 0);
		Press(m, 1, target / 10);
		Press(m, 2, target % 10);
		Assert.Equal((target % 10).ToString(), m.geText.text);
		Won(13);
	}
}
