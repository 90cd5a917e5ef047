// Stand-in for the game server. It answers each request with the response of the same name: the
// request's fields copied into same-named response fields, the rest from the data folder
// (data/*.json, a later file adding to an earlier file's answers; values may be given per value of
// a request field), plus any notices the data lists; it has no game rules. It also serves the data
// packs, built from the pack sources that ship in src/Packs, and plain files (profile pictures) from
// src/Packs/www.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using MiniJSON;
using XDR;

public class GameServer
{
	readonly HttpListener _listener = new HttpListener();
	readonly string _packs;
	readonly string _address;
	readonly Dictionary<int, Type> _types = new Dictionary<int, Type>();
	readonly Dictionary<string, Type> _byName = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);

	// Values per response type, as read from data.json; a test may change them.
	public readonly Dictionary<string, object> data;

	// The name of each request received, in order.
	public readonly List<string> received = new List<string>();

	// Each request received, as loaded.
	public readonly List<IMessage> requests = new List<IMessage>();

	// The data is every .json file of the data folder, one object of response types each, then the
	// files of the extra folder beside it that the setting GAME_SERVER_EXTRA names (comma-separated,
	// without .json).
	public GameServer(int port, string dataFolder, string packs)
	{
		data = new Dictionary<string, object>();
		IEnumerable<string> extras = StandIns.Settings.Get("SERVER_EXTRA", "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
			.Select(name => Path.Combine(dataFolder, "..", "extra", name.Trim() + ".json"));
		foreach (string file in Directory.GetFiles(dataFolder, "*.json").OrderBy(f => f, StringComparer.Ordinal).Concat(extras))
			foreach (KeyValuePair<string, object> pair in (Dictionary<string, object>)Json.Deserialize(System.IO.File.ReadAllText(file)))
				data[pair.Key] = data.ContainsKey(pair.Key) ? Merge(data[pair.Key], pair.Value) : pair.Value;
		_packs = packs;
		foreach (Type t in typeof(IMessage).Assembly.GetTypes())
		{
			if (t.IsAbstract || !typeof(IMessage).IsAssignableFrom(t)) continue;
			_types[((IMessage)Activator.CreateInstance(t)).GetID()] = t;
			_byName[t.Name] = t;
		}
		_address = "http://127.0.0.1:" + port;
		_listener.Prefixes.Add(_address + "/");
	}

	// A later file's answer of a response type adds its values to the earlier file's (object by
	// object), and its notices after the earlier ones.
	static object Merge(object earlier, object later)
	{
		Dictionary<string, object> first = earlier as Dictionary<string, object>, second = later as Dictionary<string, object>;
		if (first == null || second == null) return later;
		Dictionary<string, object> merged = new Dictionary<string, object>(first);
		foreach (KeyValuePair<string, object> pair in second)
			merged[pair.Key] = !first.ContainsKey(pair.Key) ? pair.Value
				: pair.Key == "notify" ? ((List<object>)first["notify"]).Concat((List<object>)pair.Value).ToList() : Merge(first[pair.Key], pair.Value);
		return merged;
	}

	// The values for this request: an answer's "when": { field: { value: {...} } } adds the values
	// (and notices) given for the value that the request's field holds ("True"/"False" for flags).
	static Dictionary<string, object> For(IMessage req, Dictionary<string, object> values)
	{
		object when;
		if (values == null || !values.TryGetValue("when", out when)) return values;
		Dictionary<string, object> chosen = new Dictionary<string, object>(values);
		chosen.Remove("when");
		foreach (KeyValuePair<string, object> field in (Dictionary<string, object>)when)
		{
			FieldInfo f = req.GetType().GetField(field.Key, BindingFlags.Instance | BindingFlags.Public);
			object answer;
			if (f != null && ((Dictionary<string, object>)field.Value).TryGetValue(Convert.ToString(f.GetValue(req), System.Globalization.CultureInfo.InvariantCulture), out answer))
				chosen = (Dictionary<string, object>)Merge(chosen, For(req, (Dictionary<string, object>)answer));
		}
		return chosen;
	}

	public void Start()
	{
		_listener.Start();
		new Thread(() =>
		{
			while (_listener.IsListening)
			{
				HttpListenerContext context;
				try { context = _listener.GetContext(); }
				catch (Exception) { return; }
				ThreadPool.QueueUserWorkItem(_ => Serve(context));
			}
		}) { IsBackground = true }.Start();
	}

	public void Stop() { _listener.Close(); }

	void Serve(HttpListenerContext context)
	{
		try { Reply(context); }
		// The server stopped, or the client went, while it answered: no one waits for the answer.
		catch (Exception e) when (e is ObjectDisposedException || e is HttpListenerException) { }
	}

	void Reply(HttpListenerContext context)
	{
		byte[] body;
		try
		{
			string path = context.Request.Url.AbsolutePath;
			if (context.Request.HttpMethod == "POST") body = Encoding.UTF8.GetBytes(Answer(new StreamReader(context.Request.InputStream).ReadToEnd()));
			else body = Download(path);
			if (body == null) context.Response.StatusCode = 404;
		}
		catch (Exception e)
		{
			Console.Error.WriteLine("server: " + e);
			context.Response.StatusCode = 500;
			body = null;
		}
		if (body != null) context.Response.OutputStream.Write(body, 0, body.Length);
		context.Response.Close();
	}

	// ---- messages ----------------------------------------------------------------------------

	string Answer(string json)
	{
		Dictionary<string, object> request = (Dictionary<string, object>)Json.Deserialize(json);
		byte[] stream = Convert.FromBase64String((string)request["streams"]);
		IMessage req = Load(stream);
		List<object> answers = new List<object>();
		lock (received)
		{
			received.Add(req.GetName());
			requests.Add(req);
		}
		Type resType;
		if (_byName.TryGetValue("RES_" + req.GetName().Substring(4), out resType))
		{
			IMessage res = (IMessage)Activator.CreateInstance(resType);
			Copy(req, res);
			Dictionary<string, object> values = For(req, Values(resType.Name));
			if (values != null) Fill(res, values);
			answers.Add(Convert.ToBase64String(Save(res)));
			object notices;
			if (values != null && values.TryGetValue("notify", out notices))
				foreach (Dictionary<string, object> notice in (List<object>)notices)
				{
					IMessage extra = (IMessage)Activator.CreateInstance(_byName[(string)notice["type"]]);
					Fill(extra, notice);
					answers.Add(Convert.ToBase64String(Save(extra)));
				}
		}
		else Console.Error.WriteLine("server: no response type for " + req.GetName());
		Dictionary<string, object> response = new Dictionary<string, object>();
		response["id"] = request["id"];
		response["errorCode"] = "0";
		response["errorMessage"] = "";
		response["txid"] = request["txid"];
		response["arrStream"] = answers;
		return Json.Serialize(response);
	}

	Dictionary<string, object> Values(string type)
	{
		lock (data)
		{
			object values;
			return data.TryGetValue(type, out values) ? (Dictionary<string, object>)values : null;
		}
	}

	IMessage Load(byte[] stream)
	{
		BinaryReader reader = new BinaryReader(new MemoryStream(stream));
		IMessage msg = (IMessage)Activator.CreateInstance(_types[IPAddress.NetworkToHostOrder(reader.ReadInt32())]);
		reader.BaseStream.Position = 0;
		msg.Load(reader);
		return msg;
	}

	static byte[] Save(IMessage msg)
	{
		MemoryStream ms = new MemoryStream();
		BinaryWriter writer = new BinaryWriter(ms);
		msg.Save(writer);
		writer.Flush();
		return ms.ToArray();
	}

	static void Copy(IMessage from, IMessage to)
	{
		foreach (FieldInfo f in from.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			FieldInfo g = to.GetType().GetField(f.Name, BindingFlags.Instance | BindingFlags.Public);
			if (g != null && g.FieldType == f.FieldType && !g.IsInitOnly) g.SetValue(to, f.GetValue(from));
			// A number comes back in a number field of another width (a row index sent as int, answered as uint).
			else if (g != null && g.FieldType.IsPrimitive && f.FieldType.IsPrimitive && !g.IsInitOnly) g.SetValue(to, Convert.ChangeType(f.GetValue(from), g.FieldType));
		}
	}

	// Sets the fields named in the values: numbers, strings and booleans as they are ("$SERVER" in a
	// string is this server's address), nested messages from objects, lists and arrays from arrays,
	// dictionaries from objects.
	void Fill(object target, Dictionary<string, object> values)
	{
		foreach (KeyValuePair<string, object> pair in values)
		{
			FieldInfo f = target.GetType().GetField(pair.Key, BindingFlags.Instance | BindingFlags.Public);
			if (f == null || f.IsInitOnly || f.IsLiteral) continue;
			f.SetValue(target, Value(f.FieldType, pair.Value, f.GetValue(target)));
		}
	}

	object Value(Type type, object json, object current)
	{
		if (json == null) return null;
		if (json is string) json = ((string)json).Replace("$SERVER", _address);
		if (type.IsEnum) return json is string ? Enum.Parse(type, (string)json) : Enum.ToObject(type, Convert.ToInt64(json));
		if (type.IsPrimitive || type == typeof(string) || type == typeof(decimal)) return Convert.ChangeType(json, type, System.Globalization.CultureInfo.InvariantCulture);
		if (type.IsArray)
		{
			List<object> items = (List<object>)json;
			Array array = Array.CreateInstance(type.GetElementType(), items.Count);
			for (int i = 0; i < items.Count; i++) array.SetValue(Value(type.GetElementType(), items[i], null), i);
			return array;
		}
		if (type.IsGenericType && json is Dictionary<string, object> && typeof(IDictionary).IsAssignableFrom(type))
		{
			IDictionary dict = (IDictionary)Activator.CreateInstance(type);
			Type[] args = type.GetGenericArguments();
			foreach (KeyValuePair<string, object> pair in (Dictionary<string, object>)json)
				dict[Value(args[0], pair.Key, null)] = Value(args[1], pair.Value, null);
			return dict;
		}
		if (type.IsGenericType && json is List<object>)
		{
			object list = Activator.CreateInstance(type);
			Type element = type.GetGenericArguments()[0];
			MethodInfo add = type.GetMethod("Add", new[] { element }) ?? type.GetMethod("AddLast", new[] { element });
			foreach (object item in (List<object>)json) add.Invoke(list, new[] { Value(element, item, null) });
			return list;
		}
		object made = current ?? Activator.CreateInstance(type);
		Fill(made, (Dictionary<string, object>)json);
		return made;
	}

	// ---- files -------------------------------------------------------------------------------

	// A pack (path ending in .mul) is zipped from its source folder on each request: version.txt,
	// each folder holding a main.txt zipped into one bundle file, and other files as they are.
	byte[] Download(string path)
	{
		string name = Path.GetFileName(path);
		if (name.EndsWith(".mul"))
		{
			string source = Path.Combine(_packs, name);
			return Directory.Exists(source) ? Zip(source, true) : null;
		}
		string file = Path.Combine(_packs, "www", path.TrimStart('/'));
		return System.IO.File.Exists(file) ? System.IO.File.ReadAllBytes(file) : null;
	}

	static byte[] Zip(string folder, bool pack)
	{
		MemoryStream ms = new MemoryStream();
		using (ZipArchive zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
			AddFolder(zip, folder, "", pack);
		return ms.ToArray();
	}

	static void AddFolder(ZipArchive zip, string folder, string prefix, bool pack)
	{
		foreach (string file in Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal))
			using (Stream s = zip.CreateEntry(prefix + Path.GetFileName(file)).Open())
			using (FileStream fs = System.IO.File.OpenRead(file))
				fs.CopyTo(s);
		foreach (string dir in Directory.GetDirectories(folder).OrderBy(d => d, StringComparer.Ordinal))
		{
			string entry = prefix + Path.GetFileName(dir);
			if (pack && System.IO.File.Exists(Path.Combine(dir, "main.txt")))
			{
				byte[] bundle = Zip(dir, false);
				using (Stream s = zip.CreateEntry(entry).Open()) s.Write(bundle, 0, bundle.Length);
			}
			else AddFolder(zip, dir, entry + "/", pack);
		}
	}
}
