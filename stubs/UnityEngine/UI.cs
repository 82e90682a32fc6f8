// Plain stand-in for the Unity UI's Graphic and Text: nothing is drawn; they keep the text and
// the alpha the last cross-fade aims at.
namespace UnityEngine.UI {

	public class Graphic : MonoBehaviour {

		public float targetAlpha = 1;

		public void CrossFadeAlpha (float alpha, float duration, bool ignoreTimeScale) {
			targetAlpha = alpha;
		}
	}

	public class Text : Graphic {
		public string text = string.Empty;
	}
}
