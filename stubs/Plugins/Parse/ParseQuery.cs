// Stands in for the Parse SDK's query builder; ParseStore runs the queries.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Parse
{
	public class ParseQuery<T> where T : ParseObject
	{
		readonly string className;
		readonly Func<ParseObject, bool>[] filters;
		readonly string orderKey;
		readonly int limit;

		internal ParseQuery(string className, Func<ParseObject, bool>[] filters = null, string orderKey = null, int limit = -1)
		{
			this.className = className;
			this.filters = filters ?? new Func<ParseObject, bool>[0];
			this.orderKey = orderKey;
			this.limit = limit;
		}

		ParseQuery<T> With(Func<ParseObject, bool> filter = null, string order = null, int count = -1) =>
			new ParseQuery<T>(className, filter == null ? filters : filters.Append(filter).ToArray(), order ?? orderKey, count < 0 ? limit : count);

		public ParseQuery<T> WhereEqualTo(string key, object value) => With(r => ParseStore.Has(r, key, value));

		public ParseQuery<T> WhereGreaterThan(string key, object value) =>
			With(r => r.values.TryGetValue(key, out object v) && ParseStore.Compare(v, value) > 0);

		public ParseQuery<T> OrderByDescending(string key) => With(order: key);

		public ParseQuery<T> Limit(int count) => With(count: count);

		/// <summary>
		/// With no Limit call, this stub returns every matching row, unlike the Parse server, which
		/// caps a query at 100 results by default.
		/// </summary>
		public Task<IEnumerable<T>> FindAsync() => Task.Run(() => (IEnumerable<T>)Run(limit));

		public Task<T> FirstAsync() => Task.Run(() => Run(1).FirstOrDefault()
			?? throw new ParseException(ParseException.ErrorCode.ObjectNotFound, "No results matched the query."));

		public Task<int> CountAsync() => Task.Run(() => ParseStore.Select(className, filters, null, -1).Count);

		List<T> Run(int max) => ParseStore.Select(className, filters, orderKey, max).Cast<T>().ToList();
	}
}
