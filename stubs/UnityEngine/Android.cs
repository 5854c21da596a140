// Stand-in for the game's Android activity: answers getInformation from this machine and prints the AdMob banner calls.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.Json;

namespace UnityEngine {
	public class AndroidJavaObject {
		/// <summary>Calls the activity's method of that name.</summary>
		public void Call (string methodName, params object[] args) {
			if (methodName == "getInformation") {
				// The activity answers through UnitySendMessage(object, method, json).
				GameObject target = GameObject.Find((string)args[0]);
				if (target != null) target.SendMessage((string)args[1], information());
			} else {
				// The AdMob banner service is not rebuilt: each call is printed.
				Console.WriteLine(methodName);
			}
		}

		private static string information () {
			string id = File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;
			return JsonSerializer.Serialize(new {
				id = id,
				device = Environment.MachineName,
				os = RuntimeInformation.OSDescription,
				location = TimeZoneInfo.Local.Id,
				version = typeof(AndroidJavaObject).Assembly.GetName().Version.ToString()
			});
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass (string className) {}

		/// <summary>UnityPlayer.currentActivity is the game's one activity.</summary>
		public T GetStatic<T> (string fieldName) where T : AndroidJavaObject, new () { return new T(); }
	}
}
