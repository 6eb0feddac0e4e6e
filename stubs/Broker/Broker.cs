// STAND-IN for a VOEvent broker: a TCP server bound to 127.0.0.1 that frames each message as a
// 4-byte big-endian length and UTF-8 text, sends role="iamalive" heartbeats, prints each reply it
// reads (its role: imalive or ack), and sends the VOEvent files it is given.
//   mono Broker.exe [port (8099)] [heartbeat seconds (60)] [file ...]
// Console commands: send <file>, beat, quit.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

class Broker
{
	static NetworkStream s_Stream;
	static readonly object s_Lock = new object();

	static void Send(string text, string what)
	{
		lock (s_Lock)
		{
			if (s_Stream == null) { Console.WriteLine("no receiver connected"); return; }
			byte[] body = Encoding.UTF8.GetBytes(text);
			byte[] len = BitConverter.GetBytes(IPAddress.HostToNetworkOrder(body.Length));
			try
			{
				s_Stream.Write(len, 0, 4);
				s_Stream.Write(body, 0, body.Length);
				Console.WriteLine("sent " + what + " (" + body.Length + " bytes)");
			}
			catch (Exception e) { Console.WriteLine("send failed: " + e.Message); }
		}
	}

	static void Beat()
	{
		Send("<?xml version='1.0' encoding='UTF-8'?>\n<trn:Transport role=\"iamalive\" version=\"0.1\" "
			+ "xmlns:trn=\"http://www.telescope-networks.org/xml/Transport/v0.1\">\n<Origin>ivo://localhost/broker</Origin>\n<TimeStamp>"
			+ DateTime.UtcNow.ToString("s") + "</TimeStamp>\n</trn:Transport>\n", "heartbeat");
	}

	static bool ReadFully(NetworkStream ns, byte[] buf, int n)
	{
		for (int got = 0; got < n; )
		{
			int r = ns.Read(buf, got, n - got);
			if (r == 0) return false;
			got += r;
		}
		return true;
	}

	// Reads the receiver's replies on one connection and prints their role.
	static void Replies(TcpClient client)
	{
		NetworkStream ns = client.GetStream();
		byte[] len = new byte[4];
		try
		{
			while (ReadFully(ns, len, 4))
			{
				byte[] body = new byte[IPAddress.NetworkToHostOrder(BitConverter.ToInt32(len, 0))];
				if (!ReadFully(ns, body, body.Length)) break;
				Match m = Regex.Match(Encoding.UTF8.GetString(body), "role=\"([^\"]*)\"");
				Console.WriteLine("reply: " + (m.Success ? m.Groups[1].Value : "(no role)") + " (" + body.Length + " bytes)");
			}
		}
		catch (Exception) { }
		Console.WriteLine("receiver disconnected");
	}

	static void Main(string[] args)
	{
		int port = (args.Length > 0) ? int.Parse(args[0]) : 8099;
		int beat = (args.Length > 1) ? int.Parse(args[1]) : 60;
		TcpListener listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Console.WriteLine("Broker listening on 127.0.0.1:" + port + ", heartbeat every " + beat + " s");
		new Thread(() =>
		{
			while (true)
			{
				TcpClient c = listener.AcceptTcpClient();
				Console.WriteLine("receiver connected from " + c.Client.RemoteEndPoint);
				lock (s_Lock) s_Stream = c.GetStream();
				new Thread(() => Replies(c)) { IsBackground = true }.Start();
				for (int i = 2; i < args.Length; i++)
					Send(File.ReadAllText(args[i]), args[i]);
			}
		}) { IsBackground = true }.Start();
		new Thread(() => { while (true) { Thread.Sleep(beat * 1000); Beat(); } }) { IsBackground = true }.Start();

		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line == "quit") break;
			else if (line == "beat") Beat();
			else if (line.StartsWith("send "))
			{
				string f = line.Substring(5).Trim();
				if (File.Exists(f)) Send(File.ReadAllText(f), f);
				else Console.WriteLine("no such file: " + f);
			}
			else if (line != "") Console.WriteLine("commands: send <file>, beat, quit");
		}
	}
}
