namespace Ralvelia
{
	// The game atlases: GameAtlas0 (game), GameAtlas1 (UI), GameAtlas2..5 (world decorators).
	public enum AtlasIndex
	{
		GAME_ATLAS,
		UI_ATLAS,
		WORLD1_ATLAS,
		WORLD2_ATLAS,
		WORLD3_ATLAS,
		WORLD4_ATLAS,
		TOTAL_ATLAS
	}
}
