using System;
using System.IO;
using System.IO.Compression;
using System.Text;

public class GZIP {
	/// <summary>
	/// Map text is base64 of gzip'd UTF-8 XML; returns the XML.
	/// </summary>
	public static string decompress(string text) {
		using (GZipStream gzip = new GZipStream(new MemoryStream(Convert.FromBase64String(text.Trim())), CompressionMode.Decompress))
		using (StreamReader reader = new StreamReader(gzip, Encoding.UTF8)) {
			return reader.ReadToEnd();
		}
	}
}
