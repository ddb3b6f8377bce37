// Stand-in for the SimpleJSON plug-in (not its code), written from how the game calls it: JSON
// objects and arrays of numbers built with indexers, read back as floats, written as real JSON.
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
	public abstract class JSONNode
	{
		public virtual JSONNode this[string key] { get { return null; } set { } }
		public virtual JSONNode this[int index] { get { return null; } set { } }
		public virtual float AsFloat { get { return 0; } }

		public static implicit operator JSONNode(float value) { return new JSONNumber(double.Parse(value.ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture)); }
		public static implicit operator float(JSONNode node) { return node == null ? 0 : node.AsFloat; }

		public override string ToString() { return ToString(0); }

		/// <summary>With an indent above 0, one member a line, nested levels indented by that many spaces.</summary>
		public string ToString(int indent)
		{
			var sb = new StringBuilder();
			Write(sb, indent, 0);
			return sb.ToString();
		}

		internal abstract void Write(StringBuilder sb, int indent, int level);

		internal static void WriteItems<T>(StringBuilder sb, IList<T> items, char open, char close, int indent, int level, System.Action<T> writeItem)
		{
			sb.Append(open);
			for (int i = 0; i < items.Count; i++) {
				if (i > 0) sb.Append(',');
				if (indent > 0) sb.Append('\n').Append(' ', indent * (level + 1));
				writeItem(items[i]);
			}
			if (indent > 0 && items.Count > 0) sb.Append('\n').Append(' ', indent * level);
			sb.Append(close);
		}
	}

	public class JSONNumber : JSONNode
	{
		readonly double value;
		public JSONNumber(double value) { this.value = value; }
		public override float AsFloat { get { return (float)value; } }
		internal override void Write(StringBuilder sb, int indent, int level) { sb.Append(value.ToString("R", CultureInfo.InvariantCulture)); }
	}

	public class JSONObject : JSONNode
	{
		readonly List<KeyValuePair<string, JSONNode>> members = new List<KeyValuePair<string, JSONNode>>();

		/// <summary>A missing key reads as null; setting a key keeps its place among the members.</summary>
		public override JSONNode this[string key]
		{
			get { int i = members.FindIndex(m => m.Key == key); return i < 0 ? null : members[i].Value; }
			set {
				int i = members.FindIndex(m => m.Key == key);
				if (i < 0) members.Add(new KeyValuePair<string, JSONNode>(key, value));
				else members[i] = new KeyValuePair<string, JSONNode>(key, value);
			}
		}

		internal override void Write(StringBuilder sb, int indent, int level)
		{
			WriteItems(sb, members, '{', '}', indent, level, m => {
				sb.Append('"').Append(m.Key.Replace("\\", "\\\\").Replace("\"", "\\\"")).Append(indent > 0 ? "\": " : "\":");
				if (m.Value == null) sb.Append("null");
				else m.Value.Write(sb, indent, level + 1);
			});
		}
	}

	public class JSONArray : JSONNode
	{
		readonly List<JSONNode> items = new List<JSONNode>();

		/// <summary>Setting an index past the end appends.</summary>
		public override JSONNode this[int index]
		{
			get { return index >= 0 && index < items.Count ? items[index] : null; }
			set {
				if (index < 0 || index >= items.Count) items.Add(value);
				else items[index] = value;
			}
		}

		internal override void Write(StringBuilder sb, int indent, int level)
		{
			WriteItems(sb, items, '[', ']', indent, level, n => {
				if (n == null) sb.Append("null");
				else n.Write(sb, indent, level + 1);
			});
		}
	}
}
