/*
 * Plays levels through Host by typed commands and checks the runner and the blocks by position and
 * flags after given numbers of frames. Together the tests cover movement, keys and touch buttons,
 * hazards, items, saving a clear and moving on to the next level.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PlayTests {
	[Fact]
	public void RunnerRunsFallsOffTheLedgeAndStopsAtTheWall () {
		Host host = new Host(started: false);
		host.Run("frames 5");
		Assert.Equal(-5.5f, host.Runner.transform.position.y);
		host.Run("frames 325");
		// After 330 frames in all, the runner is expected to rest against the wall still facing
		// right with zero horizontal speed, so the wall stops it and does not turn it round.
		Assert.Equal(new Vector3(12.5f, -7.5f, 0), host.Runner.transform.position);
		Assert.True(host.Runner.IsGround);
		Assert.Equal(1, host.Runner.Direction);
		Assert.Equal(0f, host.Runner.physics.velocity.x);
	}

	[Fact]
	public void KeysSteerAndJumpFromTheGroundOnly () {
		Host host = Host.AtLevel(1);
		// Each key is held for exactly one frame, which is expected to be enough to change the
		// direction.
		host.Run("press LeftArrow", "frames 1", "release LeftArrow");
		Assert.Equal(-1, host.Runner.Direction);
		host.Run("press RightArrow", "frames 1", "release RightArrow");
		Assert.Equal(1, host.Runner.Direction);
		host.Run("press Space", "frames 1", "release Space", "frames 5");
		Assert.False(host.Runner.IsGround);
		Assert.True(host.Runner.transform.position.y > -7);
		float falling = host.Runner.physics.velocity.y;
		host.Run("press Space", "frames 1", "release Space");
		// A lower vertical speed means the runner is still falling, so a press in the air is
		// expected to give no upward push.
		Assert.True(host.Runner.physics.velocity.y < falling);

		host = Host.AtLevel(2);
		// In level 2, only a jump started once x reaches -8.5 is expected to carry the runner to
		// the goal with no deaths.
		host.Until(() => host.Runner.transform.position.x >= -8.5f);
		host.Run("press Space", "frames 1", "release Space");
		host.Until(() => host.Runner.IsFinish);
		Assert.Equal(0, host.Runner.DeathCount);
	}

	[Fact]
	public void TouchButtonsSteerAndJump () {
		Host host = Host.AtLevel(1);
		// touch adds a touch at the button's screen point and untouch clears every touch, so each
		// button is held for exactly two frames.
		host.Run("touch Left", "frames 2", "untouch", "frames 2");
		Assert.Equal(-1, host.Runner.Direction);
		host.Run("touch Right", "frames 2", "untouch", "frames 2");
		Assert.Equal(1, host.Runner.Direction);
		host.Run("touch Jump", "frames 5", "untouch");
		Assert.False(host.Runner.IsGround);
		Assert.True(host.Runner.transform.position.y > -7);
	}

	[Fact]
	public void SwitchOpensTheGoalWhichSavesTheClearAndMovesOn () {
		Host host = new Host(new System.Collections.Generic.Dictionary<int, int> { { 1, 5 } });
		host.Run("click 1", "frames 45");
		FinishSwitch finishSwitch = host.Block<FinishSwitch>();
		host.Until(() => host.Runner.transform.position.x > 6);
		// Passing x 6 before the switch is on is expected not to finish the level.
		Assert.False(host.Runner.IsFinish);
		host.Until(() => finishSwitch.ON);
		Assert.Equal(new Color(1, 100.0f / 255.0f, 110.0f / 255.0f, 1), finishSwitch.sprite.color);
		host.Run("frames 2");
		// Two frames after the switch turns on, the runner is expected to face left, so it reaches
		// the goal on the way back, below x 6.
		Assert.Equal(-1, host.Runner.Direction);
		host.Until(() => host.Runner.IsFinish);
		Assert.True(host.Runner.transform.position.x < 6);
		host.Run("frames 70");
		Assert.Contains("scene: game  level: 2", host.State);
		Assert.Equal(0, ES2.LoadDictionary<int, int>("ClearLevelInfo")[1]);

		host = new Host(Host.Cleared(84));
		host.Run("click Continue", "frames 45");
		host.Until(() => host.State.Contains("scene: main  level: 0"));
		Assert.Contains("UI: shown", host.State);
		host = new Host(saves: Application.persistentDataPath);
		// A new Host that reads the same save folder shows level 85 starred with no lock mark, so
		// the clear is expected to be kept on disk and not only in memory.
		Assert.Contains("| 85 [ff9900]★ |", host.Levels);
	}

	[Fact]
	public void SawKillsTheRunnerAndDeathResetsTheLevel () {
		Host host = Host.AtLevel(2);
		Saw saw = host.Block<Saw>();
		float least = 0, most = -10;
		// Records the saw's leftmost and rightmost x until the first death; the expected range is
		// about -6 to -4.5.
		host.Until(() => {
			least = Mathf.Min(least, saw.transform.position.x);
			most = Mathf.Max(most, saw.transform.position.x);
			return host.Runner.DeathCount == 1;
		});
		Assert.InRange(least, -6.6f, -5.4f);
		Assert.InRange(most, -4.6f, -4.4f);
		Assert.Contains("death label: \"death:[ff9900]1\" shown", host.State);
		Assert.InRange(host.Runner.transform.position.x, -12.5f, -12.1f);
		// A death is expected to put the runner back near x -12.3 and the saw back near -5.5.
		Assert.InRange(saw.transform.position.x, -5.6f, -5.4f);
		host.Until(() => host.Runner.DeathCount == 2);
		Assert.Contains("death:[ff9900]2", host.State);
	}

	[Fact]
	public void ItemsTurnFlipAndJumpUntilTheNextDeath () {
		Host host = Host.AtLevel(5);
		host.Until(() => host.Runner.Direction == -1);
		Assert.False(host.Block<Left>().Eatable);
		host.Until(() => host.Runner.Direction == 1);
		Assert.False(host.Block<Right>().Eatable);
		host.Runner.die();
		Assert.True(host.Block<Left>().Eatable && host.Block<Right>().Eatable);

		host = Host.AtLevel(6);
		host.Until(() => host.Runner.IsGround && host.Runner.transform.position.y > 7);
		Assert.True(host.Runner.physics.isReverseGravity);
		// With reversed gravity the runner is expected to stay grounded at exactly 7.5 on every
		// one of these frames.
		for (int i = 0; i < 20; i++) {
			host.Run("frames 1");
			Assert.True(host.Runner.IsGround);
			Assert.Equal(7.5f, host.Runner.transform.position.y);
		}
		host.Run("press Space", "frames 5", "release Space");
		// Holding Space moves the runner below 7, so a jump under reversed gravity goes downward.
		Assert.True(host.Runner.transform.position.y < 7);
		host.Runner.die();
		Assert.False(host.Runner.physics.isReverseGravity);
		Assert.True(host.Block<Gravity>().Eatable);

		host = Host.AtLevel(7);
		host.Until(() => host.Runner.transform.position.x >= -4);
		Assert.True(host.Runner.GetComponent<PlayerContoller>().IsEnableDoubleJump);
		host.Run("press Space", "frames 1", "release Space", "frames 150");
		// A single jump is expected to land near x -1.55, short of the goal; the second press 12
		// frames later is expected to reach it.
		Assert.InRange(host.Runner.transform.position.x, -1.6f, -1.5f);
		host.Runner.die();
		Assert.True(host.Block<DoubleJump>().Eatable);

		host.Until(() => host.Runner.transform.position.x >= -4);
		host.Run("press Space", "frames 1", "release Space", "frames 12", "press Space", "frames 1", "release Space");
		host.Until(() => host.Runner.IsFinish);
	}

	[Fact]
	public void DropFallsAfterASpellAndMoveHCarriesTheRunner () {
		Host host = Host.AtLevel(3);
		Drop[] drops = GameObject.Find("3").GetComponentsInChildren<Drop>();
		host.Until(() => host.Runner.transform.position.x >= -7.5f);
		Assert.All(drops, d => Assert.Equal(-8.5f, d.transform.position.y));
		host.Until(() => host.Runner.transform.position.x >= 0);
		Assert.All(drops, d => Assert.True(d.transform.position.y < -9));
		host.Runner.die();
		Assert.All(drops, d => Assert.Equal(-8.5f, d.transform.position.y));

		host = Host.AtLevel(4);
		MoveH moveH = host.Block<MoveH>();
		host.Until(() => moveH.transform.position.x > -7.4f);
		float gap = moveH.transform.position.x - host.Runner.transform.position.x;
		host.Run("frames 10");
		// The gap between block and runner stays the same to three decimals over 10 frames, so the
		// moving block carries the runner.
		Assert.Equal(gap, moveH.transform.position.x - host.Runner.transform.position.x, 3);
		Assert.Equal(-8.5f, moveH.transform.position.y);
		host.Until(() => host.Runner.transform.position.x > 0);
		Assert.Equal(-3.5f, moveH.transform.position.x);
		Assert.True(host.Runner.IsGround);
	}
}
