/// <summary>
/// Five quality presets from lowest at 0 to highest at 4; NUM_VIDEO_PRESETS equals 5.
/// </summary>
public enum VideoQualityPresets
{
    VIDEO_PRESET_LOWEST,
    VIDEO_PRESET_LOW,
    VIDEO_PRESET_MID,
    VIDEO_PRESET_HIGH,
    VIDEO_PRESET_HIGHEST,
    NUM_VIDEO_PRESETS
}
