// Stand-in for the Parse backend SDK, which no registry serves here: the objects of each class are
// read from the JSON data file ParseData.json beside the program (or the file that the PARSE_DATA
// environment variable names), and a query really filters them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;

namespace Parse
{
    public class ParseObject
    {
        internal Dictionary<string, JsonElement> fields;

        public static ParseQuery<ParseObject> GetQuery(string className) => new ParseQuery<ParseObject>(className, o => true);

        public T Get<T>(string key) => fields[key].Deserialize<T>();
    }

    public class ParseQuery<T> where T : ParseObject, new()
    {
        readonly string className;
        readonly Func<T, bool> filter;

        internal ParseQuery(string className, Func<T, bool> filter)
        {
            this.className = className;
            this.filter = filter;
        }

        public ParseQuery<T> WhereEqualTo(string key, object value) =>
            new ParseQuery<T>(className, o => filter(o) && o.fields.TryGetValue(key, out JsonElement e) && e.ToString() == Convert.ToString(value));

        public Task<IEnumerable<T>> FindAsync()
        {
            string path = Environment.GetEnvironmentVariable("PARSE_DATA") ?? Path.Combine(AppContext.BaseDirectory, "ParseData.json");
            using JsonDocument data = JsonDocument.Parse(File.ReadAllText(path));
            IEnumerable<T> objects = data.RootElement.TryGetProperty(className, out JsonElement list)
                ? list.EnumerateArray().Select(o => new T { fields = o.EnumerateObject().ToDictionary(p => p.Name, p => p.Value.Clone()) }).Where(filter).ToList()
                : new List<T>();
            return Task.FromResult(objects);
        }
    }
}
