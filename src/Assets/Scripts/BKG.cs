namespace Ralvelia
{
	// particle textures in atlas[0], the indices Cat.cs and Item.cs pass raw
	public static class BKG
	{
		/// <summary>
		/// Cat.cs passes these values as literals (4, 7, 9, 83, 110), so changes here must be
		/// mirrored there.
		/// </summary>
		public const int poof_big = 4;
		public const int smoke = 7;
		public const int circle = 9;
		public const int twinkle = 83;
		public const int spark = 110;
	}
}
