using UnityEngine;

namespace BloomProNS {
	/// <summary>
	/// Listed from highest to lowest quality.
	/// </summary>
	public enum EffectsQuality
	{
		High,
		Normal,
		Fast,
		Fastest
	}
}
