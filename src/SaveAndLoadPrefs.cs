/*
 * Persists the options popup's settings as XML in Prefs.dat under the user data directory and
 * pushes them back out again. SaveOptions builds PrefsData from the popup's controls and writes
 * it. LoadOptions reads it back. The result is then copied into the popup by LoadDataIntoPopup or
 * applied to the screen, quality, audio and debug state by ApplySettings. On/off settings are
 * stored as ints, where only 1 counts as on.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using System.Text.RegularExpressions;

public static class SaveAndLoadPrefs
{
   /// <summary>
   /// The XmlElement names are the tags in the file. Renaming one makes existing files fall back to
   /// the initializer default for that field, since the serializer skips unknown elements.
   /// </summary>
   [Serializable]
   public class PrefsData
   {
        [XmlElement("EnableDebugMode")]
        public bool m_bDebugMode;
        [XmlElement("EnableCheats")]
        public bool m_bEnableCheats;
        [XmlElement("Fullscreen")]
        public int m_iFullscreen = 1;
        [XmlElement("AnitAliasing")]
        public int m_iAntiAliasing = 1;
        [XmlElement("MotionBlur")]
        public int m_iMotionBlur = 1;
        [XmlElement("AutoSave")]
        public int m_iAutoSave = 1;
        [XmlElement("ShowHelp")]
        public int m_iShowHelp = 1;
        [XmlElement("PreferredGFXQuality")]
        public int m_iPreferredGFXQuality = -1;
        [XmlElement("PreferredScreenWidth")]
        public int m_iPreferredScreenWidth = -1;
        [XmlElement("PreferredScreenHeight")]
        public int m_iPreferredScreenHeight = -1;
        [XmlElement("SFXVolume")]
        public float m_fSFXVolume = 1.0f;
        [XmlElement("MusicVolume")]
        public float m_fMusicVolume = 1.0f;

        public PrefsData() { }
        /// <summary>
        /// This constructor never sets the debug or cheat flags, so every file that SaveOptions
        /// writes carries false for both.
        /// </summary>
        public PrefsData(OptionsPopup optionsPopup)
        {
            m_iFullscreen = optionsPopup.m_Toggle_Fullscreen.isOn ? 1 : 0;
            m_iAntiAliasing = optionsPopup.m_Toggle_AntiAliasing.isOn ? 1 : 0;
            m_iMotionBlur = optionsPopup.m_Toggle_MotionBlur.isOn ? 1 : 0;
            m_iAutoSave = optionsPopup.m_Toggle_AutoSave.isOn ? 1 : 0;
            m_iShowHelp = optionsPopup.m_Toggle_ShowHelp.isOn ? 1 : 0;
            // Convert Resolution into screen width and height.
            int width = 0;
            int height = 0;
            string resolutionString = optionsPopup.m_ResolutionsDropdown.options[optionsPopup.m_ResolutionsDropdown.value].text;
            // Captures the two digit runs around " x ": "1920 x 1080" yields width 1920 and height
            // 1080. With no match or a failed parse, both stay 0.
            string pattern = @"([\d]+) x ([\d]+)";
            Match match = Regex.Match(resolutionString, pattern);
            if (match.Success)
            {
                int.TryParse(match.Groups[1].Value, out width);
                int.TryParse(match.Groups[2].Value, out height);
            }
            m_iPreferredScreenWidth = width;
            m_iPreferredScreenHeight = height;

            // The dropdown index is stored as-is and later passed straight to
            // QualitySettings.SetQualityLevel.
            m_iPreferredGFXQuality = optionsPopup.m_GFXQualityDropdown.value;

            m_fMusicVolume = optionsPopup.m_MusicSlider.value;
            m_fSFXVolume = optionsPopup.m_SoundSlider.value;
        }

        public void LoadDataIntoPopup(OptionsPopup optionsPopup)
        {
            optionsPopup.m_Toggle_Fullscreen.isOn = (m_iFullscreen == 1);
            optionsPopup.m_Toggle_AntiAliasing.isOn = (m_iAntiAliasing == 1);
            optionsPopup.m_Toggle_MotionBlur.isOn = (m_iMotionBlur == 1);
            optionsPopup.m_Toggle_AutoSave.isOn = (m_iAutoSave == 1);
            optionsPopup.m_Toggle_ShowHelp.isOn = (m_iShowHelp == 1);

            // Unity won't really support us changing these options until we restart the game.  
            // Lets make sure we just stash the data until we're in that flow.
            optionsPopup.m_intResolutionHeight = m_iPreferredScreenHeight;
            optionsPopup.m_intResolutionWidth = m_iPreferredScreenWidth;

            // SetValueWithoutNotify fills these controls without firing their change listeners,
            // unlike the toggles above, whose isOn is set directly.
            optionsPopup.m_GFXQualityDropdown.SetValueWithoutNotify(m_iPreferredGFXQuality);
            optionsPopup.m_MusicSlider.SetValueWithoutNotify(m_fMusicVolume);
            optionsPopup.m_SoundSlider.SetValueWithoutNotify(m_fSFXVolume);
        }
    }

   /// <summary>
   /// Returns the data written, or null if building, serializing or writing it threw.
   /// FileMode.Create replaces any existing file.
   /// </summary>
   public static PrefsData SaveOptions(OptionsPopup optionsPopup)
   {
        try
        {
            PrefsData optionsData = new PrefsData(optionsPopup);
            XmlSerializer serializer = new XmlSerializer(typeof(PrefsData));

            var optionsFile = Path.Combine(Helpers.GetUserDataDir(""), "Data\\Prefs.dat");
            Directory.CreateDirectory(Path.GetDirectoryName(optionsFile));

            var dataFile = new FileStream(optionsFile, FileMode.Create, FileAccess.Write);
            serializer.Serialize(dataFile, optionsData);
            dataFile.Close();

            return optionsData;
        }
        catch(System.Exception e)
        {
            Debug.Log("failed to write out options.");
        }

        return null;
    }

   public static PrefsData LoadOptions()
   {
        // Starts from the field initializers, which are returned unchanged when no file exists
        // yet.
        PrefsData loadedOptions = new PrefsData();

        var optionsFile = Path.Combine(Helpers.GetUserDataDir(""), "Data\\Prefs.dat");

        // early out of no options file yet.
        if (!File.Exists(optionsFile)) 
            return loadedOptions;

        XmlSerializer serializer = new XmlSerializer(typeof(PrefsData));
        var dataFile = new FileStream(optionsFile, FileMode.Open, FileAccess.Read);
        XmlReaderSettings readerSettings = new XmlReaderSettings();
        // A DTD in the file makes the reader throw instead of processing it, and the null resolver
        // stops any external resources from being fetched. These and any other read or parse
        // exceptions leave this method, which has no catch.
        readerSettings.DtdProcessing = DtdProcessing.Prohibit;
        readerSettings.XmlResolver = null;
        XmlReader reader = XmlReader.Create(dataFile, readerSettings);
        loadedOptions = (PrefsData)serializer.Deserialize(reader);
        reader.Close();
        dataFile.Close();

        return loadedOptions;
    }

   public static void ApplySettings(PrefsData settingsData)
   {
        // The same flag is passed to SetResolution below.
        bool wantsFullscreen = (settingsData.m_iFullscreen == 1);

        // screen mode settings.
        Screen.fullScreen = wantsFullscreen;
        // Reads the property back after setting it, then picks a borderless full-screen window or
        // a plain window to match.
        if (Screen.fullScreen)
        {
            Screen.fullScreenMode = FullScreenMode.FullScreenWindow;
        }
        else
        {
            Screen.fullScreenMode = FullScreenMode.Windowed;
        }

        Helpers.SetAntiAliasing(settingsData.m_iAntiAliasing == 1);
        Helpers.SetMotionBlur(settingsData.m_iMotionBlur == 1);
        QualitySettings.SetQualityLevel(settingsData.m_iPreferredGFXQuality);
        Screen.SetResolution(settingsData.m_iPreferredScreenWidth, settingsData.m_iPreferredScreenHeight, wantsFullscreen);
        MusicSystem.SetGlobalVolume(settingsData.m_fMusicVolume);
        SoundSystem.SetGlobalVolume(settingsData.m_fSFXVolume);
        Game.g_game.SetDebugMode(settingsData.m_bDebugMode);

        DebugManager.instance.SetDebugMode(settingsData.m_bEnableCheats);
   }
}
