/*
 * Plain value record of seven integers: a rectangle, two offsets, an advance.
 */
namespace Ralvelia {
	public struct CharacterInfo {
		public int x;
		public int y;
		public int width;
		public int height;
		public int xoffset;
		public int yoffset;
		public int xadvance;
	}
}
