using UnityEngine;

namespace BeautifyEffect {
	/// <summary>
	/// Numeric values leave gaps between presets, and Custom sits apart at 999.
	/// </summary>
	public enum BEAUTIFY_PRESET {
		Disabled = 0,
		Soft = 10,
		Medium = 20,
		Strong = 30,
		Exaggerated = 40,
		Custom = 999
	}

	public enum BEAUTIFY_QUALITY {
		Desktop = 0,
		Mobile = 1
	}
}
