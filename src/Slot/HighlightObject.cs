using UnityEngine;

namespace Slot
{
	/// <summary>
	/// A highlight drawn over a reel (anticipation) or a symbol (wins): sized by Scale, phase speeds
	/// from Setup, shown from StartHighlights until StopHighlights.
	/// </summary>
	public class HighlightObject : MonoBehaviour
	{
		private float[] _speeds;

		public Vector3 Scale
		{
			get { return transform.localScale; }
			set { transform.localScale = value; }
		}

		public Color Color { get; set; }

		public bool IsHighlighting { get; private set; }

		public void Setup(float[] speeds)
		{
			_speeds = speeds;
		}

		public void StartHighlights(bool showParticles, float delay)
		{
			IsHighlighting = true;
		}

		public void StopHighlights()
		{
			IsHighlighting = false;
		}
	}
}
