using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering.PostProcessing;

/*---------------------------------------------------------------------------------------
  Helpers
-------------------------------------------------------------------------------------*/

/// <summary>
/// Small shared routines: game message (de)serialisation, piece ids, user data paths, number and
/// money text, party and stat names and colours, the category enums' values, and the camera's
/// post-processing values.
/// </summary>
public static class Helpers
{
    #region Serialization

    /// <summary>
    /// Game messages travel as BinaryFormatter bytes, the format the saves use, so the runtime
    /// class of the message (a GAMEMSG_* subclass) comes back out of Deserialize.
    /// </summary>
    public static byte[] SerializeToByteArray<T>(T obj)
    {
        BinaryFormatter formatter = new BinaryFormatter();
        using (MemoryStream stream = new MemoryStream())
        {
            formatter.Serialize(stream, obj);
            return stream.ToArray();
        }
    }

    /// <summary>
    /// Returns null (default) for bytes that hold no T, which OnGameMessage checks for.
    /// </summary>
    public static T Deserialize<T>(byte[] bytes)
    {
        BinaryFormatter formatter = new BinaryFormatter { Binder = new GameDataBinder() };
        try
        {
            using (MemoryStream stream = new MemoryStream(bytes))
            {
                object obj = formatter.Deserialize(stream);
                return (obj is T) ? (T)obj : default(T);
            }
        }
        catch (SerializationException e)
        {
            Debug.LogWarning("Failed to deserialize a " + typeof(T).Name + ": " + e.Message);
            return default(T);
        }
    }

    /// <summary>
    /// Saves and game messages may come from another party, so BinaryFormatter may make only the
    /// game's, the engine's and Steam's types, and the .NET values, arrays and collections that
    /// they hold. Any other type stops the read with a SerializationException.
    /// </summary>
    public sealed class GameDataBinder : SerializationBinder
    {
        static readonly HashSet<Type> s_collections = new HashSet<Type>
        {
            typeof(List<>), typeof(Dictionary<,>), typeof(KeyValuePair<,>),
            EqualityComparer<int>.Default.GetType().GetGenericTypeDefinition()
        };

        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !IsGameData(type))
            {
                throw new SerializationException("Not a game data type: " + typeName);
            }
            return type;
        }

        static bool IsGameData(Type type)
        {
            if (type.IsArray)
            {
                return IsGameData(type.GetElementType());
            }
            if (type.IsGenericType)
            {
                return s_collections.Contains(type.GetGenericTypeDefinition()) && Array.TrueForAll(type.GetGenericArguments(), IsGameData);
            }
            return type.IsPrimitive || type == typeof(string) || type.Assembly == typeof(Helpers).Assembly
                || type.Assembly == typeof(Vector3).Assembly || type.Assembly == typeof(Steamworks.CSteamID).Assembly;
        }
    }

    #endregion

    #region Collections

    /// <summary>
    /// An empty (or missing) list gives null/default, so callers keep what they had.
    /// </summary>
    public static T ChooseRandomObjectFromList<T>(List<T> list)
    {
        if (list == null || list.Count == 0)
        {
            return default(T);
        }
        return list[UnityEngine.Random.Range(0, list.Count)];
    }

    /// <summary>
    /// Shuffles in place (Fisher-Yates).
    /// </summary>
    public static void ShuffleList<T>(List<T> list)
    {
        for (int i = list.Count - 1; i > 0; --i)
        {
            int j = UnityEngine.Random.Range(0, i + 1);
            T temp = list[i];
            list[i] = list[j];
            list[j] = temp;
        }
    }

    /// <summary>
    /// Shallow copy: a new dictionary holding the same keys and values.
    /// </summary>
    public static Dictionary<K, V> CopyDictionary<K, V>(Dictionary<K, V> source)
    {
        return new Dictionary<K, V>(source);
    }

    #endregion

    #region Pieces and activists

    /// <summary>
    /// The id is built only from its four parts, so the same inputs always give the same id (an HQ
    /// upgrade rebuilds its level-1 id this way) and different inputs never share one.
    /// </summary>
    public static string CreatePieceUID(int iPieceType, int iOwner, int iStateID, int iTurn)
    {
        return string.Format("{0}_{1}_{2}_{3}", iPieceType, iOwner, iStateID, iTurn);
    }

    /// <summary>
    /// Left-party activists are the PA_DEM_* pieces, the others PA_REP_*, each group in PA_TYPE
    /// order.
    /// </summary>
    public static PIECE_TYPE GetOperativePieceType(PA_TYPE type, int iParty)
    {
        PIECE_TYPE firstOfParty = (iParty == (int)PartyCategories.PARTY_LEFT) ? PIECE_TYPE.PA_DEM_FIXER : PIECE_TYPE.PA_REP_FIXER;
        return firstOfParty + (int)type;
    }

    public static CPoliticalActivist CreateActivist(PA_TYPE type)
    {
        switch (type)
        {
            case PA_TYPE.PA_FIXER:
                return new CFixer();
            case PA_TYPE.PA_CHEERLEADER:
                return new CCheerleader();
            case PA_TYPE.PA_SMEARMERCHANT:
                return new CSmearMerchant();
            case PA_TYPE.PA_SPINDOCTOR:
                return new CSpinDoctor();
            case PA_TYPE.PA_INTIMIDATOR:
                return new CIntimidator();
        }
        return null;
    }

    /// <summary>
    /// Matches an activist's name ("Fixer", "SmearMerchant", ...), ignoring case. An unknown name
    /// gives PA_NONE.
    /// </summary>
    public static PA_TYPE GetActivistTypeFromString(string strType)
    {
        for (int i = (int)PA_TYPE.PA_RANDOM_ACTIVISTS_START; i <= (int)PA_TYPE.PA_RANDOM_ACTIVISTS_END; ++i)
        {
            if (string.Equals(CreateActivist((PA_TYPE)i).m_strName, strType, StringComparison.OrdinalIgnoreCase))
            {
                return (PA_TYPE)i;
            }
        }
        Debug.LogWarning("Unknown operative type: " + strType);
        return PA_TYPE.PA_NONE;
    }

    /// <summary>
    /// Spawns a "vfx" bundle effect above the player's candidate (or running mate) piece.
    /// </summary>
    public static void SpawnVFXAtCandidatePosition(string strVFX, int iPlayerID, float fYOffset, float fZOffset, bool bIsRunningMate)
    {
        CPlayerInfo player = World.g_World.GetPlayer(iPlayerID);
        string strUID = bIsRunningMate ? player.GetRunningMatePieceUID() : player.GetCandidatePieceUID();
        CPMGamePiece piece = CPMGamePieceManager.g_GameObjectManager.GetPieceByUID(strUID);
        UnityEngine.Object vfx = AssetBundleManager.LoadAsset(strVFX, "vfx");
        if (piece == null || vfx == null)
        {
            return;
        }

        Vector3 pos = piece.transform.position;
        pos.y += fYOffset;
        pos.z += fZOffset;
        UnityEngine.Object.Instantiate((GameObject)vfx, pos, Quaternion.identity);
    }

    #endregion

    #region Headquarters

    // Sprite names (uiassets) of the three HQ families, in HQData row order.
    private static readonly string[] HQ_ICON_FAMILIES = { "CampaignOffice", "ConsultingOffice", "OutreachCenter" };

    /// <summary>
    /// HQ piece types run REP levels 1-3 then DEM levels 1-3 for campaign HQs, consulting offices
    /// and outreach centres in turn; HQData rows run levels 1-3 per family from row 1. Any other
    /// piece gives row 0.
    /// </summary>
    private static int GetHQDataRow(int iPieceType, out bool bLeftParty)
    {
        int offset = iPieceType - (int)PIECE_TYPE.REP_HEADQUARTERS1;
        int iPiecesPerFamily = 2 * Constants.MAX_HQ_LEVEL;
        bLeftParty = (offset % iPiecesPerFamily) >= Constants.MAX_HQ_LEVEL;
        if (iPieceType < (int)PIECE_TYPE.REP_HEADQUARTERS1 || iPieceType > (int)PIECE_TYPE.DEM_OUTREACHCENTER3)
        {
            return 0;
        }
        return (offset / iPiecesPerFamily) * Constants.MAX_HQ_LEVEL + (offset % Constants.MAX_HQ_LEVEL) + 1;
    }

    private static string[] GetHQEffects(int iPieceType)
    {
        bool bLeftParty;
        return DataManager.HQData[GetHQDataRow(iPieceType, out bLeftParty)].strBonusText.Split(new[] { "\\n" }, StringSplitOptions.None);
    }

    public static string GetHQDisplayName(int iPieceType)
    {
        bool bLeftParty;
        return DataManager.HQData[GetHQDataRow(iPieceType, out bLeftParty)].strName;
    }

    public static string GetHQ_Effect1(int iPieceType)
    {
        return GetHQEffects(iPieceType)[0];
    }

    /// <summary>
    /// "" when the HQ has a single effect line.
    /// </summary>
    public static string GetHQ_Effect2(int iPieceType)
    {
        string[] effects = GetHQEffects(iPieceType);
        return (effects.Length > 1) ? effects[1] : "";
    }

    /// <summary>
    /// "HQ_&lt;Family&gt;_L&lt;level&gt;_&lt;Blue|Red&gt;" from uiassets, e.g. HQ_CampaignOffice_L1_Blue.
    /// </summary>
    public static Sprite GetHQIconSprite(int iPieceType)
    {
        bool bLeftParty;
        int row = GetHQDataRow(iPieceType, out bLeftParty);
        if (row == 0)
        {
            return null;
        }
        string strSprite = string.Format("HQ_{0}_L{1}_{2}", HQ_ICON_FAMILIES[(row - 1) / Constants.MAX_HQ_LEVEL],
            (row - 1) % Constants.MAX_HQ_LEVEL + 1, bLeftParty ? "Blue" : "Red");
        return AssetBundleManager.LoadAsset<Sprite>(strSprite, "uiassets");
    }

    #endregion

    #region Issues and speeches

    /// <summary>
    /// Supporting our own issue or attacking the opponent for opposing one is favorable.
    /// </summary>
    public static bool IsFavorableSpeech(int iStance)
    {
        return iStance == Constants.STANCE_I_FAVOR || iStance == Constants.STANCE_OP_OPPOSE;
    }

    /// <summary>
    /// Maps a stance value onto the seven IssueStances steps: 0 is DONT_CARE, and each side's three
    /// steps cover up to ISSUE_DEFAULT_VALUECAP (value * 3 / 10, rounded, clamped).
    /// </summary>
    public static int GetIssueSupport(int iStanceValue)
    {
        int iSteps = (int)IssueStances.ISSUESTANCE_SUPER_STRONGLY_SUPPORT - (int)IssueStances.ISSUESTANCE_DONT_CARE;
        int index = (int)IssueStances.ISSUESTANCE_DONT_CARE + Mathf.RoundToInt((float)iStanceValue * iSteps / Constants.ISSUE_DEFAULT_VALUECAP);
        return Mathf.Clamp(index, (int)IssueStances.ISSUESTANCE_SUPER_STRONGLY_OPPOSE, (int)IssueStances.ISSUESTANCE_SUPER_STRONGLY_SUPPORT);
    }

    /// <summary>
    /// The ad's copy is the issue's description and its tag line the sponsoring candidate's name.
    /// </summary>
    public static bool GetIssueTagLines(CIssue issue, int iOwnerID, int iStance, ref string strText, ref string strTag)
    {
        if (issue == null)
        {
            return false;
        }
        strText = issue.GetDescription();
        strTag = World.g_World.GetPlayer(iOwnerID).GetCandidate().CalcFullname();
        return true;
    }

    /// <summary>
    /// The ad's picture is the issue's own image; false when the issue has none.
    /// </summary>
    public static bool GetIssueImage(CIssue issue, int iStance, ref string strImage)
    {
        if (issue == null || issue.GetIcon() == "")
        {
            return false;
        }
        strImage = issue.GetIcon();
        return true;
    }

    #endregion

    #region Parties

    // Indexed by PartyCategories: left, right, independent.
    private static readonly string[] PARTY_MEMBER_NAMES = { "Democrat", "Republican", "Independent" };
    private static readonly string[] PARTY_ADJECTIVES = { "Democratic", "Republican", "Independent" };

    private static string GetPartyString(string[] names, int iParty)
    {
        return (iParty >= 0 && iParty < names.Length) ? names[iParty] : "";
    }

    /// <summary>
    /// A member of the party ("Democrat from Ohio"); "" for a tie or no party.
    /// </summary>
    public static string GetPoliticalPartyName(int iParty)
    {
        return GetPartyString(PARTY_MEMBER_NAMES, iParty);
    }

    /// <summary>
    /// The party as named before a noun ("Democratic Town Hall"); "" for a tie or no party.
    /// </summary>
    public static string GetPartyName(int iParty)
    {
        return GetPartyString(PARTY_ADJECTIVES, iParty);
    }

    public static string GetPartyAdjective(int iParty)
    {
        return GetPartyString(PARTY_ADJECTIVES, iParty);
    }

    public static Color GetPoliticalPartyColor(PartyCategories party)
    {
        return Constants.PARTY_COLOR_ZOOMED_IN[(int)party];
    }

    #endregion

    #region Game settings

    public static CampaignLengthValues GetCampaignLength(CampaignLengthCategories category)
    {
        switch (category)
        {
            case CampaignLengthCategories.CAMPAIGNLENGTH_SHORT:
                return CampaignLengthValues.CAMPAIGNLENGTHVALUE_SHORT;
            case CampaignLengthCategories.CAMPAIGNLENGTH_MEDIUM:
                return CampaignLengthValues.CAMPAIGNLENGTHVALUE_MEDIUM;
            case CampaignLengthCategories.CAMPAIGNLENGTH_LONG:
                return CampaignLengthValues.CAMPAIGNLENGTHVALUE_LONG;
            case CampaignLengthCategories.CAMPAIGNLENGTH_EPIC:
                return CampaignLengthValues.CAMPAIGNLENGTHVALUE_EPIC;
        }
        return CampaignLengthValues.INVALID_CAMPAIGN_LENGTH_VALUE;
    }

    /// <summary>
    /// Seconds per week, the GameSpeedValues entry of the same name (snail is 0: no timer).
    /// </summary>
    public static int GetTurnSpeed(GameSpeedCategories category)
    {
        switch (category)
        {
            case GameSpeedCategories.GAMESPEED_TURTLE:
                return (int)GameSpeedValues.GAMESPEED_TURTLE;
            case GameSpeedCategories.GAMESPEED_GOPHER:
                return (int)GameSpeedValues.GAMESPEED_GOPHER;
            case GameSpeedCategories.GAMESPEED_RABBIT:
                return (int)GameSpeedValues.GAMESPEED_RABBIT;
            case GameSpeedCategories.GAMESPEED_CHEETAH:
                return (int)GameSpeedValues.GAMESPEED_CHEETAH;
        }
        return (int)GameSpeedValues.GAMESPEED_SNAIL;
    }

    /// <summary>
    /// STARTINGFUNDS_50 .. _200 give 0.5 .. 2.0; anything else 1.
    /// </summary>
    public static float GetStartingFundsFactor(StartingFundsCategories category)
    {
        switch (category)
        {
            case StartingFundsCategories.STARTINGFUNDS_50:
                return 0.5f;
            case StartingFundsCategories.STARTINGFUNDS_150:
                return 1.5f;
            case StartingFundsCategories.STARTINGFUNDS_200:
                return 2.0f;
        }
        return 1.0f;
    }

    /// <summary>
    /// The AI's timings are written for a 41-week campaign; this scales such a week to the current
    /// campaign's length (week * goal / 41, rounded).
    /// </summary>
    public static int GetActualWeekFromFortyOneWeekValue(int iWeek)
    {
        return Mathf.RoundToInt((float)iWeek * World.g_World.GetWeekGoal() / (float)CampaignLengthValues.CAMPAIGNLENGTHVALUE_LONG);
    }

    #endregion

    #region Stats

    /// <summary>
    /// Spinner option strings prefix + NAME + suffix for the enum values start .. end-1, e.g.
    /// "{Stats:STAMINAVALUE_SLEEPY}"; bUpperCase upper-cases the enum names.
    /// </summary>
    public static string[] GetEnumOptionStrings<T>(string strPrefix, string strSuffix, int iEnd, int iStart = 0, bool bUpperCase = false) where T : struct
    {
        string[] options = new string[iEnd - iStart];
        for (int i = iStart; i < iEnd; ++i)
        {
            string strName = Enum.GetName(typeof(T), i);
            options[i - iStart] = strPrefix + (bUpperCase ? strName.ToUpper() : strName) + strSuffix;
        }
        return options;
    }

    /// <summary>
    /// The "Stats" string of the value, keyed like the spinner options: STAMINAVALUE_SLEEPY, ...
    /// </summary>
    public static string GetStatDisplayName<T>(T value) where T : struct
    {
        return Localization.GetString("Stats", typeof(T).Name.ToUpper() + "_" + value.ToString().ToUpper());
    }

    /// <summary>
    /// Splits the stat's range into as many equal bands as Constants.STAT_COLORS has colours,
    /// lowest value first.
    /// </summary>
    private static Color GetStatColor<T>(T value) where T : struct
    {
        int iMin = int.MaxValue;
        int iMax = int.MinValue;
        foreach (object v in Enum.GetValues(typeof(T)))
        {
            iMin = Mathf.Min(iMin, Convert.ToInt32(v));
            iMax = Mathf.Max(iMax, Convert.ToInt32(v));
        }
        int index = (Convert.ToInt32(value) - iMin) * Constants.STAT_COLORS.Length / (iMax - iMin + 1);
        return Constants.STAT_COLORS[Mathf.Clamp(index, 0, Constants.STAT_COLORS.Length - 1)];
    }

    public static Color GetStaminaColor(StaminaValue value) { return GetStatColor(value); }
    public static Color GetIntelligenceColor(IntelligenceValue value) { return GetStatColor(value); }
    public static Color GetCharismaColor(CharismaValue value) { return GetStatColor(value); }
    public static Color GetMediaBiasColor(MediaBiasValue value) { return GetStatColor(value); }
    public static Color GetMinorityAppealColor(MinorityAppealValue value) { return GetStatColor(value); }
    public static Color GetExperienceColor(ExperienceValue value) { return GetStatColor(value); }
    public static Color GetStartingMoneyColor(StartingMoneyValue value) { return GetStatColor(value); }

    #endregion

    #region Text

    /// <summary>
    /// Digits grouped by thousands ("1,234,000"). The short form shows values from 1000 on in
    /// whole thousands with Common.ThousandShort ("1,234K").
    /// </summary>
    public static string FormatLargeNumber(int iValue, bool bShort)
    {
        if (bShort && (iValue >= 1000 || iValue <= -1000))
        {
            return (iValue / 1000).ToString("N0", CultureInfo.InvariantCulture) + Localization.GetString("Common", "ThousandShort");
        }
        return iValue.ToString("N0", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// "$" before FormatLargeNumber, with the sign in front: -25000 short is "-$25K".
    /// </summary>
    public static string FormatMoneyToString(int iDollars, bool bShort)
    {
        if (iDollars < 0)
        {
            return "-$" + FormatLargeNumber(-iDollars, bShort);
        }
        return "$" + FormatLargeNumber(iDollars, bShort);
    }

    /// <summary>
    /// Sets every label under the button (the button itself may be the label).
    /// </summary>
    public static void ChangeButtonText(GameObject button, string strText)
    {
        foreach (Text text in button.GetComponentsInChildren<Text>())
        {
            text.text = strText;
        }
    }

    public static void ChangeButtonTextAlpha(GameObject button, float fAlpha)
    {
        foreach (Text text in button.GetComponentsInChildren<Text>())
        {
            Color color = text.color;
            color.a = fAlpha;
            text.color = color;
        }
    }

    #endregion

    #region Files and scenes

    public static bool IsSceneLoaded(string strScene)
    {
        return SceneManager.GetSceneByName(strScene).isLoaded;
    }

    /// <summary>
    /// The user's data folder plus a sub-folder such as "/Saves"; "" gives the folder itself.
    /// Callers create the folder when they write.
    /// </summary>
    public static string GetUserDataDir(string strSubDir)
    {
        return Application.persistentDataPath + strSubDir;
    }

    /// <summary>
    /// Custom candidate configs and files both live in the user's Candidates folder, where the
    /// editor saves them and DataLoader reads them.
    /// </summary>
    public static string GetUserCandidateConfigPath()
    {
        return GetUserDataDir(Constants.CUSTOM_CANDIDATE_DIR);
    }

    public static string GetUserCandidateFilePath()
    {
        return GetUserDataDir(Constants.CUSTOM_CANDIDATE_DIR);
    }

    /// <summary>
    /// Splits at the last '/' or '\': folder (without the separator), name, extension (with its
    /// dot).
    /// </summary>
    public static void SplitPath(string strFullPath, out string strDir, out string strName, out string strExt)
    {
        int iSeparator = strFullPath.LastIndexOfAny(new[] { '/', '\\' });
        strDir = (iSeparator >= 0) ? strFullPath.Substring(0, iSeparator) : "";
        string strFile = strFullPath.Substring(iSeparator + 1);
        strExt = Path.GetExtension(strFile);
        strName = strFile.Substring(0, strFile.Length - strExt.Length);
    }

    /// <summary>
    /// Joins folder, name and extension; trailing '/' or '\' on the folder are dropped.
    /// </summary>
    public static void MakePath(out string strPath, string strDir, string strName, string strExt)
    {
        strPath = Path.Combine(strDir.TrimEnd('/', '\\'), strName + strExt);
    }

    #endregion

    #region Post-processing

    private static bool s_bForceBlur = false;
    private static Vector3? s_v3DepthOfField = null;
    // Focus distance, aperture and focal length that blur the whole view while a screen covers
    // the map: the nearest focus, widest aperture and longest lens depth of field allows.
    private static readonly Vector3 FORCED_BLUR_DEPTH_OF_FIELD = new Vector3(0.1f, 0.05f, 300.0f);

    private static PostProcessVolume GetMainCameraVolume()
    {
        Camera camera = Camera.main;
        return (camera != null) ? camera.GetComponentInChildren<PostProcessVolume>() : null;
    }

    private static void ApplyDepthOfField(Vector3 v3FocusApertureFocalLength)
    {
        PostProcessVolume volume = GetMainCameraVolume();
        DepthOfField depthOfField = (volume != null && volume.profile != null) ? volume.profile.GetSetting<DepthOfField>() : null;
        if (depthOfField != null && depthOfField.active)
        {
            depthOfField.focusDistance.value = v3FocusApertureFocalLength.x;
            depthOfField.aperture.value = v3FocusApertureFocalLength.y;
            depthOfField.focalLength.value = v3FocusApertureFocalLength.z;
        }
    }

    /// <summary>
    /// x, y, z = focus distance, aperture, focal length of the main camera's depth of field. While
    /// a blur is forced the value is only kept, and put back when the blur ends.
    /// </summary>
    public static void SetDepthOfField(Vector3 v3FocusApertureFocalLength)
    {
        s_v3DepthOfField = v3FocusApertureFocalLength;
        if (!s_bForceBlur)
        {
            ApplyDepthOfField(v3FocusApertureFocalLength);
        }
    }

    /// <summary>
    /// Blurs the map behind a full screen window, or gives it back its depth of field.
    /// </summary>
    public static void ForceBlur(bool bForce)
    {
        s_bForceBlur = bForce;
        if (bForce)
        {
            ApplyDepthOfField(FORCED_BLUR_DEPTH_OF_FIELD);
        }
        else if (s_v3DepthOfField.HasValue)
        {
            ApplyDepthOfField(s_v3DepthOfField.Value);
        }
    }

    /// <summary>
    /// No post-processing object of the game (nor the post-processing package) holds a tilt shift,
    /// so the value has nowhere to go.
    /// </summary>
    public static void SetTiltShift(float fAmount)
    {
    }

    /// <summary>
    /// The options' anti-aliasing: FXAA or none on every camera's post-process layer.
    /// </summary>
    public static void SetAntiAliasing(bool bEnable)
    {
        foreach (PostProcessLayer layer in UnityEngine.Object.FindObjectsOfType<PostProcessLayer>())
        {
            layer.antialiasingMode = bEnable ? PostProcessLayer.Antialiasing.FastApproximateAntialiasing : PostProcessLayer.Antialiasing.None;
        }
    }

    /// <summary>
    /// The options' motion blur, switched on every post-process volume that has one.
    /// </summary>
    public static void SetMotionBlur(bool bEnable)
    {
        foreach (PostProcessVolume volume in UnityEngine.Object.FindObjectsOfType<PostProcessVolume>())
        {
            MotionBlur motionBlur = (volume.profile != null) ? volume.profile.GetSetting<MotionBlur>() : null;
            if (motionBlur != null)
            {
                motionBlur.active = bEnable;
            }
        }
    }

    #endregion
}
