namespace Ralvelia
{
	// An atlas entry's rectangle, in texture pixels.
	public struct AtlasCoord
	{
		public int left;
		public int top;
		public int width;
		public int height;
	}
}
