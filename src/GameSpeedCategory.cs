public enum GameSpeedCategories
{
	GAMESPEED_SNAIL,
	GAMESPEED_TURTLE,
	GAMESPEED_GOPHER,
	GAMESPEED_RABBIT,
	GAMESPEED_CHEETAH,
	GAMESPEED_CATEGORIES,

	INVALID_GAMESPEED_CATEGORY = int.MaxValue
}

public enum GameSpeedValues
{
	/// <summary>
	/// Snail is 0; from turtle to cheetah the values fall from 90 to 30.
	/// </summary>
	GAMESPEED_SNAIL = 0,
	GAMESPEED_TURTLE = 90,
	GAMESPEED_GOPHER = 60,
	GAMESPEED_RABBIT = 45,
	GAMESPEED_CHEETAH = 30,
	/// <summary>
	/// A speed of 0 means weeks only advance when asked.
	/// </summary>
	NO_PROGRESSION = GAMESPEED_SNAIL,
}
