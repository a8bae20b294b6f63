namespace Ralvelia
{
	// Markers drawn by the debug and tracer code; the comment gives the atlas each indexes.
	public enum UI
	{
		BANNER_PENTA = 21,	// 1: STAR1
		O = 29,				// 1: DOT1
		HEXI2 = 15			// 0: hexagon dot
	}
}
