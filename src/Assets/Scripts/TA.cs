namespace Ralvelia
{
	// Atlas entries the code names; the comment gives the atlas each indexes.
	public enum TA
	{
		BOX2 = 0,			// 0: solid white box (SOLID_BOX_CENTER)
		DECMARK2 = 1,		// 0: soft circle behind smoke puffs
		DEC = 7,			// 0: solid circle of smoke puffs
		BOX3 = 10,			// 0: up-down gradient box
		KAI_1 = 58,			// 0: the KAI font's page
		SOLID = 1,			// 1: the RAT font's page (GAMEFONT1_0)
		LETTER_MQ0 = 46,	// 1: title letters A-N (FONT_W1A)
		LETTER_MQ1 = 47,	// 1: title letters O-Z (FONT_W2A)
		CAT1 = 48,			// 1: title digits and marks (FONT_W3A)
		Q = LETTER_MQ0,
		R = LETTER_MQ1
	}
}
