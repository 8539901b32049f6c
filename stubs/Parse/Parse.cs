// Stand-in for the Parse SDK and its server, which can't be had here: the server's tables and
// analytics events are kept in memory, and queries compare the stored values for real.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Parse
{
    public class ParseObject
    {
        static readonly Dictionary<string, List<ParseObject>> tables = new Dictionary<string, List<ParseObject>>();
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        readonly string className;

        public ParseObject(string className) => this.className = className;

        public object this[string key]
        {
            // This stub's indexer can only set a value; the SDK's ParseObject indexer can also be
            // read.
            set => values[key] = value;
        }

        public T Get<T>(string key) => (T)values[key];

        internal bool TryGet(string key, out object value) => values.TryGetValue(key, out value);

        /// <summary>
        /// Saving here finishes at once and only adds the object to an in-memory table shared by
        /// the process. The SDK sends the object to the server.
        /// </summary>
        public Task SaveAsync()
        {
            lock (tables)
            {
                if (!tables.TryGetValue(className, out var rows))
                    tables[className] = rows = new List<ParseObject>();
                if (!rows.Contains(this))
                    rows.Add(this);
            }
            return Task.CompletedTask;
        }

        internal static List<ParseObject> Rows(string className)
        {
            lock (tables)
                return tables.TryGetValue(className, out var rows) ? rows.ToList() : new List<ParseObject>();
        }

        public static ParseQuery<ParseObject> GetQuery(string className) => new ParseQuery<ParseObject>(className, row => true);
    }

    public class ParseQuery<T> where T : ParseObject
    {
        readonly string className;
        readonly Func<T, bool> filter;

        internal ParseQuery(string className, Func<T, bool> filter)
        {
            this.className = className;
            this.filter = filter;
        }

        ParseQuery<T> Where(string key, Func<object, bool> condition) =>
            new ParseQuery<T>(className, row => filter(row) && row.TryGet(key, out var value) && condition(value));

        public ParseQuery<T> WhereEqualTo(string key, object value) => Where(key, stored => Equals(stored, value));

        public ParseQuery<T> WhereGreaterThanOrEqualTo(string key, object value) => Where(key, stored => Comparer.Default.Compare(stored, value) >= 0);

        public ParseQuery<T> WhereLessThanOrEqualTo(string key, object value) => Where(key, stored => Comparer.Default.Compare(stored, value) <= 0);

        public Task<T> FirstAsync()
        {
            var row = ParseObject.Rows(className).OfType<T>().FirstOrDefault(filter);
            return row != null ? Task.FromResult(row) : Task.FromException<T>(new InvalidOperationException("No results matched the query."));
        }
    }

    public static class ParseAnalytics
    {
        // Stand-in only: the events the server has recorded.
        public static readonly List<string> TrackedEvents = new List<string>();

        public static Task TrackAppOpenedAsync() => TrackEventAsync("AppOpened");

        /// <summary>
        /// Events are only appended to TrackedEvents; the SDK sends them to Parse's analytics.
        /// </summary>
        public static Task TrackEventAsync(string name)
        {
            lock (TrackedEvents)
                TrackedEvents.Add(name);
            return Task.CompletedTask;
        }
    }
}
