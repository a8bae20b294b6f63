namespace Ralvelia
{
	// Fonts by slot: the game layers use font[1] (atlas 0), the UI layers font[2] (atlas 1); font[0] is unused.
	public enum FontIndex
	{
		KAI_FONT = 1,
		RAT_FONT,
		TOTAL_FONT
	}
}
