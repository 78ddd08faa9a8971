using System;

[Serializable]
public enum AudioSubItemType {
	/// <summary>
	/// Clip is zero, so new sub items default to clips.
	/// </summary>
	Clip, //Audio clip
	Item, //Audio item
}
