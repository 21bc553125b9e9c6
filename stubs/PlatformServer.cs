// Stand-in for the publisher platform's account server, answered in process through Host.Serve at the
// platform URLs. Accounts, sessions, packages and payment logs are kept in memory; every answer is computed
// from the request and that state.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace GARVONO
{
	public class PlatformServer
	{
		public class Account
		{
			public string UserId, UserName, Email, Password, SessionKey, FacebookId;
			public bool IsGuest;
		}

		private static readonly string[] TokenFields = { "s1", "s2", "s3", "lang", "country_id", "game_id" };

		public readonly List<Account> Accounts = new List<Account>();
		/// <summary>Payment steps logged, as "user_id product_id step".</summary>
		public readonly List<string> PaymentLogs = new List<string>();
		/// <summary>The packages that /api/packages lists, each a specialPack_item.</summary>
		public readonly List<Dictionary<string, object>> Packages = new List<Dictionary<string, object>>();
		/// <summary>While true, /system/status answers 503.</summary>
		public bool Maintenance;
		private int nextId = 1;

		/// <summary>Serves a new platform at each base URL (by default the production and test servers).</summary>
		public static PlatformServer Serve(params string[] baseUrls)
		{
			PlatformServer server = new PlatformServer();
			if (baseUrls.Length == 0)
			{
				baseUrls = new[] { "https://api1.platform.example", EvraNexAPIClient.MODIFY_BASE_TESTSERVER_URL };
			}
			foreach (string url in baseUrls)
			{
				Host.Serve(url, server.Handle);
			}
			return server;
		}

		public KeyValuePair<int, string> Handle(string path, Dictionary<string, string> form)
		{
			if (path == "/system/status")
			{
				return Maintenance ? Answer(503, new { status = "maintenance" }) : Answer(200, new { status = "ok" });
			}
			if (path == "/api/account/reqOTK")
			{
				Account user = Session(form);
				return user == null ? Error(104, "Session is not valid.") : Data(new { ota = Guid.NewGuid().ToString("N") });
			}
			if (TokenFields.Any(f => !form.ContainsKey(f)))
			{
				return Answer(400, new { error = new { code = "400", message = "Missing request token." } });
			}
			switch (path)
			{
				case "/api/account/register": return Register(form);
				case "/api/account/login": return Login(form);
				case "/api/account/requestGuestAccount": return Guest();
				case "/api/account/tieAccountByEmail": return Tie(form);
				case "/api/account/fb_connect": return Facebook(form);
				case "/api/packages": return Session(form) == null ? Error(104, "Session is not valid.") : Data(Packages);
				case "/api/payment/transaction": return PaymentLog(form);
				default: return Answer(404, new { error = new { code = "404", message = "Not found." } });
			}
		}

		private KeyValuePair<int, string> Register(Dictionary<string, string> form)
		{
			if (Accounts.Any(a => a.Email == form["email"]))
			{
				return Error(102, "This email is already registered.");
			}
			Account account = Create(form["email"], form["email"], form["password"]);
			return Data(new { username = account.UserName });
		}

		private KeyValuePair<int, string> Login(Dictionary<string, string> form)
		{
			Account account = Accounts.FirstOrDefault(a => a.UserName == form["username"] || a.Email == form["username"]);
			if (account == null || account.Password != form["password"])
			{
				return Error(101, "The user name or password is wrong.");
			}
			return SignIn(account);
		}

		private KeyValuePair<int, string> Guest()
		{
			int id = nextId;
			Account account = Create("guest" + id.ToString("D6"), string.Empty, Guid.NewGuid().ToString("N").Substring(0, 12));
			account.IsGuest = true;
			return Data(new { username = account.UserName, password = account.Password });
		}

		private KeyValuePair<int, string> Tie(Dictionary<string, string> form)
		{
			Account account = Session(form);
			if (account == null) return Error(104, "Session is not valid.");
			if (!account.IsGuest) return Error(103, "This account is not a guest account.");
			if (Accounts.Any(a => a != account && (a.UserName == form["username"] || a.Email == form["email"])))
			{
				return Error(105, "This user name or email is already used.");
			}
			account.UserName = form["username"];
			account.Email = form["email"];
			account.IsGuest = false;
			return Data(new { username = account.UserName, password = account.Password });
		}

		private KeyValuePair<int, string> Facebook(Dictionary<string, string> form)
		{
			Account account = Accounts.FirstOrDefault(a => a.FacebookId == form["fb_id"]);
			if (account == null)
			{
				account = Create("fb" + form["fb_id"], string.Empty, Guid.NewGuid().ToString("N"));
				account.FacebookId = form["fb_id"];
			}
			return SignIn(account);
		}

		private KeyValuePair<int, string> PaymentLog(Dictionary<string, string> form)
		{
			Account account = Session(form);
			if (account == null) return Error(104, "Session is not valid.");
			PaymentLogs.Add(account.UserId + " " + form["product_id"] + " " + form["step"]);
			return Data("ok");
		}

		private Account Create(string userName, string email, string password)
		{
			Account account = new Account { UserId = (nextId++).ToString(), UserName = userName, Email = email, Password = password };
			Accounts.Add(account);
			return account;
		}

		private KeyValuePair<int, string> SignIn(Account account)
		{
			account.SessionKey = Guid.NewGuid().ToString("N");
			return Data(new { user_id = account.UserId, session_key = account.SessionKey, username = account.UserName });
		}

		private Account Session(Dictionary<string, string> form)
		{
			string userId, sessionKey;
			form.TryGetValue("user_id", out userId);
			form.TryGetValue("session_key", out sessionKey);
			return Accounts.FirstOrDefault(a => a.UserId == userId && a.SessionKey != null && a.SessionKey == sessionKey);
		}

		private static KeyValuePair<int, string> Data(object data) { return Answer(200, new { data = data }); }

		private static KeyValuePair<int, string> Error(int code, string message)
		{
			return Answer(400, new { error = new { code = code.ToString(), message = message } });
		}

		private static KeyValuePair<int, string> Answer(int status, object body)
		{
			return new KeyValuePair<int, string>(status, JsonSerializer.Serialize(body));
		}
	}
}
