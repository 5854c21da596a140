// Stand-in for the analytics web server: takes the game's POST through http_proxy, keeps each "json" record, answers with the count kept.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Collector {
	public static class Program {
		// Usage: Collector PORT FILE. Each record is appended to FILE as one line.
		public static void Main (string[] args) {
			int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
			string file = args.Length > 1 ? args[1] : "records.txt";
			TcpListener listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Console.WriteLine("collector listening on 127.0.0.1:" + port + ", records in " + Path.GetFullPath(file));
			while (true) {
				using (TcpClient client = listener.AcceptTcpClient()) {
					try {
						serve(client.GetStream(), file);
					} catch (IOException e) {
						Console.WriteLine("bad request: " + e.Message);
					}
				}
			}
		}

		private static void serve (NetworkStream stream, string file) {
			string head = readHead(stream);
			string[] lines = head.Split(new[] { "\r\n" }, StringSplitOptions.None);
			string length = lines.Where(l => l.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)).Select(l => l.Substring(15).Trim()).FirstOrDefault();
			byte[] body = new byte[length == null ? 0 : int.Parse(length)];
			for (int read = 0; read < body.Length; ) {
				int n = stream.Read(body, read, body.Length - read);
				if (n == 0) throw new IOException("body cut short");
				read += n;
			}
			string json = Encoding.UTF8.GetString(body).Split('&').Select(p => p.Split(new[] { '=' }, 2))
				.Where(p => p.Length == 2 && p[0] == "json").Select(p => WebUtility.UrlDecode(p[1])).FirstOrDefault();
			string status, answer;
			if (!lines[0].StartsWith("POST ") || json == null) {
				status = "400 Bad Request";
				answer = "expected a POST with a json field";
			} else {
				File.AppendAllText(file, json.Replace("\n", " ") + "\n");
				status = "200 OK";
				answer = "stored record " + File.ReadAllLines(file).Length;
			}
			Console.WriteLine(lines[0] + " -> " + answer);
			byte[] reply = Encoding.UTF8.GetBytes(answer);
			byte[] header = Encoding.ASCII.GetBytes("HTTP/1.1 " + status + "\r\nContent-Type: text/plain\r\nContent-Length: " + reply.Length + "\r\nConnection: close\r\n\r\n");
			stream.Write(header, 0, header.Length);
			stream.Write(reply, 0, reply.Length);
		}

		private static string readHead (NetworkStream stream) {
			StringBuilder head = new StringBuilder();
			while (!head.ToString().EndsWith("\r\n\r\n")) {
				int b = stream.ReadByte();
				if (b < 0) throw new IOException("connection closed in the request head");
				head.Append((char)b);
			}
			return head.ToString();
		}
	}
}
