/*
 * A left/right spinner that steps through a list of option strings and shows the current one,
 * localized or raw. Listeners can veto moves through CanChange, which decides whether each arrow
 * button can be used, and can react to changes through OnChange. Both arrows and SetValue go
 * through the same path, which stores the value, raises the event and refreshes the label and
 * buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpinnerControl : MonoBehaviour
{
    public Text m_label = null;
	public Button m_leftButton = null;
	public Button m_rightButton = null;

	/// <summary>
	/// Affects only whether the arrow buttons can be pressed; OnNextValue and OnPrevValue wrap
	/// either way.
	/// </summary>
	public bool m_wraps = true;

	public string[] m_options = null;

	[HideInInspector]		// hide because i accidentally change it when i break this prefab's reference... could yell at me if it's not set correctly...
	public bool m_translateOptions = true;

	[SerializeField]
	private int m_curOption;

	public object m_userData = null;

	public delegate void ValueChangedDelegate(SpinnerControl control);
	/// <summary>
	/// Returns whether moving to newValue is allowed; it is asked about both neighbouring indices
	/// each time the buttons are refreshed.
	/// </summary>
	public delegate bool CanChangeDelegate(SpinnerControl control, int newValue);
	public event ValueChangedDelegate OnChange = null;
	public event CanChangeDelegate CanChange = null;

	public void ClearCallbacks()
	{
		OnChange = null;
		CanChange = null;
	}

	/// <summary>
	/// Replaces the options and selects startingValue; the callback fires only if the index differs
	/// from the current one.
	/// </summary>
	public void SetOptions(string[] options, int startingValue = 0, bool triggerCallback = true)
	{
		m_options = options;
		SetValue(startingValue, triggerCallback);
	}

	public void OnNextValue()
	{
		SoundSystem.PlaySound(SoundFxType.Button_Click);

		// Past the last option wraps to 0.
		int newOption = m_curOption + 1;
		if (newOption >= m_options.Length)
		{
			newOption = 0;
		}
		SetValue(newOption);
	}

	public void OnPrevValue()
	{
		SoundSystem.PlaySound(SoundFxType.Button_Click);
		// Below 0 wraps to the last option.
		int newOption = m_curOption - 1;
		if (newOption < 0)
		{
			newOption = m_options.Length - 1;
		}
		SetValue(newOption);
	}

	public int GetValue()
	{
		return m_curOption;
	}

	/// <summary>
	/// The value is not range-checked. OnChange fires before the label is updated and only when the
	/// index actually changes.
	/// </summary>
	public void SetValue(int value, bool triggerCallback = true)
	{
		if (m_options.Length > 0)
		{
			bool changed = m_curOption != value;
			m_curOption = value;

			if (changed && triggerCallback && OnChange != null)
			{
				OnChange(this);
			}

			if (m_label)
			{
				if (m_translateOptions)
				{
					string option = Localization.GetString(m_options[m_curOption]);
					m_label.text = option;
				}
				else
				{
					m_label.text = m_options[m_curOption];
				}
			}
		}
		else
		{
			// With no options, the index resets to 0 and the label shows a fixed placeholder.
			m_curOption = 0;

			if (m_label)
			{
				m_label.text = "No Entries";
			}
		}
		UpdateButtons();
	}

	public void EnableButtons()
	{
		if (m_leftButton != null)
		{
			m_leftButton.gameObject.SetActive(true);
		}
		if (m_rightButton != null)
		{
			m_rightButton.gameObject.SetActive(true);
		}
	}

	public void DisableButtons()
	{
		if (m_leftButton != null)
		{
			m_leftButton.gameObject.SetActive(false);
		}
		if (m_rightButton != null)
		{
			m_rightButton.gameObject.SetActive(false);
		}
	}

	public void UpdateButtons()
	{
		int newOption = m_curOption + 1;
		int prevOption = m_curOption - 1;
		bool canNext = true;
		bool canPrev = true;
		if (!m_wraps)
		{
			// With wrapping on, next and prev are always allowed here, and CanChange is asked
			// about the unwrapped index, such as Length or -1.
			if (newOption >= m_options.Length)
			{				
				canNext = false;
			}
			if (prevOption < 0)
			{
				canPrev = false;
			}
		}

		if (canNext && CanChange != null)
		{
			canNext = CanChange(this, newOption);
		}

		if (canPrev && CanChange != null)
		{
			canPrev = CanChange(this, prevOption);
		}

		if (m_leftButton != null)
		{
			m_leftButton.interactable = canPrev;
		}
		if (m_rightButton != null)
		{
			m_rightButton.interactable = canNext;
		}
	}

	/// <summary>
	/// Re-applies the serialized index in the editor so the label and buttons follow Inspector
	/// edits.
	/// </summary>
	private void OnValidate()
	{
		SetValue(m_curOption, true);
	}
}
