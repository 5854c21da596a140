/*
 * Checks parts of the build that need no play: blocks loaded from map XML, the nesting of map
 * objects, the viewport camera, the tiled sprite type and the banner refresh interval. Each test
 * first calls new Player(), which resets the engine and registers the block prefabs that the
 * loader instantiates by name, or calls Engine.Reset() when no prefabs are needed, so no objects
 * or clock carry over from an earlier test.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityPlayer;
using Xunit;

public class BuildTests {
	/// <summary>
	/// Lists a block's properties as name=value strings in their stored order, so each assert
	/// checks both the values and their order.
	/// </summary>
	private static string[] saved (Block block) {
		XMLProperties properties = block.getProperties();
		return Enumerable.Range(0, properties.Length).Select(i => properties[i].name + "=" + properties[i].val).ToArray();
	}

	[Fact]
	public void BlocksGiveBackTheirMapProperties () {
		new Player();
		GameMapTiled tiled = new GameObject("Loader", typeof(GameMapTiled)).GetComponent<GameMapTiled>();
		tiled.loadXML("<map width=\"28\" height=\"18\"><object name=\"Ground\" x=\"3\" y=\"5\" width=\"2\" height=\"1\"/>"
			+ "<object name=\"Finish\" x=\"7\" y=\"4\"/>"
			+ "<object name=\"Saw\" x=\"9\" y=\"2\" width=\"2\" height=\"1\" speed=\"3\" from=\"(-1,0)\" to=\"(2,0)\"/></map>");

		// Only the attributes that the XML gives are expected back: Finish has no width or height,
		// so its list stops after y.
		Assert.Equal(new[] { "name=Ground", "x=3", "y=5", "width=2", "height=1" }, saved(GameObject.Find("Ground").GetComponent<Box>()));
		Assert.Equal(new[] { "name=Finish", "x=7", "y=4" }, saved(GameObject.Find("Finish").GetComponent<Finish>()));
		// Vector attributes are expected back with one decimal, so "(-1,0)" becomes "(-1.0,0.0)".
		Assert.Equal(new[] { "name=Saw", "x=9", "y=2", "width=2", "height=1", "speed=3", "from=(-1.0,0.0)", "to=(2.0,0.0)" },
			saved(GameObject.Find("Saw").GetComponent<Saw>()));
	}

	[Fact]
	public void NestedMapObjectsBecomeChildrenOfTheOpenObject () {
		new Player();
		GameMapTiled tiled = new GameObject("Loader", typeof(GameMapTiled)).GetComponent<GameMapTiled>();
		tiled.loadXML("<map width=\"28\" height=\"18\" ad=\"false\"><object name=\"Ground\" x=\"3\" y=\"5\">"
			+ "<object name=\"Saw\" x=\"1\" y=\"-1\"/></object><object name=\"Finish\" x=\"7\" y=\"4\"/></map>");

		Assert.False(tiled.IsAD);
		Transform ground = GameObject.Find("Ground").transform;
		Assert.Same(ground, GameObject.Find("Saw").transform.parent);
		// The child's map y of -1 is expected as a local y of +1, so the sign of a nested object's
		// y is reversed relative to its parent.
		Assert.Equal(new Vector3(1, 1, 0), GameObject.Find("Saw").transform.localPosition);
		// Finish follows the closing tag of Ground, so it is expected to return to Ground's own
		// parent and not stay nested.
		Assert.Same(ground.parent, GameObject.Find("Finish").transform.parent);
	}

	[Fact]
	public void ViewportFollowsItsCornersOnTheSourceCamera () {
		Engine.Reset();
		Camera source = new GameObject("Main", typeof(Camera)).GetComponent<Camera>();
		source.orthographicSize = 9;
		source.transform.position = new Vector3(0, 0, -10);
		GameObject preview = new GameObject("Preview", typeof(Camera), typeof(UIViewport));
		UIViewport viewport = preview.GetComponent<UIViewport>();
		viewport.sourceCamera = source;
		viewport.topLeft = new GameObject("TopLeft").transform;
		viewport.topLeft.position = new Vector3(-7, 4.5f, 0);
		viewport.bottomRight = new GameObject("BottomRight").transform;
		viewport.bottomRight.position = new Vector3(7, -4.5f, 0);
		viewport.fullSize = 2;

		// The camera is checked only after one frame has run.
		Engine.Frame(Player.FRAME);

		// With orthographic size 9 the source camera shows y from -9 to 9, so corners at 4.5 and
		// -4.5 sit at 0.75 and 0.25 of the height, which gives y 0.25 and height 0.5; the expected
		// x values imply a half-width of 14 units, so -7 maps to 0.25.
		Assert.Equal(new Rect(0.25f, 0.25f, 0.5f, 0.5f), preview.GetComponent<Camera>().rect);
		// The expected size is fullSize 2 times the rect height 0.5.
		Assert.Equal(1f, preview.GetComponent<Camera>().orthographicSize, 4);
	}

	[Fact]
	public void TiledSpriteReportsTiled () {
		Engine.Reset();
		UISprite sprite = new GameObject("Tiles", typeof(UITiledSprite)).GetComponent<UISprite>();
		Assert.Equal(UISprite.Type.Tiled, sprite.type);
	}

	private static string refreshAt (float time) {
		while (Time.time < time) Engine.Frame(0.5f);
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		AdvertisementManager.RefreshBanner();
		Console.SetOut(console);
		return output.ToString();
	}

	[Fact]
	public void BannerRefreshesAtMostOncePerRefreshTime () {
		Engine.Reset();
		AdvertisementManager.init();
		// As in a new program, no refresh has happened yet: the first call only starts the wait.
		typeof(AdvertisementManager).GetField("lastRefreshTime", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0f);
		Assert.Equal("", refreshAt(61));
		Assert.Equal("", refreshAt(120));
		// The wait starts at 61, so 120 is 59 s later and 121.5 is 60.5 s later; the expected
		// output fits a wait of more than 59 s and at most 60.5 s.
		Assert.Equal("AdmobRefresh\n", refreshAt(121.5f));
		Assert.Equal("", refreshAt(122));

		// A clock behind the last refresh starts the wait again.
		Engine.Reset();
		Assert.Equal("", refreshAt(5));
		Assert.Equal("", refreshAt(64));
		Assert.Equal("AdmobRefresh\n", refreshAt(65.5f));
	}
}
