using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class DebugTests {
	readonly ITestOutputHelper o;
	public DebugTests (ITestOutputHelper o) { this.o = o; }
	[Fact]
	public void Dump () {
		foreach (int k in new[] { 60, 70, 75, 80 })
		foreach (int d in new[] { 8, 12, 16, 20 }) {
			Host h = Host.AtLevel(7);
			h.Run("frames " + k, "press Space", "frames 1", "release Space", "frames " + d, "press Space", "frames 1", "release Space", "frames 40");
			string s1 = h.State.Split('\n')[2];
			h.Run("frames 300");
			o.WriteLine(k + " " + d + " " + s1 + " / " + h.State.Split('\n')[0]);
		}
	}
}
