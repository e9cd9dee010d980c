// Stands in for the Android platform: Android.Content.Res.Resources over the merged resource pool.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace Android.Content.Res
{
	public class Resources : Java.Lang.Object
	{
		internal static readonly Resources Merged = new Resources();

		public class NotFoundException : Exception
		{
			public NotFoundException(string message) : base(message) { }
		}

		XElement Value(string kind, int id)
		{
			string name = ResTable.NameOf(kind, id) ?? throw new NotFoundException($"{kind} resource ID #0x{id:x}");
			return ResTable.Value(kind, name) ?? throw new NotFoundException($"{kind}/{name}");
		}

		public string GetString(int id) => ResTable.PlatformString(id) ?? ResTable.Text(Value("string", id));

		public string[] GetStringArray(int id) => Value("array", id).Elements("item").Select(ResTable.Text).ToArray();

		public int GetInteger(int id) => int.Parse(ResTable.Text(Value("integer", id)), CultureInfo.InvariantCulture);

		public string GetQuantityString(int id, int quantity, params object[] formatArgs)
		{
			var items = Value("plurals", id).Elements("item").ToList();
			var item = items.FirstOrDefault(i => (string) i.Attribute("quantity") == (quantity == 1 ? "one" : "other"))
				?? items.FirstOrDefault(i => (string) i.Attribute("quantity") == "other") ?? items.First();
			return ResTable.Format(ResTable.Text(item), formatArgs);
		}

		// 0 for a value (string, array, ...) that no values file holds, as Android has no such
		// resource then, even where a Resource class names it.
		public int GetIdentifier(string name, string defType, string defPackage)
			=> defType is "string" or "array" or "integer" or "plurals" && ResTable.Value(defType, name) == null ? 0 : ResTable.IdOf(defType, name, false, true);

		public string GetResourceEntryName(int resid) => ResTable.NameOf(null, resid) ?? throw new NotFoundException($"#0x{resid:x}");
	}

	// The resources of the app and its libraries as one pool, as Android merges them: the values
	// of every `values/*.xml` and the files of every other folder (layout, menu, xml, drawable*) of
	// each folder given to Platform.AddResources, the first given winning. An id maps to a
	// resource's kind and name through the Resource classes (their nested Id, String, Layout, ...
	// classes, by reflection); a resource that no Resource class names gets an id of its own
	// (0x7E......) the first time it is asked for. Android.Resource holds the platform's own.
	static class ResTable
	{
		internal sealed class Source { public Type Resource; public string Dir; }
		internal static readonly List<Source> s_sources = new List<Source>();
		static Dictionary<string, XElement> s_values;
		static Dictionary<string, string> s_files;
		static Dictionary<(string, string), int> s_ids;
		static Dictionary<(string, int), string> s_names;
		static readonly object s_lock = new object();

		internal static void Add(Type resourceClass, string dir)
		{
			lock (s_lock)
			{
				s_sources.Add(new Source { Resource = resourceClass, Dir = dir });
				s_values = null;
			}
		}

		static string ClassName(string kind) => kind switch
		{
			"bool" => "Boolean",
			"attr" => "Attribute",
			_ => char.ToUpperInvariant(kind[0]) + kind.Substring(1),
		};

		static void Load()
		{
			if (s_values != null)
				return;
			s_values = new Dictionary<string, XElement>();
			s_files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			s_ids = new Dictionary<(string, string), int>();
			s_names = new Dictionary<(string, int), string>();
			foreach (var src in s_sources.Prepend(new Source { Resource = typeof(Android.Resource) }))
			{
				foreach (var cls in src.Resource.GetNestedTypes())
				{
					string kind = cls.Name == "Boolean" ? "bool" : cls.Name == "Attribute" ? "attr" : cls.Name.ToLowerInvariant();
					foreach (var f in cls.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
					{
						int id = (int) f.GetValue(null);
						s_ids.TryAdd((kind, f.Name), id);
						s_names.TryAdd((kind, id), f.Name);
						s_names.TryAdd((null, id), f.Name);
					}
				}
				if (src.Dir == null || !Directory.Exists(src.Dir))
					continue;
				foreach (var dir in Directory.GetDirectories(src.Dir))
				{
					string folder = Path.GetFileName(dir);
					foreach (var file in Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal))
					{
						if (folder == "values" && file.EndsWith(".xml"))
						{
							foreach (var e in XDocument.Load(file).Root.Elements())
							{
								string kind = e.Name.LocalName switch
								{
									"string-array" or "integer-array" => "array",
									"item" => (string) e.Attribute("type"),
									var k => k,
								};
								s_values.TryAdd(kind + "/" + (string) e.Attribute("name"), e);
							}
						}
						else if (!folder.StartsWith("values"))
							s_files.TryAdd(folder.Split('-')[0] + "/" + Path.GetFileNameWithoutExtension(file), file);
					}
				}
			}
		}

		internal static XElement Value(string kind, string name)
		{
			lock (s_lock)
			{
				Load();
				return s_values.GetValueOrDefault(kind + "/" + name);
			}
		}

		// The file of a layout, menu, xml or drawable resource, or null.
		internal static string File(string kind, int id)
		{
			lock (s_lock)
			{
				string name = NameOf(kind, id);
				return name == null ? null : s_files.GetValueOrDefault(kind + "/" + name);
			}
		}

		internal static string NameOf(string kind, int id)
		{
			lock (s_lock)
			{
				Load();
				return s_names.GetValueOrDefault((kind, id));
			}
		}

		// `android` looks in Android.Resource, where text1 names Text1 and simple_list_item_1
		// SimpleListItem1. `create` gives an id to a resource no Resource class names: always for
		// an id, for other kinds if the resource exists.
		internal static int IdOf(string kind, string name, bool android, bool create)
		{
			lock (s_lock)
			{
				Load();
				if (android)
				{
					var f = typeof(Android.Resource).GetNestedType(ClassName(kind))?.GetFields()
						.FirstOrDefault(x => string.Equals(x.Name, name.Replace("_", ""), StringComparison.OrdinalIgnoreCase));
					return f == null ? 0 : (int) f.GetValue(null);
				}
				if (s_ids.TryGetValue((kind, name), out int id))
					return id;
				if (!create || kind != "id" && !s_values.ContainsKey(kind + "/" + name) && !s_files.ContainsKey(kind + "/" + name))
					return 0;
				id = 0x7E000000 + s_ids.Count;
				s_ids[(kind, name)] = id;
				s_names[(kind, id)] = name;
				s_names.TryAdd((null, id), name);
				return id;
			}
		}

		// "@+id/x", "@id/x", "@android:id/text1", "@string/x" -> id; anything else -> 0.
		internal static int IdOfRef(string value)
		{
			var m = Regex.Match(value ?? "", @"^@\+?(android:)?(\w+)/(.+)$");
			return m.Success ? IdOf(m.Groups[2].Value, m.Groups[3].Value, m.Groups[1].Success, true) : 0;
		}

		static readonly Dictionary<int, string> s_platformStrings = new Dictionary<int, string>
		{
			[Android.Resource.String.Yes] = "OK",
			[Android.Resource.String.No] = "Cancel",
			[Android.Resource.String.Ok] = "OK",
			[Android.Resource.String.Cancel] = "Cancel",
		};
		internal static string PlatformString(int id) => s_platformStrings.GetValueOrDefault(id);

		// A value's text: "@string/x" references resolved, Android's quoting and escapes undone.
		internal static string Text(XElement e) => Text(e.Value);
		internal static string Text(string v)
		{
			if (Regex.IsMatch(v, @"^@(android:)?string/"))
				return Resources.Merged.GetString(IdOfRef(v));
			v = v.Length > 1 && v[0] == '"' && v[^1] == '"' ? v[1..^1] : Regex.Replace(v, @"\s+", " ").Trim();
			return Regex.Replace(v, @"\\(u[0-9a-fA-F]{4}|.)", m => m.Groups[1].Value switch
			{
				"n" => "\n",
				"t" => "\t",
				var s when s.Length == 5 => ((char) Convert.ToInt32(s.Substring(1), 16)).ToString(),
				var s => s,
			});
		}

		// Java's String.format for the conversions resource strings use: %s %d %f %x %c %% %n,
		// with argument index (%1$s), flags '-', '0', ',', width and precision.
		internal static string Format(string fmt, object[] args)
		{
			int next = 0;
			return Regex.Replace(fmt, @"%(?:(\d+)\$)?([-0,]*)(\d*)(?:\.(\d+))?([sSdfxXc%n])", m =>
			{
				char conv = m.Groups[5].Value[0];
				if (conv == '%' || conv == 'n')
					return conv == '%' ? "%" : "\n";
				object a = args[m.Groups[1].Success ? int.Parse(m.Groups[1].Value) - 1 : next++];
				string flags = m.Groups[2].Value, prec = m.Groups[4].Value;
				string s = conv switch
				{
					'd' => Convert.ToInt64(a).ToString(flags.Contains(',') ? "N0" : "D", CultureInfo.InvariantCulture),
					'f' => Convert.ToDouble(a).ToString((flags.Contains(',') ? "N" : "F") + (prec == "" ? "6" : prec), CultureInfo.InvariantCulture),
					'x' => Convert.ToInt64(a).ToString("x"),
					'X' => Convert.ToInt64(a).ToString("X"),
					'S' => Convert.ToString(a, CultureInfo.InvariantCulture)?.ToUpperInvariant() ?? "NULL",
					_ => Convert.ToString(a, CultureInfo.InvariantCulture) ?? "null",
				};
				if (conv == 's' && prec != "")
					s = s.Substring(0, Math.Min(s.Length, int.Parse(prec)));
				int width = m.Groups[3].Value == "" ? 0 : int.Parse(m.Groups[3].Value);
				return flags.Contains('-') ? s.PadRight(width) : flags.Contains('0') && s.StartsWith("-") ? "-" + s.Substring(1).PadLeft(width - 1, '0') : s.PadLeft(width, flags.Contains('0') ? '0' : ' ');
			});
		}
	}
}
