// Stands in for the learning-platform server: an HttpListener on 127.0.0.1 that does the OAuth 1.0a steps and
// answers the API methods of the agreed wire protocol from state kept on disk.
//
// Usage:
//   mono Platform.exe --port 8480 [--https-port 8443] --state <dir>
//                     [--seed <dir>]
//   --port <n>            plain http port (default 8480)
//   --https-port <n>      also listen with https on this port; Mono's HttpListener takes the certificate from
//                         ~/.config/.mono/httplistener/<n>.cer and <n>.pvk, installed by trust-cert.sh
//   --state <dir>         folder holding the stand-in's state (created; default ./platform-state)
//   --seed <dir>          folder with users.txt, tokens.txt, schools.txt copied into a new state
//                         (default: the folder of Platform.exe, where the build copies them)
// Paths: /api/2/?fmt=Xml&method=<name> (API), /api/2/oauth1.php/request-token, /app/oauthconsent?oauth_token=..,
// /api/2/oauth1.php/access-token. It runs until killed; "Platform listening" on stdout says it is ready.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace Platform
{
	class Program
	{
		static State state;
		// the one OAuth consumer known, and its secret
		const string consumerKey = "YOUR_OAUTH_PUBLIC_KEY", consumerSecret = "YOUR_OAUTH_SECRET_KEY";
		static readonly Dictionary<string, RequestToken> requestTokens = new Dictionary<string, RequestToken>();

		class RequestToken
		{
			public string Secret, Callback, Verifier;
		}

		static int Main(string[] args)
		{
			int port = 8480, httpsPort = 0;
			string stateDir = "platform-state";
			const string host = "127.0.0.1";
			string seedDir = Path.GetDirectoryName(typeof(Program).Assembly.Location);
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				string v = args[i + 1];
				switch (args[i])
				{
					case "--port": port = int.Parse(v); break;
					case "--https-port": httpsPort = int.Parse(v); break;
					case "--state": stateDir = v; break;
					case "--seed": seedDir = v; break;
					default: Console.Error.WriteLine("Unknown option " + args[i]); return 2;
				}
			}
			if (args.Length % 2 != 0) { Console.Error.WriteLine("Missing value for " + args[args.Length - 1]); return 2; }
			state = new State(stateDir, seedDir);

			var listener = new HttpListener();
			listener.Prefixes.Add("http://" + host + ":" + port + "/");
			if (httpsPort > 0)
				listener.Prefixes.Add("https://" + host + ":" + httpsPort + "/");
			string cert = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ".mono", "httplistener", httpsPort + ".cer");
			if (httpsPort > 0 && !File.Exists(cert))
				Console.Error.WriteLine("No certificate " + cert + " for https: run stubs/Platform/trust-cert.sh " + httpsPort);
			listener.Start();
			Console.WriteLine("Platform listening on http://{0}:{1}/{2}, state {3}", host, port,
				httpsPort > 0 ? " and https://" + host + ":" + httpsPort + "/" : "", Path.GetFullPath(stateDir));
			while (true)
			{
				var context = listener.GetContext();
				ThreadPool.QueueUserWorkItem(_ => Handle(context));
			}
		}

		static void Handle(HttpListenerContext context)
		{
			var req = context.Request;
			string line = req.HttpMethod + " " + req.RawUrl;
			try
			{
				var call = new Call(req);
				int status;
				string type, text;
				lock (state)
					status = Route(call, out type, out text);
				line += " -> " + status;
				Send(context.Response, status, type, text);
			}
			catch (Exception e)
			{
				line += " -> 500 " + e.Message;
				try { Send(context.Response, 500, "text/plain", e.ToString()); } catch { }
			}
			Console.WriteLine(line);
		}

		static void Send(HttpListenerResponse resp, int status, string type, string text)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(text);
			resp.StatusCode = status;
			resp.ContentType = type + "; charset=utf-8";
			if (status == 401)
				resp.AddHeader("WWW-Authenticate", "OAuth realm=\"platform\"");
			resp.ContentLength64 = bytes.Length;
			resp.OutputStream.Write(bytes, 0, bytes.Length);
			resp.OutputStream.Close();
		}

		static int Route(Call call, out string type, out string text)
		{
			type = "text/plain";
			string path = call.Path.TrimEnd('/');
			if (path == "/app/oauthconsent")
				return Consent(call, out type, out text);
			if (path != "/api/2/oauth1.php/request-token" && path != "/api/2/oauth1.php/access-token" && path != "/api/2")
			{
				text = "Not found: " + call.Path;
				return 404;
			}

			// every other path is signed: consumer first, then the token it names
			if (call.OAuth("oauth_consumer_key") != consumerKey)
				return Refuse("Unknown consumer", out text);
			string token = call.OAuth("oauth_token") ?? "", tokenSecret = "";
			RequestToken requestToken = null;
			if (path == "/api/2/oauth1.php/request-token")
			{
				if (token != "")
					return Refuse("A request token is asked for with the consumer only", out text);
			}
			else if (path == "/api/2/oauth1.php/access-token")
			{
				if (!requestTokens.TryGetValue(token, out requestToken))
					return Refuse("Unknown request token", out text);
				tokenSecret = requestToken.Secret;
			}
			else if ((tokenSecret = state.AccessTokenSecret(token)) == null)
				return Refuse("Unknown access token", out text);
			string fault = OAuth1.Check(call, consumerSecret, tokenSecret);
			if (fault != null)
				return Refuse(fault, out text);

			if (path == "/api/2/oauth1.php/request-token")
			{
				string callback = call.OAuth("oauth_callback");
				if (string.IsNullOrEmpty(callback))
					return Refuse("oauth_callback is missing", out text);
				token = NewKey();
				requestTokens[token] = new RequestToken { Secret = NewKey(), Callback = callback };
				type = "application/x-www-form-urlencoded";
				text = "oauth_token=" + OAuth1.Encode(token) + "&oauth_token_secret=" + OAuth1.Encode(requestTokens[token].Secret)
					+ "&oauth_callback_confirmed=true";
				return 200;
			}
			if (path == "/api/2/oauth1.php/access-token")
			{
				if (requestToken.Verifier == null || call.OAuth("oauth_verifier") != requestToken.Verifier)
					return Refuse("Wrong or missing oauth_verifier", out text);
				requestTokens.Remove(token);
				string key = NewKey(), secret = NewKey();
				state.AddAccessToken(key, secret);
				type = "application/x-www-form-urlencoded";
				text = "oauth_token=" + OAuth1.Encode(key) + "&oauth_token_secret=" + OAuth1.Encode(secret);
				return 200;
			}
			type = "text/xml";
			text = Methods.Run(call.Query("method") ?? "", call, state).ToXml(call.Parameters);
			return 200;
		}

		// The user authorisation page: seeing it stands for the user agreeing; it shows the verifier.
		static int Consent(Call call, out string type, out string text)
		{
			RequestToken rt;
			string token = call.Query("oauth_token") ?? "";
			if (!requestTokens.TryGetValue(token, out rt))
			{
				type = "text/plain";
				return Refuse("Unknown request token", out text);
			}
			if (rt.Verifier == null)
				rt.Verifier = NewKey().Substring(0, 8);
			type = "text/html";
			var html = new StringBuilder("<!DOCTYPE html><html><head><title>Authorise application</title></head><body>");
			html.Append("<p>Access granted. Verifier: <span id=\"verifier\">" + rt.Verifier + "</span></p>");
			if (rt.Callback != "oob")
			{
				string url = rt.Callback + (rt.Callback.Contains("?") ? "&" : "?") + "oauth_token=" + OAuth1.Encode(token)
					+ "&oauth_verifier=" + OAuth1.Encode(rt.Verifier);
				html.Append("<p><a id=\"callback\" href=\"" + System.Security.SecurityElement.Escape(url) + "\">Continue</a></p>");
			}
			text = html.Append("</body></html>").ToString();
			return 200;
		}

		static int Refuse(string why, out string text)
		{
			text = "OAuth refused: " + why;
			return 401;
		}

		static string NewKey()
		{
			return Guid.NewGuid().ToString("N");
		}
	}
}
