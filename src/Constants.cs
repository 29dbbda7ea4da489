/*
 * Collects the game-wide tuning numbers, invalid-value markers, file and folder names, colors,
 * animation curves and string keys that the rest of the program reads straight from this static
 * class. For example, COperative.Apply reads the two enthusiasm values. Const entries are copied
 * into each place that uses them at compile time. The static entries (colors, curves, ad costs,
 * help keys) are ordinary fields that any code can change at run time. They are set by the type
 * initializer in declaration order, so a later field can read an earlier one.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

/*---------------------------------------------------------------------------------------
  Constants
-------------------------------------------------------------------------------------*/

public static class Constants
{
    //File locations
    public const String MAPS_FOLDER = "/Data/English/Maps";  //Map configs

    //Magic Values
    public const int INVALID_DATA = int.MaxValue;
    /// <summary>
    /// Index lookups use -1 as their invalid value, while the ID markers below use int.MaxValue. A
    /// test against one of them will not catch the other.
    /// </summary>
    public const int IDX_INVALID = -1;
    public const int RANDOMIZE_STATE_ISSUE_IMPORTANCE = 0;
    public const int SAVE_VERSION = 1;
    public const int SUPPORTED_SAVE_VERSION = -1;
    public const int CANDIDATE_FILE_VERSION = 1;
    public const int SUPPORTED_CANDIDATE_VERSION = -1;
    /// <summary>
    /// This flag is const and so fixed for each build. The name list on the next line is a plain
    /// static List, so any code can add to it or replace it at run time.
    /// </summary>
    public const bool IS_INFLUENCER_BUILD = false;
    public static List<string> INFLUENCER_CANDIDATES = new List<string> { "DonaldTrump", "MikePence", "TulsiGabbard", "AndrewYang", "PeteButtigieg" };

    //Literal Constants
    public const int MONEY_DIGITS = 2;
    /// <summary>
    /// MONEY_FACTOR is ten to the power MONEY_DIGITS: scaling 12.34 by it gives 1234, and dividing
    /// by it restores the two decimal places. Keep the two values in step.
    /// </summary>
    public const int MONEY_FACTOR = 100;
    public const int MAX_INITIAL_MONEY = 5000;
    public const int BANKRUPTCY_DONOR_NEW_FUNDS = 100;

    public const int SHORT_STRING_LENGTH = 100;
    public const int MED_STRING_LENGTH = 1000;
    public const int LONG_STRING_LENGTH = 5000;

    public const int HOMESTATE_STARTING_ENTHUSIASM = 15;
    public const int RUNNINGMATE_HOMESTATE_STARTING_ENTHUSIASM = 10;

    /// <summary>
    /// These relative paths use backslash separators in verbatim strings, unlike MAPS_FOLDER and
    /// the save and candidate folders, which use forward slashes.
    /// </summary>
    public const string PREFS_FILE = @"Data\Prefs.dat";
    public const string CAMPAIGN_USERS_FILE = @"Campaign\CampaignUsers.Users";
    public const string CAMPAIGN_LADDER_FILE = @"Data\CampaignLadder.Ladder";
    public const string PM_PREFS_FILE = @".\PolMachine.ini";
    public const string PM_HIGHSCORES_FILE = @".\HighScores.PMScoreData";

    public const string DEFAULT_REPUBLICAN = "JebBush";
    public const string DEFAULT_DEMOCRAT = "HillaryClinton";
    public const string DEFAULT_CREDITS_CANDIDATE = "AbrahamLincoln";
    public const string GRAPHICS_ICONS_PATH = @"Gfx\Icons\";
    public const int MAX_CANDIDATES_FROM_FILE = 500;
    public const int MAX_LOCKED_PORTRAITS = 100;
    public const int MAX_LOCKED_CANDIDATES = 100;
    public const int LADDER_MODE_SLOTS = 6;

    //Colors
    public static Color[] STATE_COLORS_ZOOMED_IN = { new Color32(120, 125, 125, 255),
                                                            new Color32(255, 0, 204, 255),
                                                            new Color32(90, 100, 140, 255),
                                                            new Color32(40, 69, 245,255),
                                                            new Color32(151, 64, 69, 255),
                                                            new Color32(245, 1, 0, 255)};

    /// <summary>
    /// This palette matches the zoomed-in one entry for entry, except index 1, which is darker
    /// here. Each Color32 becomes a Color with channels from 0 to 1, so 255 maps to 1.0.
    /// </summary>
    public static Color[] STATE_COLORS_ZOOMED_OUT = { new Color32(120, 125, 125, 255),
                                                            new Color32(230, 0, 180, 255),
                                                            new Color32(90, 100, 140, 255),
                                                            new Color32(40, 69, 245,255),
                                                            new Color32(151, 64, 69, 255),
                                                            new Color32(245, 1, 0, 255)
                                                            };
    /// <summary>
    /// Static initializers run in declaration order, so the state palettes must stay above these
    /// arrays; if they were moved below, they would still be null here and the type initializer
    /// would throw. The party entries take state indices 3, 5, 0 and 1 in that order. Color is a
    /// struct, so each element is a copy, and later edits to the state palettes do not reach it.
    /// </summary>
    public static Color[] PARTY_COLOR_ZOOMED_IN = { STATE_COLORS_ZOOMED_IN[3],
                                                         STATE_COLORS_ZOOMED_IN[5],
                                                         STATE_COLORS_ZOOMED_IN[0],
                                                         STATE_COLORS_ZOOMED_IN[1]};
    public static Color[] PARTY_COLOR_ZOOMED_OUT = { STATE_COLORS_ZOOMED_OUT[3],
                                                         STATE_COLORS_ZOOMED_OUT[5],
                                                         STATE_COLORS_ZOOMED_OUT[0],
                                                         STATE_COLORS_ZOOMED_OUT[1] };

    /// <summary>
    /// The border color is the same at both zoom levels; only the emission color changes between
    /// them.
    /// </summary>
    public static Color STATE_BORDER_COLOR_ZOOMED_OUT = new Color32(100, 100, 110, 255);
    public static Color STATE_BORDER_EMISSION_ZOOMED_OUT = new Color32(40, 42, 55, 255);

    public static Color STATE_BORDER_COLOR_ZOOMED_IN = new Color32(100, 100, 110, 255);
    public static Color STATE_BORDER_EMISSION_ZOOMED_IN = new Color32(80, 100, 190, 255);

    //[Curves]
    public static AnimationCurve LINEAR_CURVE = AnimationCurve.Linear(0.0f, 0.0f, 1.0f, 1.0f);
    /// <summary>
    /// Both this curve and the linear one above run from (0,0) to (1,1), so they differ only in how
    /// fast the value moves between the ends.
    /// </summary>
    public static AnimationCurve EASING_CURVE = AnimationCurve.EaseInOut(0.0f, 0.0f, 1.0f, 1.0f);

    /// <summary>
    /// The value overshoots to 1.25 at time 0.75 and settles to 1 at time 1, so an animated value
    /// passes its target briefly before it lands.
    /// </summary>
    public static AnimationCurve BOUNCE_CURVE = new AnimationCurve(
             new Keyframe(0, 0f),
             new Keyframe(.75f, 1.25f),
             new Keyframe(1, 1f)
         );


    //[Election Fun Stuff]
    public static int CONTESTED_ANIM_CYCLES = 3;
    /// <summary>
    /// Three cycles of 0.1 add up to 0.3, which is less than the 1.1 reveal length. These are
    /// static fields rather than const, so they can be retuned while the game runs.
    /// </summary>
    public static float CONTESTED_ANIM_CYCLE_LENGHT = 0.1f;
    public static float CONTESTED_ANIM_REVEAL_LENGTH = 1.1f;

    //[Help Icon Strings]
    public static String IS_ENTHUSIASMBONUS = "__ENTHUSIASMBONUS";
    /// <summary>
    /// Every help-icon key starts with a double underscore. The keys are mutable static strings,
    /// not constants.
    /// </summary>
    public static String IS_STAMINACOSTSCALE = "__STAMINACOSTSCALE";
    public static String IS_FUNDRAISINGPERCENT = "__FUNDRAISINGPERCENT";
    public static String IS_ENTHUSIASMSCALE = "__ENTHUSIASMSCALE";
    public static String IS_ADCOSTSCALE = "__ADCOSTSCALE";
    public static String IS_ADMAINTENANCESCALE = "__ADMAINTENANCESCALE";
    public static String IS_PREPPEDINTERVIEW = "__PREPPEDINTERVIEW";

    //[Global Ad Costs]
    public static int ADS_WEEKLY_COST_TELEVISION = 30;
    /// <summary>
    /// As set here, the first television cost is fifteen times the weekly cost (450 against 30).
    /// These values are static, not const, so other code can change them at run time.
    /// </summary>
    public static int ADS_INITIAL_COST_TELEVISION = 450;
    public static float ADS_NATIONAL_MOD_TELEVISION = 3.0f;
    public static float ADS_LOCAL_MOD_TELEVISION = 10.0f;
    public static float ADS_MEDIA_MULTIPLIER_TELEVISON = 0.03f;

    //[Entourage]
    public static float INTIMIDATOR_EFFECT = -4.0f;
    /// <summary>
    /// The intimidator and cheerleader effects mirror each other at -4 and +4. The smear and spin
    /// effects are smaller fractions with opposite signs.
    /// </summary>
    public static float SPINDOCTOR_EFFECT = 0.25f;
    public static float SMEARMERCHANT_EFFECT = -0.2f;
    public static float CHEERLEADER_EFFECT = 4.0f;
    /// <summary>
    /// The three polling thresholds halve at each step: 0.1, then 0.05, then 0.025.
    /// </summary>
    public static float POLLING_LARGE_LEAD = 0.1f;
    public static float POLLING_MEDIUM_LEAD = 0.05f;
    public static float POLLING_SMALL_LEAD = 0.025f;
    public static String HELP_MOVEMENT = "HELP_MOVEMENT";

    //[Stat Colors]
    public static Color[] STAT_COLORS = { Color.red, Color.yellow, Color.cyan, Color.green };

    //[Buttons]
    public static Color ENABLED_BUTTON_COLOR = Color.white;
    /// <summary>
    /// A disabled button keeps the white tint at half alpha, so only its transparency marks the
    /// disabled state.
    /// </summary>
    public static Color DISABLED_BUTTON_COLOR = new Color(1.0f, 1.0f, 1.0f, 0.5f);

    //[Ad Targets]
    public const int ADS_TARGET_PLAYER = 0;
    /// <summary>
    /// The valid targets are 0 and 1, and ADS_NUM_TARGETS counts them. The invalid value
    /// int.MaxValue lies outside 0 to ADS_NUM_TARGETS - 1, so a bounds check against the count also
    /// rejects it.
    /// </summary>
    public const int ADS_TARGET_OPPONENT = 1;
    public const int ADS_NUM_TARGETS = 2;
    public const int ADS_TARGET_INVALID = int.MaxValue;

    //[Ad Attributes]
    public const int ADS_ATTRIBUTE_INTELLIGENCE = 0;
    /// <summary>
    /// Attributes follow the same pattern as targets: indices 0 to 5, a count of 6, and
    /// int.MaxValue as the invalid value.
    /// </summary>
    public const int ADS_ATTRIBUTE_INTEGRITY = 1;
    public const int ADS_ATTRIBUTE_PHILOSOPHY = 2;
    public const int ADS_ATTRIBUTE_MILITARY = 3;
    public const int ADS_ATTRIBUTE_EXPERIENCE = 4;
    public const int ADS_ATTRIBUTE_CREDIBILITY = 5;
    public const int ADS_NUM_ATTRIBUTES = 6;
    public const int ADS_ATTRIBUTE_INVALID = int.MaxValue;

    //[Misc Globals]
    public const int INVALID_PLAYER_ID = int.MaxValue;
    /// <summary>
    /// Player, ad and state IDs share int.MaxValue as their invalid value, as INVALID_DATA does, so
    /// all of these constants compare equal to one another.
    /// </summary>
    public const int INVALID_AD_ID = int.MaxValue;
    public const int INVALID_STATE_ID = int.MaxValue;
    public const int MAX_CANDIDATE_ISSUES = 20;
    public const int MAX_POINTS_PER_ATTRIBUTE = 10;
    public const int MAX_ATTRIBUTE_POINTS_MODIFIER = 5;
    public const int MAX_DEMOGRAPHIC_APPEAL = 11;
    public const int MIN_DEMOGRAPHIC_APPEAL = 0;

    public const int STANCE_I_FAVOR = 0;
    /// <summary>
    /// The four stance indices, 0 to 3, match STANCE_NUM_STANCES. The two-value set below reuses 0
    /// and 1, so a stance number on its own does not tell which set it comes from.
    /// </summary>
    public const int STANCE_I_OPPOSE = 1;
    public const int STANCE_OP_FAVOR = 2;
    public const int STANCE_OP_OPPOSE = 3;

    public const int STANCE_I_HAVE = 0;
    public const int STANCE_OP_LACKS = 1;

    public const int STANCE_NUM_STANCES = 4;

    //[Misc Actions]
    public const int STAMINA_COST_SPEECH = 5;
    public const int STAMINA_COST_FUNDRAISING = 3;
    public const int STAMINA_COST_TRAVEL = 1;
    public const int STAMINA_COST_CREATEAD = 4;
    public const int STAMINA_COST_MOVEAD = 2;
    public const int STAMINA_COST_HEADQUARTERS = 4;
    public const int STAMINA_COST_CONSULTINGOFFICE = 4;
    public const int STAMINA_COST_OUTREACHCENTER = 4;
    public const int STAMINA_COST_MOVEOPERATIVE = 1;
    public const int STAMINA_COST_BUILDCAPITAL = 3;
    public const int STAMINA_COST_BUILDCRED = 3;

    /// <summary>
    /// A pool of 14 covers two speeches and one fundraiser (5 + 5 + 3 = 13), but not three speeches
    /// (15).
    /// </summary>
    public const int STAMINA_MAX = 14;
    public const int BASE_STAMINA = 0;
    public const int STAMINA_RESTBONUS_MULTIPLIER = 4;
    public const int CONSECUTIVE_TURNS_TO_STAMINA_DECREASE = 10;
    public const int STAMINA_BANK_TO_INCREASE = 20;

    public const int COST_MOVEOPERATIVE = 5;
    /// <summary>
    /// Moving a candidate costs five times as much as moving an operative (25 against 5). The
    /// stamina cost of moving an operative is listed separately above.
    /// </summary>
    public const int COST_MOVECANDIDATE = 25;

    //[Capital and Credibility]
    public const int COST_CAMPAIGN_OPTION01 = 200;
    public const int COST_CAMPAIGN_OPTION02 = 350;
    public const int COST_CAMPAIGN_OPTION03 = 500;

    public const int CONSULTING_OFFICE_PRODUCTION_L1 = 1;
    /// <summary>
    /// Office production doubles at each level: 1, 2, 4.
    /// </summary>
    public const int CONSULTING_OFFICE_PRODUCTION_L2 = 2;
    public const int CONSULTING_OFFICE_PRODUCTION_L3 = 4;

    //[Headquarter States]
    public const int MINIMUM_FUNDRAISER_AMOUNT = 10;
    /// <summary>
    /// A factor of 0.333 is just under one third: 300 multiplied by it gives 99.9.
    /// </summary>
    public const float DESTROY_HEADQUARTERS_COMPENSATION_MULTIPLIER = 0.333f;
    /// <summary>
    /// Importance is bounded between 0 and 200, and score between 0 and 300.
    /// </summary>
    public const float IMPORTANCE_CAP_MAX = 200.0f;
    public const float IMPORTANCE_CAP_MIN = 0.0f;
    public const float SCORE_CAP_MAX = 300.0f;
    public const float SCORE_CAP_MIN = 0.0f;
    public const int ISSUE_DEFAULT_VALUECAP = 10;

    //[Endorsement Bonus]
    public const float ENDORSEMENT_ENTHUSIASM = 5.0f;

    //[Running Mate Globals]
    public const int RUNNINGMATE_NUM_MOVES_PER_TURN = 1;
    public const float RUNNINGMATE_WAIT_AFTER_ACTION = 1.0f;
    public const int RUNNINGMATE_AI_LEVEL = 3;
    public const int NEWS_POPUP_DURATION = 5;
    public const float NO_NEWS_ADD_RANDOM_TIMER = 1.0f;
    public const int NUM_NEWS_LESS_ADD_RANDOM = 2;
    public const int NUM_NEWS_RANDOM_PER_WEEK = 2;
    public const int MAX_OPERATIVES_PER_TURN = 1;

    //[Operatives Globals]
    public const int OPERATIVE_COST = 100;
    public const int OPERATIVE_COST_INCREMENT = 100;
    /// <summary>
    /// The top operative cost equals OPERATIVE_COST at 100, and the minimum is half of that.
    /// </summary>
    public const int COST_OPERATIVE_MIN = 50;
    public const int COST_OPERATIVE_MAX = 100;
    public const int OPERATIVE_SPAWN_STARTING_TURN = 5;
    public const float OPERATIVE_CHANCE_TO_SPAWN_EACH_TURN = 0.30f;
    public const float COST_OPERATIVE_INCREASE_PER_TURN = 0.10f;
    /// <summary>
    /// This value is int.MaxValue, the same as the invalid-ID constants. Adding any positive count
    /// to it wraps to a negative number in unchecked int arithmetic.
    /// </summary>
    public const int OPERATIVE_DURATION = int.MaxValue;

    //[ TownHall Stuff ]
    public const float TOWN_HALL_BASE_CHANCE = 0.3f;
    /// <summary>
    /// If the per-missed-turn increase is added to the base, one missed turn raises 0.3 to 0.63,
    /// and two raise it to 0.96.
    /// </summary>
    public const float TOWN_HALL_CHANCE_INCREASE = 0.10f;
    public const float TOWN_HALL_CHANCE_INCREASE_PER_MISSED_TURN = 0.33f;
    public const int TOWN_HALL_MIN_POINTS = 1;
    /// <summary>
    /// A single town hall gives 1 or 2 points, the combined total is 6, and media bias can add up
    /// to 3.
    /// </summary>
    public const int TOWN_HALL_MAX_POINTS = 2;
    public const int TOWN_HALL_MAX_COMBINEDPOINTS = 6;
    public const int TOWN_HALL_MAX_POINT_INCREASE_FROM_MEDIA_BIAS = 3;
    public const int STAMINA_COST_TOWN_HALL = 2;
    public const int TOWN_HALL_DURATION = 1;

    /// <summary>
    /// Political opportunities use the same base chance and per-missed-turn increase as town halls.
    /// </summary>
    public const float POL_OPP_BASE_CHANCE = 0.3F;
    public const float POL_OPP_CHANCE_INCREASE_PER_MISSED_TURN = 0.33f;

    //[ NewGame Stuff That Should Be In Design ] [ HQ's ]
    public const int MAX_HQ_LEVEL = 3;
    /// <summary>
    /// Consulting offices produce political capital at 1, 3 and 7 by size and no PR clout. Outreach
    /// centers below give the reverse: PR clout at 1, 3 and 7 and no political capital.
    /// </summary>
    public const int CONSULTING_OFFICE_SMALL_PCPERWEEK = 1;
    public const int CONSULTING_OFFICE_MID_PCPERWEEK = 3;
    public const int CONSULTING_OFFICE_LARGE_PCPERWEEK = 7;
    public const int CONSULTING_OFFICE_SMALL_PRCLOUTPERWEEK = 0;
    public const int CONSULTING_OFFICE_MID_PRCLOUTPERWEEK = 0;
    public const int CONSULTING_OFFICE_LARGE_PRCLOUTPERWEEK = 0;

    public const int OUTREACH_CENTER_SMALL_PCPERWEEK = 0;
    public const int OUTREACH_CENTER_MID_PCPERWEEK = 0;
    public const int OUTREACH_CENTER_LARGE_PCPERWEEK = 0;
    public const int OUTREACH_CENTER_SMALL_PRCLOUTPERWEEK = 1;
    public const int OUTREACH_CENTER_MID_PRCLOUTPERWEEK = 3;
    public const int OUTREACH_CENTER_LARGE_PRCLOUTPERWEEK = 7;

    /// <summary>
    /// At each size, the outreach center modifier is exactly double the consulting office one (0.05
    /// against 0.10, 0.10 against 0.20, 0.15 against 0.30).
    /// </summary>
    public const float CONSULTING_OFFICE_SMALL_ENTHUSIASM_MODIFIER = 0.05f;
    public const float CONSULTING_OFFICE_MID_ENTHUSIASM_MODIFIER = 0.10f;
    public const float CONSULTING_OFFICE_LARGE_ENTHUSIASM_MODIFIER = 0.15f;
    public const float OUTREACH_CENTER_SMALL_ENTHUSIASM_MODIFIER = 0.10f;
    public const float OUTREACH_CENTER_MID_ENTHUSIASM_MODIFIER = 0.20f;
    public const float OUTREACH_CENTER_LARGE_ENTHUSIASM_MODIFIER = 0.30f;
    //[World Map Stuff]
    public const int STATESMAP_TILE_WIDTH = 64;
    public const int STATESMAP_TILE_HEIGHT = 64;
    /// <summary>
    /// The map holds at most 100 states, and a game runs at most 200 weeks.
    /// </summary>
    public const int MAX_NUM_STATES = 100;
    public const int MAX_NUM_WEEKS = 200;

    //[Fundraising]
    // "maximum amount by which you can increase your fundraising at a state by sacrificing your reputation (0.2 * 10 * 5 = 10% increase at max, money per state)"
    public const float BASE_FUNDRAISING_PERCENT_OF_STATE_WEALTH = 0.2f;
    // "in game ability that is multiplied by fundraising percent variable (10 * 0.2 * 5 = 10% max, in game attribute)"
    public const float MAX_FUNDRAISING_ABILITY = 10f;
    // "maximum amount that you can reach with your fundraising ability (0.2 * 10 * 5 = 10% max, money percentage)"
    public const float MAX_PERCENT_INCREASE_FROM_FUNDRAISING_ABILITY = 0.5f;
    // "penalty to having lower fundraising after you have done one fundraising (0.1 * 10 * 5 = 5% based on real fundraising ability of 10, so not calculated by * attribute multiplier)
    public const float REPEAT_FUNDRAISING_PENTALTY = 0.1f;
    //"maximum that penalty can get so people stop feeling bad about you (0.125 * 10 * 5 = 6.25% based on real fundraising ability of 10, so not multiplied by * attribute multiplier)
    public const float REPEAT_FUNDRAISING_PENTALTY_MIN = 0.125f;

    // "Interview Stuff"
    public const float IMPORTANCE_INTERVIEW_ADJUSTMENT = 0.1f;
    public const float IMPORTANCE_VOTE_SCALE = 1.5f;
    public const int INTERVIEW_MAX_ANSWERS = 5;
    public const int INTERVIEW_QUESTION_TIME = 61;
    public const int INTERVIEW_ICON_DURATION = 1;
    /// <summary>
    /// The interview gauge is symmetric around zero, running from -25 to 25, a span of 50.
    /// </summary>
    public const float INTERVIEWWND_GAUGE_MIN_VALUE = -25f;
    public const float INTERVIEWWND_GAUGE_MAX_VALUE = 25f;

    /// <summary>
    /// Pan times are 0 for instant, 2 for the intro and 4 for the outro. The position keys below
    /// are lowercase, and string comparison is case-sensitive by default, so a lookup must use the
    /// same case.
    /// </summary>
    public const float ITERVIEW_CAM_PAN_MOD = 1f;
    public const float INTERVIEW_CAM_PAN_INSTANT = 0f;
    public const float INTERVIEW_CAM_PAN_INTRO = 2f;
    public const float INTERVIEW_CAM_PAN_OUTTRO = 4f;
    public const float INTERVIEW_CAM_PAN_FIRST_QUESTION = 0.6f;
    public const string INTERVIEW_CAM_POS_INTRO = "intro";
    public const string INTERVIEW_CAM_POS_OUTTRO = "outtro";
    public const string INTERVIEW_CAM_POS_QUESTION = "question";
    public const string INTERVIEW_CAM_POS_RESPONSE = "response";

    //Talkshows and Town Halls
    public const int MAX_NUM_TALKSHOWS = 50;

    /// <summary>
    /// Special interests and exit-poll issues are each capped at 10.
    /// </summary>
    public const int MAX_SPECIAL_INTERESTS = 10;
    public const int MAX_EXIT_POLL_ISSUES = 10;

    public const int SPECIALINTEREST_COSTMOD_NOTPARTY = 2;
    public const int SPECIALINTEREST_COSTMOD_INCREMENT = 3;

    public const float ENTHUSIASM_NEWSPAPER = 1.0f;
    public const float ENTHUSIASM_RADIO = 0.75f;
    public const float ENTHUSIASM_TV = 2.0f;
    public const float ENTHUSIASM_FADE = 1.0f;
    /// <summary>
    /// COperative.Apply reads these two values. An ordinary operative adds 2.0 in its state; a
    /// running mate adds 3.0 there and 1.5 in each adjacent state.
    /// </summary>
    public const float ENTHUSIASM_OPERATIVE = 2.0f;
    public const float ENTHUSIASM_CANDIDATE = 3.0f;
    public const float ENTHUSIASM_MINIMUM = 10.0f;

    //[Election Scene Globals]
    public const float ELECTION_ZOOM = 50.0f;
    public const int DEFAULT_ELECTION_SPEED = 0;
    /// <summary>
    /// The slow setting pairs 25 with a flash value of 600, and the fast setting pairs 50 with 150.
    /// Doubling the first value goes with a quarter of the flash value.
    /// </summary>
    public const float ELECTION_V_SLOW = 25.0f;
    public const int ELECTION_FLASH_SLOW = 600;
    public const float ELECTION_V_FAST = 50.0f;
    public const int ELECTION_FLASH_FAST = 150;

    //[Sound Globals]
    public const int MAX_SOUNDS = 64;
    public const int MAX_MUSIC = 64;
    public const int MUS_SILENCE = 0;
    public const int MUS_MAIN = 1;
    public const int SND_CLICK = 0;

    public const float STARTING_VOLUME = -1000.0f;
    public const float MUSIC_VOLUME_MULT = 0.8f;

    //[Timing Values]
    public const int WEEK_FREQUENCY = 60000;  //milliseconds
    public const int TURN_FREQUENCY = 250;    //milliseconds

    //[Game Status Codes]
    public const int GAMESTATUS_NUM_ISSUES_TO_RANK = 5;
    public const int GAMESTATUS_NUM_UPDATES = 5;
    /// <summary>
    /// The status codes run from 0 to 4, from a new game through the three quarters to the last
    /// week.
    /// </summary>
    public const int GAMESTATUS_BEGINNEWGAME = 0;
    public const int GAMESTATUS_FIRSTQUARTER = 1;
    public const int GAMESTATUS_SECONDQUARTER = 2;
    public const int GAMESTATUS_THIRDQUARTER = 3;
    public const int GAMESTATUS_LASTWEEK = 4;
    //[Set Difficuly Values]
    public const StaminaValue DEFAULT_STAMINA = StaminaValue.sleepy;
    public const IntelligenceValue DEFAULT_INTELLIGENCE = IntelligenceValue.dim;
    public const CharismaValue DEFAULT_CHARISMA = CharismaValue.coldFish;
    public const MediaBiasValue DEFAULT_MEDIABIAS = MediaBiasValue.loathed;
    public const MinorityAppealValue DEFAULT_MINORITYAPPEAL = MinorityAppealValue.little;
    public const ExperienceValue DEFAULT_EXPERIENCE = ExperienceValue.little;
    public const StartingMoneyValue DEFAULT_STARTINGMONEY = StartingMoneyValue.poor;
    /// <summary>
    /// These are const fields of enum type. MAX_MEDIABIAS is a different member of the same enum as
    /// DEFAULT_MEDIABIAS.
    /// </summary>
    public const MediaBiasValue MAX_MEDIABIAS = MediaBiasValue.tingly;

    //[Save Games]
    public const int CURRENT_SAVED_GAME_VERSION = 10;

    //[Scene Names]
    public const string NEW_GAME_SCENE = "NewGameScene";
    public const string MAP_SCENE = "MapScene";

    //[Candidate Names]
    public const string _CHARISMA = "_CHARISMA";
    public const string _COMELINESS = "_COMELINESS";
    public const string _CREDIBILITY = "_CREDIBILITY";
    public const string _EXPERIENCE = "_EXPERIENCE";
    public const string _INTELLIGENCE = "_INTELLIGENCE";
    public const string _MEDIABIAS = "_MEDIABIAS";
    public const string _MINORITYAPPEAL = "_MINORITYAPPEAL";
    public const string _RELIGIOUS = "_RELIGIOUS";

    //[Custom Candidates]
    public const string CUSTOM_CANDIDATE_CONFIG = "CustomCandidateTemplate";
    public const string CUSTOM_CANDIDATE_DIR = "/Candidates";

    //[Saved Games]
    public const string SAVE_GAME_DIR = "/Saves";
    /// <summary>
    /// The extensions include their leading dot, so they can be added straight to a file name. The
    /// old extension is listed next to the current one.
    /// </summary>
    public const string SAVE_GAME_EXTENSION = ".PM20SAVE";
    public const string SAVE_GAME_OLD_EXTENSION = ".PMSAVE";

    //[Bobbleheads]
    public const string TEMPLATE_BOBBLEHEAD = "TemplateBobblehead";
    public const string TEMPLATE_BOBBLEHEAD_FEMALE = "TemplateBobblehead_Female";
    public const string BOBBLEHEAD_PART_ASSETGROUP = "bobbleheadpart";
    /// <summary>
    /// Every part tag is "bobblehead_" followed by the part name in lowercase.
    /// </summary>
    public const string BOBBLEHEAD_TAG_BODY = "bobblehead_body";
    public const string BOBBLEHEAD_TAG_HEAD = "bobblehead_head";
    public const string BOBBLEHEAD_TAG_NOSE = "bobblehead_nose";
    public const string BOBBLEHEAD_TAG_EAR = "bobblehead_ear";
    public const string BOBBLEHEAD_TAG_EYE = "bobblehead_eye";
    public const string BOBBLEHEAD_TAG_MOUTH = "bobblehead_mouth";
    public const string BOBBLEHEAD_TAG_GLASSES = "bobblehead_glasses";
    public const string BOBBLEHEAD_TAG_HAIRSTYLE = "bobblehead_hairstyle";
    public const string BOBBLEHEAD_TAG_EYEBROW = "bobblehead_eyebrow";
    public const string BOBBLEHEAD_TAG_FACIALHAIR = "bobblehead_facialhair";
    public const string BOBBLEHEAD_TAG_HAT = "bobblehead_hat";
    public const string BOBBLEHEAD_TAG_PROP = "bobblehead_prop";

    //BobbleHeadscales
    public const float BOBBLEHEAD_PART_SCALE_MOD = 1.0f;
    public const float BOBBLEHEAD_HEAD_SCALE_MOD = 1.0f;
    public const float BOBBLEHEAD_PART_OFFSET_MOD = 0.1f;
    /// <summary>
    /// The scale limits sit 0.5 on either side of 1.0, which is the value of the default head and
    /// part scale modifiers.
    /// </summary>
    public const float BOBBLEHEAD_MAX_SCALE = 1.5f;
    public const float BOBBLEHEAD_MIN_SCLAE = 0.5f;
    public const float BOBBLEHEAD_MATERIAL_SCALE_MOD = 0.5f;
    public const float BOBBLEHEAD_MATERIAL_OFFSET_MOD = 1.0f;
    /// <summary>
    /// Paired features have separate left and right locators, ending in _L and _R.
    /// </summary>
    public const string BOBBLEHEAD_LOC_EAR_LEFT = "LOC_EAR_L";
    public const string BOBBLEHEAD_LOC_EAR_RIGHT = "LOC_EAR_R";
    public const string BOBBLEHEAD_LOC_HAIRSTYLE = "LOC_HAIR";
    public const string BOBBLEHEAD_LOC_FACIALHAIR = "LOC_FACIALHAIR";
    public const string BOBBLEHEAD_LOC_NOSE = "LOC_NOSE";
    public const string BOBBLEHEAD_LOC_GLASSES = "LOC_GLASSES";
    public const string BOBBLEHEAD_LOC_EYEBROW_LEFT = "LOC_EYEBROW_L";
    public const string BOBBLEHEAD_LOC_EYEBROW_RIGHT = "LOC_EYEBROW_R";
    public const string BOBLBEHEAD_LOC_HAT = "LOC_HAT";
    public const string BOBBLEHEAD_LOC_HEAD = "LOC_HEAD";
    public const string BOBBLEHEAD_MODEL_EYES = "Eyes";
    public const string BOBBLEHEAD_MODEL_MOUTH = "Mouth";
    /// <summary>
    /// These are the "no part" names for the three optional parts: glasses, facial hair and props.
    /// </summary>
    public const string BOBBLEHEAD_NO_GLASSES = "NoGlasses";
    public const string BOBBLEHEAED_NO_FACIAL_HAIR = "NoFacialHair";
    public const string BOBBLEHEAD_NO_PROP = "NoProp";
    public const float BOBBLEHEAD_MAX_BOBBLE_DISTANCE = 12.0f;
    public const float BOBBLEHEAD_DEFAULT_SPEED = 3.0f;
    public const float BOBBLEHEAD_MIN_SAD_SWAY = 30.0f;
    public const float BOBBLEHEAD_MAX_SAD_SWAY = 30.0f;
    public const float BOBBLEHEAD_MAX_SAD_TURN = 8.0f;
    public const float BOBBLEHEAD_MAX_SAD_LEAN = 8.0f;
    public const float BOBBLEHEAD_SAD_SWAY_SPEED = 0.4f;

    //Bobble head mouse
    public const float BOBBLEHEAD_LOOK_AT_MOUSE_PERCENT = 0.5f;

    //Polling
    public const float MINORITY_APPEAL_BASE_MOD = 2f;

    //Multiplayer messaging
    public const int MAX_MESSAGE_SIZE = 1200;
    public const int MAX_STRING_SIZE = 512;
}
