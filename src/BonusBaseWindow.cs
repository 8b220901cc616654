/*
 * Copies the slot game's backdrop texture onto a bonus popup's background once it arrives, and
 * fits the frame and background to the screen's aspect ratio, with an extra enlarge-and-shift step
 * on 4:3 tablets. Subclasses must fill _frameTransform and _backgroundTexture before calling
 * Rescale or starting WaitForBackgroundTexture.
 */
using System.Collections;
using UnityEngine;

public class BonusBaseWindow : PopUpWindow
{
	private const float NARROW_ASPECT_SCALE_UP_PERCENT = 1.029f;
	private const float NARROW_ASPECT_VERTICAL_OFFSET = 19f;

	protected const string FRAME_LABEL = "Frame";
	protected const string BACKGROUND_LABEL = "Background";
	
	protected MeshRenderer _backgroundTexture;		
	protected Transform _frameTransform;		

	protected IEnumerator WaitForBackgroundTexture()
	{
		// Find the game manager in the scene.
		SlotsGameManager gameManager = GameObject.FindObjectOfType<SlotsGameManager>();

		// Polls once a second rather than every frame until the game manager reports that the
		// texture has arrived.
		while (!gameManager.BackdropTextureReceived)
		{
			yield return new WaitForSeconds(1.0f);
		}

		// Get the main game's background texture.
		MeshRenderer backdrop = gameManager.Backdrop;

		// Use the same texture for this window's background.
		_backgroundTexture.material.mainTexture = backdrop.material.mainTexture;

		yield break;
	}

	protected void Rescale()
	{
		AspectScale.Rescale(_frameTransform, 1.7777778f, 
				true, false, ScaleCondition.ScaleUpOrDown);
				
		AspectScale.Rescale(_backgroundTexture.transform, 1.3333333f, 
				true, true, ScaleCondition.ScaleUpOrDown);
				
		if(AspectScale.Is4x3Tablet)
		{
			FourByThreeScaleAndShift(_frameTransform);	
			FourByThreeScaleAndShift(_backgroundTexture.transform);	
		}
	}
	
	private void FourByThreeScaleAndShift(Transform tr)
	{
		float scaleAdjust = AspectScale.GetRelativeAspectRatio(1.3333333f);
	
		// With a relative ratio of 1, scalePercent is 1.3333333 / 1.029, about 1.296, and it grows
		// in proportion as the ratio rises.
		float scalePercent = (1.3333333f * scaleAdjust) / NARROW_ASPECT_SCALE_UP_PERCENT;
		
		AspectScale.Rescale(tr, scalePercent, false, true, ScaleCondition.ScaleUpOnly);
		
		Vector3 pos = tr.localPosition;
		// The offset is added before the multiply, so it is scaled too: a y of 0 with scaleAdjust
		// 1.1 ends at 20.9.
		pos.y += NARROW_ASPECT_VERTICAL_OFFSET;
		pos.y *= scaleAdjust;
		tr.localPosition = pos;
	}
}
