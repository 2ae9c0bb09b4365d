// Stand-in for the NCMB SDK and its cloud store: only what QuickRanking calls. Each class's records
// are kept in a JSON file, CLASS.json, in the folder named by NCMB_DATA (default ncmb-data in the
// working folder), and every call answers before it returns.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace NCMB
{
	public class NCMBException : Exception
	{
		public NCMBException (string message) : base (message)
		{
		}
	}

	public class NCMBObject
	{
		internal Dictionary<string, object> fields = new Dictionary<string, object> ();

		public string ClassName { get; }

		public NCMBObject (string className)
		{
			ClassName = className;
		}

		public object this [string key] {
			get { return fields.GetValueOrDefault (key); }
			set { fields [key] = value; }
		}

		/// <summary>
		/// Adds this record to its class's file.
		/// </summary>
		public void SaveAsync (NCMBCallback callback)
		{
			try {
				List<Dictionary<string, object>> records = Store.Read (ClassName);
				records.Add (fields);
				File.WriteAllText (Store.PathOf (ClassName), JsonSerializer.Serialize (records));
				callback?.Invoke (null);
			} catch (NCMBException e) {
				callback?.Invoke (e);
			}
		}
	}

	public class NCMBQuery<T> where T : NCMBObject
	{
		readonly string className;
		string orderKey;

		public int Limit { get; set; } = 100;

		public NCMBQuery (string className)
		{
			this.className = className;
		}

		public NCMBQuery<T> OrderByAscending (string key)
		{
			orderKey = key;
			return this;
		}

		public void FindAsync (NCMBQueryCallback<T> callback)
		{
			List<Dictionary<string, object>> records;
			try {
				records = Store.Read (className);
			} catch (NCMBException e) {
				callback (null, e);
				return;
			}
			IEnumerable<Dictionary<string, object>> found = records;
			if (orderKey != null) {
				found = found.OrderBy (r => r.GetValueOrDefault (orderKey));
			}
			callback (found.Take (Limit).Select (r => (T)new NCMBObject (className) { fields = r }).ToList (), null);
		}

		public void CountAsync (NCMBCountCallback callback)
		{
			try {
				callback (Store.Read (className).Count, null);
			} catch (NCMBException e) {
				callback (0, e);
			}
		}
	}

	static class Store
	{
		internal static string PathOf (string className)
		{
			string folder = Environment.GetEnvironmentVariable ("NCMB_DATA") ?? "ncmb-data";
			Directory.CreateDirectory (folder);
			return Path.Combine (folder, className + ".json");
		}

		/// <summary>
		/// The records of a class, none where it has no file; numbers come back as long and text as
		/// string.
		/// </summary>
		internal static List<Dictionary<string, object>> Read (string className)
		{
			string path = PathOf (className);
			if (!File.Exists (path)) {
				return new List<Dictionary<string, object>> ();
			}
			try {
				return JsonSerializer.Deserialize<List<Dictionary<string, JsonElement>>> (File.ReadAllText (path))
					.Select (r => r.ToDictionary (f => f.Key, f => f.Value.ValueKind == JsonValueKind.Number ? f.Value.GetInt64 () : (object)f.Value.GetString ()))
					.ToList ();
			} catch (Exception e) {
				throw new NCMBException (className + ": unreadable store file: " + e.Message);
			}
		}
	}
}
