// Stands in for the Parse SDK's objects, users and errors; they talk to the in-process backend in ParseStore.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

namespace Parse
{
	public class ParseObject
	{
		internal readonly Dictionary<string, object> values = new Dictionary<string, object>();
		readonly HashSet<string> dirty = new HashSet<string>();
		Task pending = Task.CompletedTask;

		public ParseObject(string className) { ClassName = className; }

		public string ClassName { get; }
		public string ObjectId { get; internal set; }

		public object this[string key] {
			get { lock (ParseStore.Gate) return values[key]; }
			set { lock (ParseStore.Gate) { values[key] = value; dirty.Add(key); } }
		}

		public T Get<T>(string key)
		{
			object v = this[key];
			if (v is T t) return t;
			return (T)Convert.ChangeType(v, typeof(T), CultureInfo.InvariantCulture);
		}

		// Sends the changes made since the last save (insert or update); the store keeps its own copy.
		public Task SaveAsync() => Send(changes => ParseStore.Save(this, changes));

		public Task DeleteAsync() => Send(changes => ParseStore.Delete(this));

		public static ParseQuery<ParseObject> GetQuery(string className) => new ParseQuery<ParseObject>(className);

		// Takes the unsent changes now; the backend applies them on the thread pool, this object's calls in order.
		internal Task Send(Action<Dictionary<string, object>> write)
		{
			lock (ParseStore.Gate) {
				Dictionary<string, object> changes = dirty.ToDictionary(k => k, k => ParseStore.Copy(values[k]));
				dirty.Clear();
				return pending = pending.ContinueWith(_ => write(changes), TaskScheduler.Default);
			}
		}
	}

	public class ParseUser : ParseObject
	{
		public ParseUser() : base("_User") { }

		public string Username { get => Text("username"); set => this["username"] = value; }
		public string Password { set => this["password"] = value; }
		public string Email { get => Text("email"); set => this["email"] = value; }
		public static ParseUser CurrentUser { get; internal set; }

		string Text(string key) { lock (ParseStore.Gate) return values.TryGetValue(key, out object v) ? v as string : null; }

		public Task SignUpAsync() => Send(changes => ParseStore.SignUp(this, changes));

		public static Task<ParseUser> LogInAsync(string username, string password) => Task.Run(() => ParseStore.LogIn(username, password));
	}

	public class ParseException : Exception
	{
		public enum ErrorCode { ObjectNotFound = 101, UsernameMissing = 200, PasswordMissing = 201, UsernameTaken = 202 }

		public ParseException(ErrorCode code, string message) : base(message) { Code = code; }

		public ErrorCode Code { get; }
	}
}
