/*
 * Snapshots an options popup: each toggle is stored as 1 when on and 0 when off, and the popup's
 * resolution width and height are copied unchanged, with -1 if they were never set.
 */
using UnityEngine;

public class PrefsData {
    private int m_iFullscreen;
    private int m_iAntiAliasing;
    private int m_iMotionBlur;
    private int m_iAutoSave;
    private int m_iShowHelp;
    private int m_iResolutionWidth;
    private int m_iResolutionHeight;

    /// <summary>
    /// Reads the controls once at construction; later changes to the popup do not reach this
    /// object.
    /// </summary>
    public PrefsData(OptionsPopup optionsPopup) {
        m_iFullscreen = optionsPopup.m_Toggle_Fullscreen.isOn ? 1 : 0;
        m_iAntiAliasing = optionsPopup.m_Toggle_AntiAliasing.isOn ? 1 : 0;
        m_iMotionBlur = optionsPopup.m_Toggle_MotionBlur.isOn ? 1 : 0;
        m_iAutoSave = optionsPopup.m_Toggle_AutoSave.isOn ? 1 : 0;
        m_iShowHelp = optionsPopup.m_Toggle_ShowHelp.isOn ? 1 : 0;
        m_iResolutionWidth = optionsPopup.m_intResolutionWidth;	//not being used at the moment, resolution width and height
        m_iResolutionHeight = optionsPopup.m_intResolutionHeight;	//might not be needed
    }
}
