// Stand-in for Unity's WWW and WWWForm: posts url-encoded form data, only through the proxy that http_proxy names.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {
	public class WWWForm {
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField (string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
	}

	public class WWW : IDisposable {
		private readonly Task<string> request;
		private readonly HttpClient client;
		private readonly string failure;

		public WWW (string url, WWWForm form) {
			string proxy = Environment.GetEnvironmentVariable("http_proxy");
			if (string.IsNullOrEmpty(proxy)) {
				// The address in the code is never called directly: with no proxy the post fails at once.
				failure = "no http_proxy set: not sending to " + url;
				return;
			}
			// The stub gives up after ten seconds, which Unity's WWW does not do, since it has no
			// timeout and waits for the server.
			client = new HttpClient(new HttpClientHandler { Proxy = new WebProxy(proxy), UseProxy = true }) { Timeout = TimeSpan.FromSeconds(10) };
			request = post(url, new FormUrlEncodedContent(form.fields));
		}

		private async Task<string> post (string url, HttpContent content) {
			HttpResponseMessage response = await client.PostAsync(url, content).ConfigureAwait(false);
			response.EnsureSuccessStatusCode();
			return await response.Content.ReadAsStringAsync().ConfigureAwait(false);
		}

		public bool isDone { get { return request == null || request.IsCompleted; } }

		public string error {
			get {
				if (failure != null) return failure;
				if (!isDone) return null;
				return request.IsFaulted ? request.Exception.GetBaseException().Message : null;
			}
		}

		public string text { get { return isDone && error == null ? request.Result : string.Empty; } }

		public void Dispose () {
			if (client != null) client.Dispose();
		}
	}
}
