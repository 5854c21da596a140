/*
 * Starts the collector as its own process on a free loopback port, points http_proxy at it and
 * checks what the game sends: the user information, one exit report for an uncleared level, the
 * Test component's sample record, and the banner calls. Each instance writes to its own records
 * file, and the variable is cleared afterwards.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The collector runs as the README starts it, and the game reaches it through http_proxy.
/// </summary>
public class ServiceTests : IDisposable {
	private readonly Process collector;
	private readonly string records = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N") + ".txt");

	public ServiceTests () {
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		// Binding port 0 lets the system pick a free port, which is released again so the
		// collector can take it.
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		collector = Process.Start(new ProcessStartInfo("dotnet", "Collector.dll " + port + " " + records) {
			WorkingDirectory = AppContext.BaseDirectory, RedirectStandardOutput = true });
		// The collector prints its first line only after its listener has started, so reading that
		// line keeps the tests from posting too early.
		collector.StandardOutput.ReadLine();
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + port);
	}

	public void Dispose () {
		Environment.SetEnvironmentVariable("http_proxy", null);
		collector.Kill();
	}

	private JsonElement onlyRecord () {
		return JsonDocument.Parse(File.ReadAllLines(records).Single()).RootElement;
	}

	private static void awaitAnswer (Host host, string answer) {
		// Polls up to 500 times, sleeping 10 ms and running one frame each time, which gives the
		// reply about five seconds of real time to arrive and be printed.
		for (int i = 0; i < 500 && !host.printed.Contains(answer); i++) {
			Thread.Sleep(10);
			host.Run("frames 1");
		}
		Assert.Contains(answer, host.printed);
	}

	private static readonly string[] escape = { "press Escape", "frames 1", "release Escape", "frames 45" };

	[Fact]
	public void ActivityAnswersTheUserInformation () {
		new Host();
		UserInfo user = GameManager.User;
		// The expected id is read from /etc/machine-id, so this test needs a host that has that
		// file.
		Assert.Equal(File.ReadAllText("/etc/machine-id").Trim(), user.id);
		Assert.Equal(Environment.MachineName, user.device);
		Assert.Equal(RuntimeInformation.OSDescription, user.os);
		Assert.Equal(TimeZoneInfo.Local.Id, user.location);
		Assert.Equal(typeof(GameManager).Assembly.GetName().Version.ToString(), user.version);
	}

	[Fact]
	public void LeavingTheFirstUnclearedLevelIsReportedOnce () {
		Host host = Host.AtLevel(1);
		host.Run(escape);
		awaitAnswer(host, "stored record 1");
		JsonElement record = onlyRecord();
		Assert.Equal("voy", record.GetProperty("game").GetString());
		Assert.Equal(GameManager.User.id, record.GetProperty("id").GetString());
		Assert.Equal("1", record.GetProperty("exitLevel").GetString());
		Assert.Equal("0", record.GetProperty("exitDeath").GetString());

		host.Run("click Start", "frames 45");
		host.Run(escape);
		// The pause and the extra frames give a second report time to arrive before the test
		// checks that the file still holds only one line.
		Thread.Sleep(300);
		host.Run("frames 5");
		Assert.Single(File.ReadAllLines(records));

		// With no proxy set, leaving the level must still return to the main scene, and no reply
		// may be printed.
		Environment.SetEnvironmentVariable("http_proxy", null);
		host = Host.AtLevel(1);
		host.Run(escape);
		Assert.Contains("scene: main  level: 0", host.State);
		Assert.DoesNotContain("stored record", host.printed);
	}

	[Fact]
	public void TestComponentPostsItsSampleReport () {
		Host host = new Host();
		new GameObject("Test", typeof(Test));
		awaitAnswer(host, "stored record 1");
		JsonElement record = onlyRecord();
		Assert.Equal(9, record.EnumerateObject().Count());
		Assert.Equal("sample_user", record.GetProperty("id").GetString());
		Assert.Equal("4", record.GetProperty("exitLevel").GetString());
	}

	[Fact]
	public void BannerIsCreatedOnceAtStart () {
		Host host = new Host();
		host.Run("click Start", "frames 45");
		// The printed text must equal exactly these two calls, so nothing else, such as a refresh,
		// may have been printed.
		Assert.Equal("AdmobCreate\nAdmobShow\n", host.printed);
	}
}
