using UnityEngine;
using UnityEngine.UI;

/**
Our components to do animations need to expose a delegate for when they're finished that accepts a UserData object, ex:

delegate Foo(object userData)
**/

// --------------------------- [Sprite Color Fade] -------------------------

public class TintShift : AnimationBase
{
	// We need to call back into the script that's modifying the color value of the sprite color so it can push the new color value into the Sprite.color field
	public delegate void ColorUpdatedDelegate(Color c, object userData);
    public event ColorUpdatedDelegate OnColorUpdate;

	// Start and target color values
	public Color m_targetColor;
	public Color m_startingColor;
	
	/// <summary>
	/// When the component is destroyed on completion, listeners are sent the exact target colour.
	/// </summary>
	void OnDestroy()
	{
		// When our tint animation component is destroyed, quickly set the color to done.
		if (OnColorUpdate != null)
			OnColorUpdate(m_targetColor, m_userData);
	}

	protected override void AnimUpdate(float curTime)
	{
		// Linear lerp on normalized time from AnimationBase.
		Color outputColor = Color.Lerp(
			m_startingColor,
			m_targetColor,
			curTime
		);

		if (OnColorUpdate != null)
			OnColorUpdate(outputColor, m_userData);
	}
}
