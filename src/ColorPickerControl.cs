using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Colour picker with 0–255 RGB sliders and input fields, a palette and a newest-first history.
/// Every event passes back the userData given to Show().
/// </summary>
public class ColorPickerControl : MonoBehaviour
{
    // This delegate will pass back the new color, as well as the user data that was
    // passed into Show().
    public delegate void ColorChangedDelegate(Color color, object userData);

    public object m_userData;
    private List<Color> m_colorHistory = new List<Color>();
    public int m_colorHistorySize = 5;

    public Slider m_redSlider;
    public Slider m_greenSlider;
    public Slider m_blueSlier;
    public InputField m_redInput;
    public InputField m_greenInput;
    public InputField m_blueInput;

    public ListboxManager m_paletteManager;
    public ListboxManager m_historyManager;
    public List<Color> m_colorPalette;
    private List<Color> m_activePalette;

    public GameObject m_container;
    public Image m_colorPreview;
    public Image m_oldColorPreview;
    public Color m_color = Color.white;
    public Color m_oldColor = Color.white;

    public event ColorChangedDelegate OnColorChanged;
    public event ColorChangedDelegate OnColorPicked;
    public event ColorChangedDelegate OnColorCanceled;

    void Awake()
    {
        // Removing the handler before adding it keeps exactly one subscription.
        m_paletteManager.OnEntrySelected -= OnPaletteEntryPicked;
        m_paletteManager.OnEntrySelected += OnPaletteEntryPicked;

        m_historyManager.OnEntrySelected -= OnHistryEntryPicked;
        m_historyManager.OnEntrySelected += OnHistryEntryPicked;
    }

    /// <summary>
    /// m_color and m_oldColor both start at curColor, and cancel reports m_oldColor. A null
    /// colorsToUse falls back to the inspector palette, and palette picks index into whichever list
    /// is used.
    /// </summary>
    public void Show(Color curColor, object userData, List<Color> colorsToUse = null)
    {
        m_color = curColor;
        m_oldColor = curColor;
        m_userData = userData;

        UpdateColorPreview();
        m_oldColorPreview.color = curColor;

        m_paletteManager.ClearList();
        m_historyManager.ClearList();

        m_activePalette = colorsToUse == null ? m_colorPalette : colorsToUse;

        foreach (Color c in m_activePalette)
        {
            // Each entry's userData is the boxed Color, which the fill callback casts back to
            // paint the swatch.
            m_paletteManager.AppendEntry(c,
                (index, entryObj) =>
                {
                    ListboxEntry entry = entryObj.GetComponent<ListboxEntry>();
                    Image img = entryObj.GetComponentInChildren<Image>();
                    if (entry != null && img != null)
                    {
                        img.color = (Color)entry.m_userData;
                    }
                });
        }

        // At most m_colorHistorySize history entries are listed.
        int histSize = Mathf.Min(m_colorHistorySize, m_colorHistory.Count);
        for (int i = 0; i < histSize; i++)
        {
            m_historyManager.AppendEntry(m_colorHistory[i],
                (index, entryObj) =>
                {
                    ListboxEntry entry = entryObj.GetComponent<ListboxEntry>();
                    Image img = entryObj.GetComponentInChildren<Image>();
                    if (entry != null && img != null)
                    {
                        img.color = (Color)entry.m_userData;
                    }
                });
        }

        UpdateSlidersAndInputs();

        m_container.SetActive(true);
    }

    public void SetColor(Color color, bool sendMessage = true)
    {
        m_color = color;
        ColorChanged(sendMessage);
    }

    /// <summary>
    /// Updates the preview panel color from the current m_color value.
    /// </summary>
    private void UpdateColorPreview()
    {
        m_colorPreview.color = m_color;
    }

    /// <summary>
    /// Callback for all 3 RGB sliders.
    /// </summary>
    /// <param name="colorIndex">
    /// 0 for red, 1 for green, 2 for blue.
    /// </param>
    public void OnSliderChanged(int colorIndex)
    {
        switch (colorIndex)
        {
            // Slider values run 0–255 and are scaled to 0–1, so 128 becomes about 0.502.
            case 0: m_color.r = m_redSlider.value / 255.0f; break;
            case 1: m_color.g = m_greenSlider.value / 255.0f; break;
            case 2: m_color.b = m_blueSlier.value / 255.0f; break;
        }

        ColorChanged();
    }

    /// <summary>
    /// Callback for all three RGB input fields.
    /// </summary>
    /// <param name="colorIndex">
    /// 0 for red, 1 for green, 2 for blue.
    /// </param>
    public void OnInputChanged(int colorIndex)
    {
        switch (colorIndex)
        {
            // The typed text is read as an integer on the same 0–255 scale.
            case 0: if (!int.TryParse(m_redInput.text, out int r)) return; m_color.r = r / 255.0f; break;
            case 1: if (!int.TryParse(m_greenInput.text, out int g)) return; m_color.g = g / 255.0f; break;
            case 2: if (!int.TryParse(m_blueInput.text, out int b)) return; m_color.b = b / 255.0f; break;
        }

        ColorChanged();
    }

    /// <summary>
    /// Callback for selecting an entry in the palette list.
    /// </summary>
    private void OnPaletteEntryPicked(int index)
    {
        // The index follows the order in which Show appended the active palette.
        m_color = m_activePalette[index];
        ColorChanged();
    }

    /// <summary>
    /// Callback for selecting an entry in the history list.
    /// </summary>
    private void OnHistryEntryPicked(int index)
    {
        m_color = m_colorHistory[index];
        ColorChanged();
    }

    /// <summary>
    /// Updates the preview color, sliders, input fields, and sends the change message.
    /// </summary>
    /// <param name="sendMessage">
    /// If false, the color changed message will not be broadcast.  Useful if we don't
    /// want the host form to react to this color change (e.g. if the form itself
    /// set the color).
    /// </param>
    private void ColorChanged(bool sendMessage = true)
    {
        UpdateColorPreview();
        UpdateSlidersAndInputs();

        if (sendMessage)
            OnColorChanged?.Invoke(m_color, m_userData);
    }

    /// <summary>
    /// Fill all the sliders and input fields from the current m_color value.
    /// </summary>
    private void UpdateSlidersAndInputs()
    {
        // The WithoutNotify setters keep these updates from re-entering OnSliderChanged or
        // OnInputChanged. The int cast truncates, so 0.5 shows as 127, not 128.
        m_redSlider.SetValueWithoutNotify(m_color.r * 255.0f);
        m_greenSlider.SetValueWithoutNotify(m_color.g * 255.0f);
        m_blueSlier.SetValueWithoutNotify(m_color.b * 255.0f);

        m_redInput.SetTextWithoutNotify(((int)(m_color.r * 255.0f)).ToString());
        m_greenInput.SetTextWithoutNotify(((int)(m_color.g * 255.0f)).ToString());
        m_blueInput.SetTextWithoutNotify(((int)(m_color.b * 255.0f)).ToString());
    }

    public void OnDonePressed()
    {
        // Only a colour that differs from the starting one is added. Earlier identical history
        // entries stay.
        if (m_color != m_oldColor)
        {
            // If the user selected a color, add it to their history list for later convenience
            m_colorHistory.Insert(0, m_color);

            // remove old entries from the history list if its grown too large
            while (m_colorHistory.Count > m_colorHistorySize)
            {
                // Trims from the tail, dropping the oldest colours.
                m_colorHistory.RemoveAt(m_colorHistorySize);
            }
        }

        // Hidden before the event fires, so handlers see the picker already closed.
        m_container.SetActive(false);
        OnColorPicked?.Invoke(m_color, m_userData);
    }

    public void OnCancelPressed()
    {
        // Reports the starting colour and leaves the history unchanged.
        OnColorCanceled?.Invoke(m_oldColor, m_userData);
        m_container.SetActive(false);
    }
}
