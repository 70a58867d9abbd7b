// Stand-in for the game's server (HTTP): keeps each player's profile files in a folder and serves them on 127.0.0.1.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;

public class GameServer
{
	readonly string folder;
	HttpListener listener;
	Thread thread;

	public string Url { get; private set; }

	public GameServer(string folder)
	{
		this.folder = Path.GetFullPath(folder);
	}

	public void Start()
	{
		Directory.CreateDirectory(Path.Combine(folder, "profiles"));
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int p = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Url = "http://127.0.0.1:" + p + "/";
		listener = new HttpListener();
		listener.Prefixes.Add(Url);
		listener.Start();
		thread = new Thread(Serve) { IsBackground = true };
		thread.Start();
	}

	public void Stop()
	{
		listener.Close();
		thread.Join();
	}

	public void Put(string id, string key, string text)
	{
		string dir = ProfileFolder(id);
		Directory.CreateDirectory(dir);
		File.WriteAllText(Path.Combine(dir, "user_" + key + ".txt"), text);
	}

	void Serve()
	{
		while (true)
		{
			HttpListenerContext context;
			try
			{
				context = listener.GetContext();
			}
			catch (Exception)
			{
				return;
			}
			int status = 200;
			string answer;
			try
			{
				answer = Answer(context.Request, out status);
			}
			catch (Exception e)
			{
				status = 500;
				answer = e.Message;
			}
			byte[] bytes = Encoding.UTF8.GetBytes(answer);
			try
			{
				context.Response.StatusCode = status;
				context.Response.ContentType = "text/plain; charset=utf-8";
				context.Response.ContentLength64 = bytes.Length;
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				context.Response.Close();
			}
			catch (Exception)
			{
				// Stopped (or the client gone) while answering: the request ends unanswered.
			}
		}
	}

	string Answer(HttpListenerRequest request, out int status)
	{
		status = 200;
		var query = request.QueryString;
		string path = Uri.UnescapeDataString(request.Url.AbsolutePath);

		if (query["mode"] == "PATH")
		{
			string dir = ProfileFolder(query["id"] ?? string.Empty);
			if (!Directory.Exists(dir))
				return "-";
			return Url + "profiles/" + Path.GetFileName(dir) + "/";
		}

		if (query["mode"] == "SAVE")
		{
			string body;
			using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
				body = reader.ReadToEnd();
			var form = HttpUtility.ParseQueryString(body);
			foreach (string key in form.AllKeys)
				Put(query["id"] ?? string.Empty, key, form[key]);
			return "ok";
		}

		if (path == "/stat")
		{
			File.AppendAllText(Path.Combine(folder, "stat.txt"), query["line"] + "\n");
			return "ok";
		}

		string file = Path.GetFullPath(Path.Combine(folder, path.TrimStart('/')));
		if (file.StartsWith(folder + Path.DirectorySeparatorChar) && File.Exists(file))
			return File.ReadAllText(file);
		status = 404;
		return "not found";
	}

	string ProfileFolder(string id)
	{
		string name = id.Length == 0 ? "_" : id;
		foreach (char c in id)
		{
			if (!char.IsAsciiLetterOrDigit(c) && c != '_' && c != '-')
			{
				name = "x" + Convert.ToHexString(Encoding.UTF8.GetBytes(id));
				break;
			}
		}
		return Path.Combine(folder, "profiles", name);
	}
}
