// Stand-in for Unity 4's WWW and WWWForm (not the real engine): real HTTP in the background; hosts ending in .example go to the server in GAME_SERVER.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW : IDisposable
	{
		/// <summary>
		/// Every request times out after 5 seconds and then ends with the error "Request timeout".
		/// Unity's WWW has no timeout of its own.
		/// </summary>
		static readonly HttpClient client = new HttpClient(new SocketsHttpHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(5) };
		static readonly List<Task> pending = new List<Task>();

		readonly Task task;
		byte[] data = new byte[0];
		string failure;
		Texture2D image;

		public WWW(string url) : this(url, null, null) { }

		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }

		public WWW(string url, byte[] postData) : this(url, postData, null) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			task = Task.Run(() => Fetch(url, postData, headers));
			lock (pending) { pending.RemoveAll(t => t.IsCompleted); pending.Add(task); }
		}

		public string url { get; private set; }
		public bool isDone { get { return task.IsCompleted; } }
		/// <summary>
		/// Jumps from 0 to 1 only when the task ends, where Unity reports partial download and
		/// upload progress.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public float uploadProgress { get { return isDone ? 1f : 0f; } }
		public string error { get { return isDone ? failure : null; } }
		public byte[] bytes { get { return isDone ? data : new byte[0]; } }
		public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();

		public string text
		{
			get
			{
				byte[] b = bytes;
				int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, skip, b.Length - skip);
			}
		}

		// The downloaded image (Unity's 8x8 placeholder when the data is no image).
		public Texture2D texture
		{
			get
			{
				if (image == null && isDone) { image = new Texture2D(2, 2); image.LoadImage(data); }
				return image ?? new Texture2D(2, 2);
			}
		}

		public void LoadImageIntoTexture(Texture2D tex) { tex.LoadImage(bytes); }

		/// <summary>
		/// Does nothing, so the background request keeps running to its end. In Unity, Dispose
		/// aborts the download and frees its data.
		/// </summary>
		public void Dispose() { }

		// Host side: blocks until every request under way has ended (or the time is up).
		public static void WaitAll(int ms)
		{
			Task[] tasks;
			lock (pending) tasks = pending.ToArray();
			try { Task.WaitAll(tasks, ms); } catch (AggregateException) { }
		}

		// Host side: where a script's URL is really sent.
		public static string Route(string url)
		{
			Uri uri;
			string server = Environment.GetEnvironmentVariable("GAME_SERVER");
			if (string.IsNullOrEmpty(server) || !Uri.TryCreate(url, UriKind.Absolute, out uri)) return url;
			if (!uri.Host.EndsWith(".example", StringComparison.OrdinalIgnoreCase)) return url;
			return server.TrimEnd('/') + uri.PathAndQuery;
		}

		async Task Fetch(string address, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, Route(address));
				if (postData != null)
				{
					request.Content = new ByteArrayContent(postData);
					string type;
					if (headers != null && headers.TryGetValue("Content-Type", out type)) request.Content.Headers.TryAddWithoutValidation("Content-Type", type);
				}
				if (headers != null)
					foreach (KeyValuePair<string, string> h in headers)
						if (h.Key != "Content-Type") request.Headers.TryAddWithoutValidation(h.Key, h.Value);
				using (HttpResponseMessage response = await client.SendAsync(request).ConfigureAwait(false))
				{
					data = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					Dictionary<string, string> got = new Dictionary<string, string>();
					foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers) got[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					foreach (KeyValuePair<string, IEnumerable<string>> h in response.Content.Headers) got[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					responseHeaders = got;
					if ((int)response.StatusCode >= 400) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (TaskCanceledException) { failure = "Request timeout"; }
			catch (Exception e) { failure = e.InnerException != null ? e.InnerException.Message : e.Message; }
		}
	}

	public sealed class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		readonly List<Binary> files = new List<Binary>();
		const string boundary = "----StandInFormBoundary7d0b3f";

		struct Binary
		{
			public string name, file, mime;
			public byte[] data;
		}

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture)); }

		public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, null, null); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents, fileName, null); }

		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			files.Add(new Binary { name = fieldName, data = contents ?? new byte[0], file = fileName ?? fieldName + ".dat", mime = mimeType ?? "application/octet-stream" });
		}

		public Dictionary<string, string> headers
		{
			get
			{
				Dictionary<string, string> h = new Dictionary<string, string>();
				h["Content-Type"] = files.Count == 0 ? "application/x-www-form-urlencoded" : "multipart/form-data; boundary=\"" + boundary + "\"";
				return h;
			}
		}

		// url-encoded fields, or a multipart body when binary data was added.
		public byte[] data
		{
			get
			{
				StringBuilder sb = new StringBuilder();
				if (files.Count == 0)
				{
					foreach (KeyValuePair<string, string> f in fields)
					{
						if (sb.Length > 0) sb.Append('&');
						sb.Append(WebUtility.UrlEncode(f.Key)).Append('=').Append(WebUtility.UrlEncode(f.Value));
					}
					return Encoding.UTF8.GetBytes(sb.ToString());
				}
				List<byte> body = new List<byte>();
				foreach (KeyValuePair<string, string> f in fields)
					body.AddRange(Encoding.UTF8.GetBytes("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + f.Key + "\"\r\nContent-Type: text/plain; charset=\"utf-8\"\r\n\r\n" + f.Value + "\r\n"));
				foreach (Binary b in files)
				{
					body.AddRange(Encoding.UTF8.GetBytes("--" + boundary + "\r\nContent-Disposition: form-data; name=\"" + b.name + "\"; filename=\"" + b.file + "\"\r\nContent-Type: " + b.mime + "\r\n\r\n"));
					body.AddRange(b.data);
					body.AddRange(Encoding.UTF8.GetBytes("\r\n"));
				}
				body.AddRange(Encoding.UTF8.GetBytes("--" + boundary + "--\r\n"));
				return body.ToArray();
			}
		}
	}
}
