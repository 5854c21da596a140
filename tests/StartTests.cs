/*
 * Drives the game's menu and level flow end to end through a Host that runs frames, clicks, drags
 * and key presses, then reads back its State and Levels text and the live scene objects. Each test
 * builds a fresh Host, either cold, with a cleared-levels table, or at a chosen level, and that
 * table decides which level buttons appear. Assertions match exact substrings of the state text,
 * so their spacing must match what Host prints.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityPlayer;
using Xunit;

public class StartTests {
	[Fact]
	public void StartUpShowsTheMenuOverMapZero () {
		// With started: false the start-up sequence runs, so the logo exists after 2 frames and is
		// gone after 300 frames in total.
		Host host = new Host(started: false);
		host.Run("frames 2");
		Assert.NotNull(GameObject.Find("Logo(Clone)"));
		host.Run("frames 298");

		Assert.Null(GameObject.Find("Logo(Clone)"));
		Assert.Null(GameObject.Find("Loading"));
		Assert.Equal(1f, GameObject.Find("V").GetComponent<UILabel>().alpha);
		Assert.Equal(1f, GameObject.Find("oshadow").GetComponent<UILabel>().alpha);
		// Every anchor must be active and bound to the main camera once the menu is up.
		Assert.All(GameObject.Find("AnchorList").GetComponent<AnchorList>().anchors, a => {
			Assert.True(a.gameObject.activeSelf);
			Assert.Same(Camera.main, a.uiCamera);
		});
		Assert.Equal(Vector3.zero, GameObject.Find("GameMap").transform.position);
		string state = host.State;
		Assert.Contains("scene: main  level: 0", state);
		Assert.Contains("music: playing  sound: on  music setting: on", state);
		Assert.Contains("UI: shown  intro: shown  start: shown  continue: hidden", state);
		// An empty levels line means no level buttons are listed when nothing is cleared.
		Assert.Contains("levels: \n", state);
	}

	[Fact]
	public void StartSlidesInLevelOne () {
		Host host = new Host();
		// 45 frames is the wait used throughout for a scene switch to finish.
		host.Run("click Start", "frames 45");
		string state = host.State;
		Assert.Contains("scene: game  level: 1", state);
		Assert.Contains("level label: \"level:[0099ff]1\" shown", state);
		Assert.Contains("UI: hidden  intro: hidden", state);
		Assert.Equal(Vector3.zero, GameObject.Find("GameMap").transform.position);
	}

	[Fact]
	public void MapObjectsBecomeTheirPrefabsWhereTheMapPutsThem () {
		Host host = Host.AtLevel(7);
		Assert.Contains("AdmobShow", host.printed);
		// Ground colliders are matched by exact centre and size, so any change to the level 7
		// layout fails these checks.
		Bounds[] grounds = Engine.colliders().Where(c => c.name == "Ground").Select(c => c.bounds).ToArray();
		Assert.Contains(grounds, b => b.center == new Vector3(0, -8.5f, 0) && b.size == new Vector3(28, 1, 1));
		Assert.Contains(grounds, b => b.center == new Vector3(-0.5f, -6.5f, 0) && b.size == new Vector3(1, 3, 1));
		Assert.Equal(new Vector3(-8.5f, -7.5f, 0), host.Block<DoubleJump>().transform.position);
		Assert.Equal(new Vector3(4.5f, -7.5f, 0), host.Block<Finish>().transform.position);
		Assert.Equal(new Vector3(12.5f, -7.5f, 0), host.Block<FinishSwitch>().transform.position);
		Assert.Equal("Player", host.Runner.name);

		// Still in level 7 a minute later, the way back to the menu map refreshes the banner.
		host.Run("frames 3700", "press Escape", "frames 1");
		Assert.EndsWith("AdmobShow\nAdmobRefresh\n", host.printed);

		host = Host.AtLevel(8);
		// Level 8 ends with a hide line instead.
		Assert.EndsWith("AdmobHide\n", host.printed);
	}

	[Fact]
	public void LevelListShowsClearsFromThreeBeforeTheLast () {
		Dictionary<int, int> cleared = Host.Cleared(10);
		// A clear value other than the default is shown as a number, so level 9 reads 4 while the
		// others read ★.
		cleared[9] = 4;
		Host host = new Host(cleared);
		Assert.Contains("start: hidden  continue: shown", host.State);
		// The list starts three before the last clear (10 − 3 = 7), offers 11 as the next playable
		// level and locks the rest of the thirteen slots.
		Assert.Equal("levels: 7 [ff9900]★ | 8 [ff9900]★ | 9 [ff9900]4 | 10 [ff9900]★ | 11 | [locked] | [locked] | [locked] | [locked] | [locked] | [locked] | [locked] | [locked]", host.Levels);

		// Clicking locked level 12 leaves the menu on level 0.
		host.Run("click 12", "frames 45");
		Assert.Contains("scene: main  level: 0", host.State);
		host.Run("click 11", "frames 45");
		Assert.Contains("scene: game  level: 11", host.State);
	}

	[Fact]
	public void ContinueOpensTheLevelAfterTheLastClearedUpTo85 () {
		Host.AtLevel(5);
		// Clears are counted from level 1 up to the first gap.
		Host host = new Host(new Dictionary<int, int> { { 1, 0 }, { 2, 0 }, { 5, 0 } });
		host.Run("click Continue", "frames 45");
		Assert.Contains("scene: game  level: 3", host.State);
		host = new Host(Host.Cleared(85));
		host.Run("click Continue", "frames 45");
		// With 85 cleared, Continue stays on 85 rather than moving on to 86.
		Assert.Contains("scene: game  level: 85", host.State);
	}

	[Fact]
	public void DraggingRecyclesButtonsBetweenLevelOneAndTheToolsSlot () {
		Host host = new Host(Host.Cleared(10));
		LevelButton first = GameObject.Find("Levels").GetComponentsInChildren<LevelButton>().First(b => b.getLevel() == 7);
		// Recycled buttons keep the 35 units between neighbours that the first layout has.
		Action evenlySpaced = () => {
			float[] xs = GameObject.Find("Levels").GetComponentsInChildren<LevelButton>().Select(b => b.transform.localPosition.x).OrderBy(x => x).ToArray();
			// Every gap between sorted neighbours must be exactly 35.
			Assert.All(xs.Skip(1).Zip(xs, (next, x) => next - x), gap => Assert.Equal(35f, gap));
		};
		host.Run("drag -5", "frames 5");
		// Dragging left by 5 moves the button that showed 7 to the far end as 20, and the list
		// then begins at 9.
		Assert.Equal(20, first.getLevel());
		Assert.StartsWith("levels: 9 [ff9900]★ | 10 ", host.Levels);
		evenlySpaced();
		// Dragging right by 60 stops with level 1 as the first button.
		host.Run("drag 60", "frames 5");
		Assert.StartsWith("levels: 1 [ff9900]★ | 2 [ff9900]★ | 3 ", host.Levels);
		evenlySpaced();

		host = new Host(Host.Cleared(85));
		host.Run("drag -40", "frames 5");
		// At the high end the last slot is the tools button after 85, and there are still thirteen
		// slots in all.
		Assert.EndsWith("| 84 [ff9900]★ | 85 [ff9900]★ | [tools]", host.Levels);
		Assert.Equal(13, host.Levels.Split('|').Length);
	}

	[Fact]
	public void EscapeLeavesALevelAndQuitsTheMenu () {
		Host host = new Host(Host.Cleared(2));
		host.Run("click 1", "frames 45", "press Escape", "frames 1", "release Escape", "frames 45");
		string state = host.State;
		Assert.Contains("scene: main  level: 0", state);
		Assert.Contains("UI: shown  intro: shown  start: hidden  continue: shown", state);
		Assert.Contains("levels: 1 [ff9900]★", state);
		Assert.False(host.player.IsQuit);

		host.Run("press Escape", "frames 1");
		// A second Escape, now on the menu, quits the player.
		Assert.True(host.player.IsQuit);
	}

	/// <summary>
	/// Checks that the switches took effect in the menu state, the sprite ids and the NGUI sound
	/// volume, and in whether the finish blocks play audio during level 1.
	/// </summary>
	private static void settingsApply (Host host, bool on) {
		string setting = on ? "on" : "off";
		Assert.Contains("music: " + (on ? "playing" : "stopped") + "  sound: " + setting + "  music setting: " + setting, host.State);
		Assert.Equal(on ? 3 : 0, GameObject.Find("Sound").GetComponent<tk2dSprite>().spriteId);
		Assert.Equal(on ? 1 : 2, GameObject.Find("Music").GetComponent<tk2dSprite>().spriteId);
		Assert.Equal(on ? 1f : 0f, NGUITools.soundVolume);
		host.Run("click Start", "frames 45");
		// Until runs frames until the condition holds, so audio is checked at the moment each
		// sound should start.
		host.Until(() => host.Block<FinishSwitch>().ON);
		Assert.Equal(on, host.Block<FinishSwitch>().audio.isPlaying);
		host.Until(() => host.Runner.IsFinish);
		Assert.Equal(on, host.Block<Finish>().audio.isPlaying);
	}

	[Fact]
	public void SoundAndMusicSwitchesAreSavedAndApplied () {
		Host host = new Host();
		host.Run("click Sound", "click Music", "frames 1");
		settingsApply(host, false);

		// Passing the persistent data path loads the settings saved by the previous Host, which
		// must still be off.
		host = new Host(saves: Application.persistentDataPath);
		Assert.Contains("music: stopped  sound: off  music setting: off", host.State);
		host.Run("click Sound", "click Music", "frames 1");
		settingsApply(host, true);
	}

	[Fact]
	public void FacebookOpensTheStudioPage () {
		Host host = new Host();
		// Run returns the printed output, which here must be the single OpenURL line.
		Assert.Equal("OpenURL https://www.facebook.com/examplestudio\n", host.Run("click Facebook"));
	}
}
