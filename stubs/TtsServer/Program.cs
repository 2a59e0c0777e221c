// Stand-in for the speech server that GoogleTextToSpeech names: a GET of translate_tts is answered
// with the words of its q parameter spoken by espeak-ng, as WAV. It listens on 127.0.0.1 only
// (port from the first argument, 8080 unless given); requests reach it as a proxy.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Web;

var listener = new TcpListener(IPAddress.Loopback, args.Length>0 ? int.Parse(args[0]) : 8080);
listener.Start();
Console.WriteLine("listening on " + listener.LocalEndpoint);
while (true) {
	using var client = listener.AcceptTcpClient();
	try {
		var stream = client.GetStream();
		var reader = new StreamReader(stream);
		// Through a proxy the request line carries the whole address.
		var uri = new Uri(new Uri("http://localhost"), reader.ReadLine().Split(' ')[1]);
		while (reader.ReadLine() is string header && header!="") {}
		string words = HttpUtility.ParseQueryString(uri.Query)["q"];
		byte[] body = uri.AbsolutePath=="/translate_tts" && words!=null ? speak(words) : new byte[0];
		string status = body.Length>0 ? "200 OK\r\nContent-Type: audio/wav" : "404 Not Found";
		stream.Write(Encoding.ASCII.GetBytes($"HTTP/1.1 {status}\r\nContent-Length: {body.Length}\r\nConnection: close\r\n\r\n"));
		stream.Write(body);
		Console.WriteLine($"{uri.AbsolutePath} \"{words}\": {body.Length} bytes");
	}
	catch (Exception e) {
		Console.WriteLine("bad request: " + e.Message);
	}
}

static byte[] speak (string words) {
	string file = Path.GetTempFileName();
	Process.Start("espeak-ng", new[] {"-w", file, "--", words}).WaitForExit();
	var wav = File.ReadAllBytes(file);
	File.Delete(file);
	return wav;
}
