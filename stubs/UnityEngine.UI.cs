// Stand-in for the engine's UI (UnityEngine.UI, UnityEngine.EventSystems): the members src/ calls,
// kept as plain values that the host shows; nothing is drawn.
namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text = "";
	}

	public class Image : Behaviour {
		public Sprite sprite;
		public float fillAmount = 1;
	}

	public class Button : Behaviour {
		public bool interactable = true;
	}
}

namespace UnityEngine.EventSystems {
	public class BaseEventData { }
}
