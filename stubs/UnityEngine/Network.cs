// Stand-in of Unity's WWW, AssetBundle and Caching: real HTTP requests in the background (placeholder hosts
// "*.example" go to the setting GAME_SERVER_URL), local files read from disk, and asset bundles as JSON files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	/// <summary>
	/// A GET, or a POST when there is a body, made with HttpClient on a background task; a coroutine that yields
	/// it resumes when it is done. A "file://" URL or a plain path is read from disk at once.
	/// </summary>
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient();

		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		volatile bool done;
		byte[] data = new byte[0];
		string failure;
		Texture2D mTexture;
		AssetBundle mAssetBundle;

		public WWW(string url) : this(url, null, null)
		{
		}

		public WWW(string url, byte[] postData) : this(url, postData, null)
		{
		}

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			string file = LocalPath(url);
			if (file != null)
			{
				ReadFile(file);
				return;
			}
			string target = Redirect(url);
			Task.Run(() => SendAsync(target, postData, headers, cancel.Token));
		}

		/// <summary>No cache is kept: the bundle is simply requested.</summary>
		public static WWW LoadFromCacheOrDownload(string url, int version)
		{
			return new WWW(url);
		}

		public string url { get; private set; }

		public override bool keepWaiting
		{
			get { return !done; }
		}

		public bool isDone
		{
			get { return done; }
		}

		public float progress
		{
			get { return done ? 1f : 0f; }
		}

		/// <summary>Null on success; otherwise what went wrong, e.g. "404 Not Found".</summary>
		public string error
		{
			get { return done ? failure : null; }
		}

		public byte[] bytes
		{
			get { return done ? data : new byte[0]; }
		}

		/// <summary>The reply as UTF-8 text, without a byte order mark.</summary>
		public string text
		{
			get
			{
				byte[] b = bytes;
				int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, skip, b.Length - skip);
			}
		}

		/// <summary>A texture of the reply image's size (pixels blank: images are not decoded).</summary>
		public Texture2D texture
		{
			get
			{
				if (!done)
					return null;
				if (mTexture == null)
				{
					mTexture = new Texture2D(2, 2);
					if (!mTexture.LoadImage(data))
						mTexture.Resize(8, 8, TextureFormat.RGBA32, false);
				}
				return mTexture;
			}
		}

		public AssetBundle assetBundle
		{
			get
			{
				if (!done)
					return null;
				if (mAssetBundle == null)
					mAssetBundle = AssetBundle.LoadFromMemory(data);
				return mAssetBundle;
			}
		}

		/// <summary>Abandons a request still under way.</summary>
		public void Dispose()
		{
			if (!done)
				cancel.Cancel();
		}

		/// <summary>The file a "file://" URL or a plain path names, or null for a web URL.</summary>
		static string LocalPath(string url)
		{
			if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
				return Uri.TryCreate(url, UriKind.Absolute, out Uri uri) ? uri.LocalPath : url.Substring("file://".Length);
			return url.Contains("://") ? null : url;
		}

		/// <summary>Sends the code's placeholder hosts (*.example) to GAME_SERVER_URL, keeping path and query.</summary>
		internal static string Redirect(string url)
		{
			string server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
			int scheme = url.IndexOf("://", StringComparison.Ordinal);
			if (string.IsNullOrEmpty(server) || scheme < 0)
				return url;
			int start = scheme + 3;
			int end = url.IndexOfAny(new[] { '/', '?', '#' }, start);
			if (end < 0)
				end = url.Length;
			string host = url.Substring(start, end - start);
			host = host.Substring(host.LastIndexOf('@') + 1);
			int colon = host.LastIndexOf(':');
			if (colon >= 0)
				host = host.Substring(0, colon);
			if (!host.EndsWith(".example", StringComparison.OrdinalIgnoreCase))
				return url;
			string rest = url.Substring(end);
			if (rest.Length > 0 && rest[0] != '/')
				rest = "/" + rest;
			return server.TrimEnd('/') + rest;
		}

		void ReadFile(string path)
		{
			try
			{
				data = File.ReadAllBytes(path);
			}
			catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException || e is NotSupportedException)
			{
				failure = "Couldn't open file " + path;
			}
			done = true;
		}

		async Task SendAsync(string target, byte[] postData, Dictionary<string, string> headers, CancellationToken token)
		{
			try
			{
				using (HttpRequestMessage request = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, target))
				{
					if (postData != null)
					{
						request.Content = new ByteArrayContent(postData);
						request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
					}
					if (headers != null)
						foreach (KeyValuePair<string, string> h in headers)
						{
							if (request.Content != null && h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
							{
								request.Content.Headers.Remove(h.Key);
								request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
							}
							else
								request.Headers.TryAddWithoutValidation(h.Key, h.Value);
						}
					using (HttpResponseMessage response = await client.SendAsync(request, token).ConfigureAwait(false))
					{
						data = await response.Content.ReadAsByteArrayAsync(token).ConfigureAwait(false);
						if (!response.IsSuccessStatusCode)
							failure = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (OperationCanceledException) when (token.IsCancellationRequested)
			{
				failure = "Request aborted";
			}
			catch (Exception e)
			{
				failure = e.GetBaseException().Message;
			}
			done = true;
		}
	}

	/// <summary>
	/// An asset bundle: a JSON object mapping each asset name to its text (an object or array value is taken as
	/// its JSON text). A TextAsset is that text; other types are read by Resources.Loaders from a copy of the
	/// text in a temporary file named after the asset.
	/// </summary>
	public sealed class AssetBundle : Object
	{
		readonly Dictionary<string, string> entries = new Dictionary<string, string>();
		readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();
		string tempDir;
		bool unloaded;

		AssetBundle()
		{
		}

		/// <summary>Opens a bundle from its file's bytes; null when they are not a bundle.</summary>
		public static AssetBundle LoadFromMemory(byte[] binary)
		{
			AssetBundle bundle = new AssetBundle();
			if (binary == null)
				return null;
			try
			{
				int skip = binary.Length >= 3 && binary[0] == 0xEF && binary[1] == 0xBB && binary[2] == 0xBF ? 3 : 0;
				using (JsonDocument doc = JsonDocument.Parse(new ReadOnlyMemory<byte>(binary, skip, binary.Length - skip)))
				{
					if (doc.RootElement.ValueKind != JsonValueKind.Object)
						throw new JsonException("not an object");
					foreach (JsonProperty p in doc.RootElement.EnumerateObject())
						bundle.entries[p.Name] = p.Value.ValueKind == JsonValueKind.String ? p.Value.GetString() : p.Value.GetRawText();
				}
			}
			catch (JsonException)
			{
				Debug.LogError("The AssetBundle can't be loaded: its data is not a bundle.");
				return null;
			}
			return bundle;
		}

		public T LoadAsset<T>(string name) where T : Object
		{
			return LoadAsset(name, typeof(T)) as T;
		}

		/// <summary>Finds the asset by its name, in any case, with or without its extension.</summary>
		public Object LoadAsset(string name, Type type)
		{
			if (unloaded || name == null)
				return null;
			string key = entries.Keys.FirstOrDefault(k => k == name)
				?? entries.Keys.FirstOrDefault(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase))
				?? entries.Keys.FirstOrDefault(k => string.Equals(Path.GetFileNameWithoutExtension(k), name, StringComparison.OrdinalIgnoreCase))
				?? entries.Keys.FirstOrDefault(k => string.Equals(k, Path.GetFileNameWithoutExtension(name), StringComparison.OrdinalIgnoreCase));
			if (key == null)
				return null;
			if (loaded.TryGetValue((key, type), out Object cached) && cached)
				return cached;
			Object asset = null;
			if (type.IsAssignableFrom(typeof(TextAsset)))
				asset = new TextAsset(entries[key]);
			else
			{
				if (tempDir == null)
					tempDir = Path.Combine(Path.GetTempPath(), "UnityEngineBundles", Guid.NewGuid().ToString("N"));
				Directory.CreateDirectory(tempDir);
				string file = Path.Combine(tempDir, Path.GetFileName(key));
				File.WriteAllText(file, entries[key]);
				foreach (Func<string, Type, Object> loader in Resources.Loaders)
				{
					asset = loader(file, type);
					if (asset != null && type.IsInstanceOfType(asset))
						break;
					asset = null;
				}
			}
			if (asset == null)
				return null;
			asset.name = Path.GetFileNameWithoutExtension(key);
			loaded[(key, type)] = asset;
			return asset;
		}

		/// <summary>Closes the bundle; with true the assets loaded from it are destroyed as well.</summary>
		public void Unload(bool unloadAllLoadedObjects)
		{
			unloaded = true;
			if (unloadAllLoadedObjects)
				foreach (Object o in loaded.Values)
					if (o)
						DestroyImmediate(o);
			loaded.Clear();
			if (tempDir != null && Directory.Exists(tempDir))
				Directory.Delete(tempDir, true);
		}
	}

	/// <summary>No download cache is kept, so it is always ready and cleaning it succeeds.</summary>
	public sealed class Caching
	{
		public static bool ready
		{
			get { return true; }
		}

		public static bool CleanCache()
		{
			return true;
		}
	}
}
