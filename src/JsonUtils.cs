/*
 * Converts Unity colors and vectors to and from SimpleJSON objects with one numeric field per
 * component. Each SetVar replaces jsonObj[name] with a fresh object. The Get methods read the same
 * field names back, so a value written by SetVar can be read back with the matching getter.
 */
using UnityEngine;
using SimpleJSON;

public class JsonUtils {

	public static void SetVar(JSONNode jsonObj, string name, Color color) {
		jsonObj [name] = new JSONObject ();
		jsonObj [name] ["r"] = color.r;
		jsonObj [name] ["g"] = color.g;
		jsonObj [name] ["b"] = color.b;
		jsonObj [name] ["a"] = color.a;
	}

	/// <summary>
	/// Overwrites whatever was stored under name, so any earlier fields there are lost.
	/// </summary>
	public static void SetVar(JSONNode jsonObj, string name, Vector3 vector) {
		jsonObj [name] = new JSONObject ();
		jsonObj [name] ["x"] = vector.x;
		jsonObj [name] ["y"] = vector.y;
		jsonObj [name] ["z"] = vector.z;
	}

	public static void SetVar(JSONNode jsonObj, string name, Vector2 vector) {
		jsonObj [name] = new JSONObject ();
		jsonObj [name] ["x"] = vector.x;
		jsonObj [name] ["y"] = vector.y;
	}

	/// <summary>
	/// Expects the nested object written by SetVar, such as parent[name], not the parent that holds
	/// it.
	/// </summary>
	public static Color GetColor(JSONNode jsonObj) {
		float r = jsonObj ["r"];
		float g = jsonObj ["g"];
		float b = jsonObj ["b"];
		float a = jsonObj ["a"];
		Color color = new Color(r, g, b, a);
		return color;
	}

	public static Vector2 GetVector2(JSONNode jsonObj) {
		float x = jsonObj ["x"];
		float y = jsonObj ["y"];
		Vector2 v = new Vector2 (x, y);
		return v;
	}

	public static Vector3 GetVector3(JSONNode jsonObj) {
		float x = jsonObj ["x"];
		float y = jsonObj ["y"];
		float z = jsonObj ["z"];
		Vector3 v = new Vector3 (x, y, z);
		return v;
	}
}
