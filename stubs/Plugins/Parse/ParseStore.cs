// Stands in for the Parse cloud backend: in-process tables seeded from ParseData.json (next to the game
// assembly), with its class rule "defaults" (fields a new row gets).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace Parse
{
	public static class ParseStore
	{
		internal static readonly object Gate = new object();
		static readonly Dictionary<string, List<ParseObject>> tables = new Dictionary<string, List<ParseObject>>();
		static readonly Dictionary<string, Dictionary<string, object>> defaults = new Dictionary<string, Dictionary<string, object>>();
		static bool loaded;

		// Host: empties the backend and loads the shipped data again.
		public static void Reset()
		{
			lock (Gate) {
				loaded = false;
				Load();
			}
		}

		// Host: copies of the stored rows of a class, in insertion order.
		public static List<ParseObject> Rows(string className)
		{
			lock (Gate) {
				Load();
				return Table(className).Select(Clone).ToList();
			}
		}

		static void Load()
		{
			if (loaded)
				return;
			tables.Clear();
			defaults.Clear();
			ParseUser.CurrentUser = null;
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "ParseData.json")))) {
				JsonElement root = doc.RootElement, part;
				if (root.TryGetProperty("defaults", out part))
					foreach (JsonProperty p in part.EnumerateObject()) defaults[p.Name] = (Dictionary<string, object>)Value(p.Value);
				if (root.TryGetProperty("rows", out part))
					foreach (JsonProperty p in part.EnumerateObject())
						foreach (JsonElement row in p.Value.EnumerateArray()) Write(new ParseObject(p.Name), (Dictionary<string, object>)Value(row));
			}
			loaded = true;
		}

		// JSON numbers: whole ones as int, others as double; number lists as List<int> or List<double>.
		static object Value(JsonElement e)
		{
			switch (e.ValueKind) {
			case JsonValueKind.Number:
				double d = e.GetDouble();
				return d == Math.Floor(d) && Math.Abs(d) <= int.MaxValue ? (object)(int)d : d;
			case JsonValueKind.String: return e.GetString();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Value(p.Value));
			case JsonValueKind.Array:
				List<object> items = e.EnumerateArray().Select(Value).ToList();
				if (items.All(x => x is int)) return items.Cast<int>().ToList();
				if (items.All(x => x is int || x is double)) return items.Select(Convert.ToDouble).ToList();
				return items;
			default: return null;
			}
		}

		static List<ParseObject> Table(string className)
		{
			if (!tables.TryGetValue(className, out List<ParseObject> table))
				tables[className] = table = new List<ParseObject>();
			return table;
		}

		internal static void Save(ParseObject obj, Dictionary<string, object> changes)
		{
			lock (Gate) {
				Load();
				Write(obj, changes);
			}
		}

		static void Write(ParseObject obj, Dictionary<string, object> changes)
		{
			List<ParseObject> table = Table(obj.ClassName);
			ParseObject row = table.Find(r => obj.ObjectId != null && r.ObjectId == obj.ObjectId);
			if (row == null) {
				if (obj.ObjectId != null)
					throw new ParseException(ParseException.ErrorCode.ObjectNotFound, "Object not found for update.");
				row = obj is ParseUser ? new ParseUser() : new ParseObject(obj.ClassName);
				row.ObjectId = obj.ObjectId = Guid.NewGuid().ToString("N").Substring(0, 10);
				if (defaults.TryGetValue(obj.ClassName, out Dictionary<string, object> fields))
					foreach (KeyValuePair<string, object> f in fields) {
						row.values[f.Key] = Copy(f.Value);
						if (!obj.values.ContainsKey(f.Key)) obj.values[f.Key] = Copy(f.Value);
					}
				table.Add(row);
			}
			foreach (KeyValuePair<string, object> c in changes)
				row.values[c.Key] = c.Value;
		}

		internal static void Delete(ParseObject obj)
		{
			lock (Gate) {
				Load();
				if (Table(obj.ClassName).RemoveAll(r => r.ObjectId == obj.ObjectId) == 0)
					throw new ParseException(ParseException.ErrorCode.ObjectNotFound, "Object not found for delete.");
			}
		}

		internal static void SignUp(ParseUser user, Dictionary<string, object> changes)
		{
			lock (Gate) {
				Load();
				if (!changes.TryGetValue("username", out object name) || string.IsNullOrEmpty(name as string))
					throw new ParseException(ParseException.ErrorCode.UsernameMissing, "Cannot sign up user with an empty name.");
				if (!changes.TryGetValue("password", out object password) || string.IsNullOrEmpty(password as string))
					throw new ParseException(ParseException.ErrorCode.PasswordMissing, "Cannot sign up user with an empty password.");
				// Only the username is checked for a duplicate here, unlike Parse, which also
				// refuses a sign-up whose email is already in use (error 203).
				if (Table(user.ClassName).Any(r => Has(r, "username", name)))
					throw new ParseException(ParseException.ErrorCode.UsernameTaken, "Account already exists for this username.");
				Write(user, changes);
				ParseUser.CurrentUser = user;
			}
		}

		internal static ParseUser LogIn(string username, string password)
		{
			lock (Gate) {
				Load();
				ParseObject row = Table("_User").Find(r => Has(r, "username", username) && Has(r, "password", password));
				if (row == null)
					throw new ParseException(ParseException.ErrorCode.ObjectNotFound, "Invalid login parameters.");
				return ParseUser.CurrentUser = (ParseUser)Clone(row);
			}
		}

		internal static List<ParseObject> Select(string className, Func<ParseObject, bool>[] filters, string orderKey, int limit)
		{
			lock (Gate) {
				Load();
				IEnumerable<ParseObject> rows = Table(className).Where(r => filters.All(f => f(r)));
				if (orderKey != null) // rows without the key last
					rows = rows.OrderByDescending(r => r.values.TryGetValue(orderKey, out object v) ? v : null,
						Comparer<object>.Create((a, b) => Compare(a, b) ?? (a == null ? (b == null ? 0 : -1) : b == null ? 1 : 0)));
				if (limit >= 0)
					rows = rows.Take(limit);
				return rows.Select(Clone).ToList();
			}
		}

		/// <summary>
		/// An array field matches here only when Equals holds for the whole list object, unlike
		/// Parse, where an equality constraint on an array field matches rows whose array contains
		/// the value.
		/// </summary>
		internal static bool Has(ParseObject row, string key, object value) =>
			row.values.TryGetValue(key, out object v) && (Compare(v, value) is int c ? c == 0 : Equals(v, value));

		// Numbers compare by value whatever their type, strings ordinally; null when not comparable.
		internal static int? Compare(object a, object b)
		{
			if (IsNumber(a) && IsNumber(b))
				return Convert.ToDouble(a).CompareTo(Convert.ToDouble(b));
			if (a is string s && b is string t)
				return string.CompareOrdinal(s, t);
			return null;
		}

		static bool IsNumber(object o) => o is int || o is long || o is double || o is float || o is short || o is byte || o is decimal;

		static ParseObject Clone(ParseObject row)
		{
			ParseObject copy = row is ParseUser ? new ParseUser() : new ParseObject(row.ClassName);
			copy.ObjectId = row.ObjectId;
			foreach (KeyValuePair<string, object> f in row.values)
				copy.values[f.Key] = Copy(f.Value);
			return copy;
		}

		// Lists and maps are copied (one level), so a caller's later edits do not reach the store.
		internal static object Copy(object v) =>
			v is Array a ? a.Clone() : (v is IList || v is IDictionary) && v.GetType().IsGenericType ? Activator.CreateInstance(v.GetType(), v) : v;
	}
}
