// Stand-in for Unity's WWW and WWWForm: WWW(url, form) posts the form (application/x-www-form-urlencoded)
// over HTTP. The request runs to its end inside the constructor (timeout 5 s), so isDone is true at once and
// runs on simulated time stay deterministic; a coroutine that yields it resumes on its next step.
// When Settings.ScoreoidAddress is set, "https://www.scoreoid.com" at the start of a URL is replaced by it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }

		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
	}

	public class WWW
	{
		const string ScoreoidPrefix = "https://www.scoreoid.com";
		static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(5) };

		public bool isDone { get; private set; }
		public string text { get; private set; }
		public string error { get; private set; }

		public WWW(string url, WWWForm form)
		{
			string address = Settings.ScoreoidAddress;
			if (!string.IsNullOrEmpty(address) && url.StartsWith(ScoreoidPrefix, StringComparison.Ordinal))
				url = address.TrimEnd('/') + url.Substring(ScoreoidPrefix.Length);
			text = "";
			try
			{
				var request = new HttpRequestMessage(HttpMethod.Post, url)
				{
					Content = new FormUrlEncodedContent(form != null ? form.fields : new List<KeyValuePair<string, string>>())
				};
				using (var response = client.Send(request))
				using (var reader = new StreamReader(response.Content.ReadAsStream()))
				{
					text = reader.ReadToEnd();
					if (!response.IsSuccessStatusCode)
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				error = e.Message;
			}
			isDone = true;
		}
	}
}
