/*
 * Drives the example host as its console does: Program.Start loads a scene, Program.Run feeds it
 * command lines, and the checks read the components found by object name. Play sends console
 * output to a StringWriter so tests can search what scripts logged, and clears
 * StaticState.lastScene first. Run only adds lines to the scene already loaded. Since the engine's
 * state is static, each test begins by loading its scene afresh.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: one class, so that its tests run one at a time.
public class GameTests {

	static StringWriter Play(string scene, params string[] lines) {
		var log = new StringWriter();
		Console.SetOut(log);
		// A value left by an earlier test would steer labels that return to the last scene, as the
		// retry test below shows.
		StaticState.lastScene = null;
		Program.Start(scene);
		Run(lines);
		return log;
	}

	static void Run(params string[] lines) {
		foreach (var line in lines)
			Program.Run(line);
	}

	/// <summary>
	/// Throws if no object has the name; gives null if the object lacks the component.
	/// </summary>
	static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent(typeof(T)) as T;

	static PeriodManager Clock => Find<PeriodManager>("PeriodManager");

	static Player Player => Find<Player>("Player");

	[Fact]
	public void TimeAxisAcceleratesDeceleratesAndIsClamped() {
		Play("level1", "50 Time=1");
		Assert.Equal(3, Clock.speed, 0.001);
		Run("50 Time=-1");
		Assert.Equal(-0.52, Clock.speed, 0.001);
		var t = Clock.t;
		Run("500 Time=-1");
		Assert.Equal(-10, Clock.speed);
		Assert.True(Clock.t < t);
	}

	[Fact]
	public void PlatformsFollowTheClockOrRealTime() {
		Play("level1", "50 Time=-1");
		foreach (var platform in Engine.objects.Where(o => o.name == "Platform")) {
			var t = (platform.GetComponent(typeof(PeriodicPlatformWave)) as PeriodicPlatformWave).uncontrolled ? Clock.time : Clock.t;
			var position = platform.transform.position;
			// The expected height is 4.5 plus 4 times a sine with period 8 in t, shifted by x / 8;
			// the uncontrolled platform uses the clock's time instead of t.
			Assert.Equal(4.5 + 4 * Math.Sin((position.x / 8 + t) / 8 * 2 * Math.PI), position.y, 0.001);
		}
	}

	[Fact]
	public void SpinnersTurnOrSwingWithTheClock() {
		Play("level1", "150");
		foreach (var spinner in Engine.objects.Where(o => o.name == "Spinner")) {
			var sineWave = (spinner.GetComponent(typeof(PeriodicRotation)) as PeriodicRotation).sineWave;
			// A sine-wave spinner swings up to 90 degrees either way; the other turns a full -360
			// degrees per 8 units of t.
			Assert.Equal(sineWave ? Math.Sin(Clock.t / 8 * 2 * Math.PI) * 90 : -Clock.t / 8 * 360, spinner.transform.localEulerAngles.z, 0.001);
		}
	}

	[Fact]
	public void MusicPitchEqualsTheClockSpeed() {
		Play("level1", "60 Time=-1");
		Assert.Equal(Clock.speed, Find<AudioSource>("PeriodManager").pitch);
	}

	[Fact]
	public void LabelsChangeColourAndLoadTheirScene() {
		Play("mainMenu", "Play Enter");
		var button = Find<MenuButton>("Play");
		var text = Find<GUIText>("Play");
		Assert.Equal(button.pressColour, text.color);
		Run("Play Down");
		Assert.Equal(button.downColour, text.color);
		Run("Play Exit");
		Assert.Equal(button.defaultColour, text.color);
		Run("Play Up");
		Assert.Equal("level1", Application.loadedLevelName);
	}

	[Fact]
	public void LastSceneWinsUnknownSceneIsRefusedQuitEnds() {
		Play("deathScreen");
		StaticState.lastScene = "level2";
		Find<MenuButton>("Retry").targetScene = "mainMenu";
		Run("Retry Up");
		Assert.Equal("level2", Application.loadedLevelName);
		var log = Play("mainMenu");
		// An unknown target is refused by LoadLevel, which logs the name and leaves the menu
		// loaded.
		Find<MenuButton>("Play").targetScene = "nowhere";
		Run("Play Up");
		Assert.Equal("mainMenu", Application.loadedLevelName);
		Assert.Contains("nowhere", log.ToString());
		Run("Quit Up");
		Assert.False(Engine.running);
	}

	[Fact]
	public void RunningIsCappedTurnsAndStopsByDrag() {
		Play("level1", "10 Horizontal=1");
		Assert.Equal(Player.moveSpeed, Player.rigidbody.velocity.x);
		Assert.True(Player.transform.position.x > 0 && Player.animator.bools["moving"]);
		Run("1 Horizontal=-1", "1");
		Assert.Equal(-1, Player.transform.localScale.x);
		var speed = Player.rigidbody.velocity.x;
		Run("1");
		Assert.Equal(speed * Player.moveDrag, Player.rigidbody.velocity.x);
	}

	[Fact]
	public void JumpIsCappedOnReleaseAndRefusedInTheAir() {
		Play("level1", "1 Jump");
		Assert.Equal(Player.jumpVelocity, Player.rigidbody.velocity.y);
		// With no Jump on this line, held is empty while heldLastFrame still has Jump, so
		// GetButtonUp is true and the rise is cut to minJumpVelocity.
		Run("1");
		Assert.Equal(Player.minJumpVelocity, Player.rigidbody.velocity.y);
		// Jump counts as pressed again, since the last frame held nothing, but in the air it must
		// not restore the jump velocity.
		Run("1 Jump");
		Assert.True(Player.rigidbody.velocity.y < Player.minJumpVelocity);
		Assert.True(Player.animator.bools["jumping"]);
	}

	[Fact]
	public void CameraClosesTheGapByElasticStrength() {
		Play("level1", "20 Horizontal=1");
		var camera = GameObject.Find("Camera").transform;
		var x = camera.position.x;
		Run("1 Horizontal=1");
		// Program sets elasticStrength to 0.1, so each frame the camera closes a tenth of the gap
		// to the player's x.
		Assert.Equal(x + (Player.transform.position.x - x) * 0.1, camera.position.x, 0.0001);
	}

	[Fact]
	public void ASpinnerKillsAndRetryReloadsTheLevel() {
		var log = Play("level1", "50 Horizontal=1");
		Assert.Contains("Deaded", log.ToString());
		Assert.True(Player.rigidbody.velocity.y > 0);
		Run("50");
		Assert.Equal("deathScreen", Application.loadedLevelName);
		Run("Retry Up");
		Assert.Equal("level1", Application.loadedLevelName);
	}

	[Fact]
	public void OnlyAGroundPlatformCrushesThePlayer() {
		var log = Play("level1", "50 Horizontal=-1");
		Assert.DoesNotContain("Crushed", log.ToString());
		Run("300");
		Assert.Contains("Deaded", log.ToString());
		Assert.Contains("Crushed", log.ToString());
	}

	[Fact]
	public void OnlyThePlayerReachesTheGoalThenTheNextLevel() {
		Play("level1", "30");
		Assert.Equal("level1", Application.loadedLevelName);
		Run("160 Horizontal=-1");
		Assert.Equal("continueScreen", Application.loadedLevelName);
		Run("Continue Up");
		Assert.Equal("level2", Application.loadedLevelName);
	}

	[Fact]
	public void EscapeLoadsTheMainMenu() {
		// In the stub, GetKeyDown(KeyCode.Escape) checks the held button named Escape, so this
		// line presses the key.
		Play("level1", "1 Escape");
		Assert.Equal("mainMenu", Application.loadedLevelName);
	}
}
