// Stand-in for the engine's web request (WWW, WWWForm). Requests are answered in process, at once, by the
// server that the host registered with Host.Serve for the start of the URL.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly Dictionary<string, string> fields = new Dictionary<string, string>();
		public void AddField(string fieldName, string value) { fields[fieldName] = value; }
		public void AddField(string fieldName, int i) { fields[fieldName] = i.ToString(); }
	}

	public class WWW : IDisposable
	{
		private static readonly Dictionary<int, string> reasons = new Dictionary<int, string>
		{
			{ 400, "Bad Request" }, { 401, "Unauthorized" }, { 403, "Forbidden" }, { 404, "Not Found" },
			{ 500, "Internal Server Error" }, { 503, "Service Unavailable" }
		};

		public string url { get; private set; }
		public bool isDone { get; private set; }
		public string error { get; private set; }
		public string text { get; private set; }

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			this.url = url;
			text = string.Empty;
			string baseUrl = Host.servers.Keys.Where(url.StartsWith).OrderByDescending(k => k.Length).FirstOrDefault();
			if (baseUrl == null)
			{
				error = "Could not resolve host: " + new Uri(url).Host;
			}
			else
			{
				KeyValuePair<int, string> answer = Host.servers[baseUrl](url.Substring(baseUrl.Length),
					form == null ? new Dictionary<string, string>() : new Dictionary<string, string>(form.fields));
				text = answer.Value ?? string.Empty;
				if (answer.Key >= 400)
				{
					string reason;
					error = answer.Key + " " + (reasons.TryGetValue(answer.Key, out reason) ? reason : "Error");
				}
			}
			// The request is done as soon as the constructor returns, unlike Unity, where a
			// request completes over later frames.
			isDone = true;
		}

		public void Dispose() { }
	}
}
