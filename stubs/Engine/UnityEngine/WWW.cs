// Stand-in for the engine's web requests over real HTTP (and file paths), and for asset bundles
// opened from packs made of plain files.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable, IPolledYield
	{
		static readonly HttpClient _client = new HttpClient();
		readonly Task _task;
		byte[] _bytes = new byte[0];
		string _error;
		readonly Dictionary<string, string> _headers = new Dictionary<string, string>();
		readonly bool _upload;

		public WWW(string url) : this(url, null, null) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			_upload = postData != null;
			_task = Task.Run(async () =>
			{
				try
				{
					if (url.StartsWith("file://"))
					{
						_bytes = File.ReadAllBytes(url.Substring(7));
						return;
					}
					HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
					if (postData != null)
					{
						request.Content = new ByteArrayContent(postData);
						if (headers != null)
							foreach (KeyValuePair<string, string> h in headers)
								if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value)) request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
					HttpResponseMessage response = await _client.SendAsync(request);
					_bytes = await response.Content.ReadAsByteArrayAsync();
					// Only this STATUS line is ever stored, so responseHeaders never holds the
					// response's own headers, which Unity's WWW also returns.
					_headers["STATUS"] = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
					if (!response.IsSuccessStatusCode) _error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
				catch (Exception e)
				{
					_error = e.GetBaseException().Message;
				}
			});
		}

		public bool isDone { get { return _task.IsCompleted; } }

		/// <summary>
		/// Jumps from 0 to 1 when the task completes, unlike Unity's WWW, which reports the
		/// fraction downloaded so far.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }

		public float uploadProgress { get { return isDone || !_upload ? 1f : 0f; } }

		public string error { get { return isDone ? _error : null; } }

		public byte[] bytes { get { return isDone ? _bytes : new byte[0]; } }

		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		public Dictionary<string, string> responseHeaders { get { return _headers; } }

		public Texture2D textureNonReadable
		{
			get
			{
				Texture2D texture = new Texture2D(8, 8, TextureFormat.ARGB32, false);
				texture.LoadImage(bytes);
				return texture;
			}
		}

		/// <summary>
		/// Does nothing here, so a running request goes on; Unity's Dispose aborts a download still
		/// in progress and frees its data.
		/// </summary>
		public void Dispose() { }
	}

	// A pack is a zip file. The first line of its entry "main.txt" names the main asset: an entry,
	// whose file is the main asset itself, or a component type, whose array fields take the pack's
	// other entries under a folder of the field's name and whose other fields take the values of the
	// following "field=value" lines.
	public class AssetBundle : Object
	{
		Object _mainAsset;

		public Object mainAsset { get { return _mainAsset; } }

		public static AssetBundle CreateFromFile(string path)
		{
			if (!File.Exists(path)) return null;
			AssetBundle bundle = new AssetBundle { name = Path.GetFileName(path) };
			try
			{
				using (ZipArchive zip = ZipFile.OpenRead(path))
				{
					ZipArchiveEntry main = zip.GetEntry("main.txt");
					if (main == null) return bundle;
					string[] lines = Read(main).Split('\n');
					string what = lines[0].Trim();
					ZipArchiveEntry file = zip.GetEntry(what);
					bundle._mainAsset = file != null ? Asset(file, typeof(Object)) : Holder(zip, what, lines);
				}
			}
			catch (InvalidDataException)
			{
				return null;
			}
			return bundle;
		}

		/// <summary>
		/// The argument is ignored and only the bundle is marked destroyed; in Unity, true also
		/// destroys the objects already loaded from the bundle.
		/// </summary>
		public void Unload(bool unloadAllLoadedObjects) { _destroyed = true; }

		static Object Holder(ZipArchive zip, string typeName, string[] lines)
		{
			Type type = null;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				if ((type = a.GetType(typeName)) != null) break;
			if (type == null) return null;
			GameObject holder = null;
			Runtime.BuildAsset(() =>
			{
				holder = new GameObject(typeName);
				Component c = holder.AddComponent(type);
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				{
					if (!f.FieldType.IsArray) continue;
					Type element = f.FieldType.GetElementType();
					List<ZipArchiveEntry> entries = new List<ZipArchiveEntry>();
					foreach (ZipArchiveEntry e in zip.Entries)
						if (e.FullName.StartsWith(f.Name + "/") && e.Name != "") entries.Add(e);
					entries.Sort((a, b) => string.CompareOrdinal(a.FullName, b.FullName));
					Array items = Array.CreateInstance(element, entries.Count);
					for (int i = 0; i < entries.Count; i++) items.SetValue(Asset(entries[i], element), i);
					f.SetValue(c, items);
				}
				for (int i = 1; i < lines.Length; i++)
				{
					int eq = lines[i].IndexOf('=');
					if (eq < 0) continue;
					FieldInfo f = type.GetField(lines[i].Substring(0, eq).Trim(), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
					if (f != null) f.SetValue(c, Convert.ChangeType(lines[i].Substring(eq + 1).Trim(), f.FieldType, System.Globalization.CultureInfo.InvariantCulture));
				}
			});
			return holder;
		}

		// A text file becomes a text asset, an image a texture, a prefab the host's prefab of its name.
		static Object Asset(ZipArchiveEntry entry, Type wanted)
		{
			string name = Path.GetFileNameWithoutExtension(entry.Name);
			string ext = Path.GetExtension(entry.Name).ToLowerInvariant();
			byte[] data;
			using (Stream s = entry.Open())
			using (MemoryStream ms = new MemoryStream())
			{
				s.CopyTo(ms);
				data = ms.ToArray();
			}
			if (ext == ".png" || ext == ".jpg" || typeof(Texture).IsAssignableFrom(wanted))
			{
				Texture2D texture = new Texture2D(2, 2, TextureFormat.ARGB32, false);
				texture.LoadImage(data);
				texture.name = name;
				return texture;
			}
			if (ext == ".prefab" || wanted == typeof(GameObject))
			{
				GameObject prefab = Runtime.LoadPrefab(name);
				if (prefab == null) Runtime.BuildAsset(() => prefab = new GameObject(name));
				return prefab;
			}
			return new TextAsset(name, data);
		}

		static string Read(ZipArchiveEntry entry)
		{
			using (StreamReader r = new StreamReader(entry.Open())) return r.ReadToEnd();
		}
	}
}
