/*
 * Gives symbols their look and takes back their parts. Sprites are cached by symbol name: the
 * first request for a name builds a blank sprite, and later requests reuse it. A highlight is made
 * on first use and afterwards only shown or hidden. Returned animators and unified symbols are
 * hidden and reparented under the window.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Slot
{
	/// <summary>
	/// The reel window: gives each symbol its look (blank placeholder art, one sprite per symbol
	/// name), its highlight, and takes back the materials, animators and unified symbols symbols let
	/// go of.
	/// </summary>
	public class Window : MonoBehaviour
	{
		private readonly Dictionary<string, Sprite> _sprites = new Dictionary<string, Sprite>();

		public void SetSymbol(Symbol symbol, string symbolType)
		{
			Sprite sprite;
			if (!_sprites.TryGetValue(symbolType, out sprite))
			{
				// A 1x1 texture with a full rect gives a single blank pixel, pivoted at its
				// centre.
				sprite = Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), new Vector2(0.5f, 0.5f));
				sprite.name = symbolType;
				_sprites[symbolType] = sprite;
			}
			symbol.SetFront(sprite);
		}

		public void GetSymbolHighlight(Symbol symbol, Color color, bool showParticles, float[] timing, bool playOnce, float delay)
		{
			if (symbol.Highlight == null)
			{
				// Made once per symbol and parented under it so it follows the symbol; later calls
				// reactivate it and set it up again.
				symbol.Highlight = new GameObject("highlight").AddComponent<HighlightObject>();
				symbol.Highlight.transform.parent = symbol.transform;
			}
			symbol.Highlight.gameObject.SetActive(true);
			symbol.Highlight.Color = color;
			symbol.Highlight.Setup(timing);
			symbol.Highlight.StartHighlights(showParticles, delay);
		}

		public void RemoveHighlight(Symbol symbol)
		{
			if (symbol.Highlight != null)
			{
				symbol.Highlight.StopHighlights();
				symbol.Highlight.gameObject.SetActive(false);
			}
		}

		public void ReturnMaterials(ref List<Material> materials)
		{
			// This only clears the caller's reference through ref; the materials themselves are
			// not destroyed.
			materials = null;
		}

		public void ReturnAnimation(Animator animator)
		{
			if (animator != null)
			{
				animator.gameObject.SetActive(false);
				animator.transform.parent = transform;
			}
		}

		public void ReturnUnifiedSymbol(GameObject unifiedSymbol)
		{
			if (unifiedSymbol != null)
			{
				unifiedSymbol.SetActive(false);
				unifiedSymbol.transform.parent = transform;
			}
		}
	}
}
