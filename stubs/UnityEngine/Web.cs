// Stands in for Unity's PlayerPrefs (kept in memory, Save() writes a plain file the next run reads)
// and WWW/WWWForm (real HTTP on a background task; a coroutine waits on it until isDone).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static partial class PlayerPrefs
	{
		/// <summary>The file Save() writes and the first use reads.</summary>
		public static string path = Path.Combine(Path.GetTempPath(), "unity_playerprefs.txt");

		static Dictionary<string, int> _store;

		/// <summary>Drops what is in memory: the next use reads the file again, as a new run would.</summary>
		public static void ResetStore () { _store = null; }

		// One line a key: the key escaped, a tab, the value.
		static Dictionary<string, int> Store
		{
			get
			{
				if (_store != null) return _store;
				_store = new Dictionary<string, int>();
				if (File.Exists(path))
					foreach (string line in File.ReadAllLines(path))
					{
						string[] p = line.Split('\t');
						if (p.Length != 2) continue;
						_store[Uri.UnescapeDataString(p[0])] = int.Parse(p[1]);
					}
				return _store;
			}
		}

		public static int GetInt (string key, int defaultValue = 0) => Store.TryGetValue(key, out int v) ? v : defaultValue;
		public static void SetInt (string key, int value) { Store[key] = value; }

		public static void Save ()
		{
			var lines = new List<string>();
			foreach (var kv in Store)
				lines.Add(Uri.EscapeDataString(kv.Key) + "\t" + kv.Value);
			File.WriteAllLines(path, lines);
		}
	}

	public partial class WWWForm
	{
		readonly List<KeyValuePair<string, string>> _fields = new List<KeyValuePair<string, string>>();

		public void AddField (string fieldName, string value) { _fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField (string fieldName, int i) { AddField(fieldName, i.ToString()); }

		/// <summary>The fields as application/x-www-form-urlencoded.</summary>
		internal HttpContent Content () => new FormUrlEncodedContent(_fields);
	}

	/// <summary>GET, or POST of a form, on a background task; isDone once the answer (or the failure) is in.</summary>
	public partial class WWW
	{
		static readonly HttpClient _client = new HttpClient();

		/// <summary>The answer's body; "" on failure.</summary>
		public string text { get; private set; } = "";
		/// <summary>Null on success.</summary>
		public string error { get; private set; }
		volatile bool _done;
		public bool isDone => _done;
		/// <summary>A blank texture: no image is within reach here.</summary>
		public Texture2D texture => new Texture2D(8, 8);

		public WWW (string url) : this(url, null) { }

		public WWW (string url, WWWForm form)
		{
			Task.Run(async () =>
			{
				try
				{
					// Only this machine is within reach here; any other host fails at once.
					if (!new Uri(url).IsLoopback) throw new HttpRequestException("host out of reach: " + url);
					HttpResponseMessage answer = form == null ? await _client.GetAsync(url) : await _client.PostAsync(url, form.Content());
					string body = await answer.Content.ReadAsStringAsync();
					if (answer.IsSuccessStatusCode) text = body;
					else error = (int)answer.StatusCode + " " + answer.ReasonPhrase;
				}
				catch (Exception e) { error = e.Message; }
				_done = true;
			});
		}
	}
}
