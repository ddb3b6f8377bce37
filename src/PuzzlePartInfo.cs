/*
 * Serializable data for one piece: the mask color marking its region, the region's corners as
 * fractions of the mask, and away positions for the two aspect ends, where a zero vector means
 * undefined. GetJson and LoadFromJson use the same five keys, so renaming a key in one needs the
 * same change in the other.
 */
using UnityEngine;
using SimpleJSON;

[System.Serializable]
public class PuzzlePartInfo {
	public Color maskColor;
	public Vector2 maskPosLeftBottom;
	public Vector2 maskPosRightUp;

	public Vector2 posAway_iPad;
	public Vector2 posAway_GS8;


	public PuzzlePartInfo(){}

	public PuzzlePartInfo(Color maskColor, Vector2 maskPosLeftBottom, Vector2 maskPosRightUp) {
		this.maskColor = maskColor;
		this.maskPosLeftBottom = maskPosLeftBottom;
		this.maskPosRightUp = maskPosRightUp;
	}


	public JSONNode GetJson() {
		JSONNode json = new JSONObject(); JsonUtils.SetVar(json, "maskColor", maskColor);
		JsonUtils.SetVar(json, "maskPosLeftBottom", maskPosLeftBottom);
		JsonUtils.SetVar(json, "maskPosRightUp", maskPosRightUp);

		JsonUtils.SetVar(json, "posAway_iPad", posAway_iPad);
		JsonUtils.SetVar(json, "posAway_GS8", posAway_GS8);

		return json;
	}

	public void LoadFromJson(JSONNode json) {
		this.maskColor = JsonUtils.GetColor(json["maskColor"]);
		this.maskPosLeftBottom = JsonUtils.GetVector2(json["maskPosLeftBottom"]);
		this.maskPosRightUp = JsonUtils.GetVector2(json["maskPosRightUp"]);

		this.posAway_iPad = JsonUtils.GetVector2(json["posAway_iPad"]);
		this.posAway_GS8 = JsonUtils.GetVector2(json["posAway_GS8"]);
	}
}//class
