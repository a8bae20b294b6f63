/*
 * Builds the four gem-pack purchase entries as parallel arrays, formatting amounts through
 * game.ConvertToScore, so game must be usable when the constructor runs. Packs 1 to 3 also get a
 * banner naming bonus gems from gem_extra; pack 0 gets none.
 */
using UnityEngine;

namespace Ralvelia {
	public class IAPManager {
		public bool[] iap_permanent = new bool[4];
		public int[] iap_price_tier = new int[4];
		public int[] iap_purchase_count = new int[4];
		public string[] iap_price_string = new string[4];
		public string[] iap_name = new string[4];
		public string[] iap_desc = new string[4];
		public string[] iap_desc2 = new string[4];
		public string[] iap_banner = new string[4];
		public int[] iap_icon = new int[4];
		public int[] gem_amounts = new int[]{25000, 75000, 160000, 350000};
		public int[] gem_extra = new int[]{0, 12500, 35000, 100000, 250000, 0};
		public static int NUM_IAPS = 0;
		public static int GEMS_BOUGHT;
		public RGame game;

		public IAPManager(RGame g)
		{
			game = g;
			// The static NUM_IAPS is set to 4 by every construction; the arrays are sized 4
			// independently.
			int num_iaps = NUM_IAPS = 4;
			for (int i = 0; i < num_iaps; i++)
			 {
				iap_permanent[i] = false;
				// iap_desc is not reset in this loop, but all four entries are written below.
				iap_price_tier[i] = 1;
				iap_purchase_count[i] = 0;
				iap_name[i] = string.Empty;
				iap_price_string[i] = string.Empty;
				iap_desc2[i] = string.Empty;
				iap_banner[i] = string.Empty;
			 }
			int t = 0;
			iap_price_tier[t] = 2;
			iap_name[t] = "SOME GEMS";
			iap_desc[t] = (game.ConvertToScore(gem_amounts[t]) + " GEMS FOR UPGRADES & STUFF");
			iap_icon[t] = 42;
			t = 1;
			iap_price_tier[t] = 5;
			iap_name[t] = "MANY GEMS";
			iap_desc[t] = (game.ConvertToScore(gem_amounts[t]) + " GEMS FOR UPGRADES & STUFF");
			iap_banner[t] = ("+" + game.ConvertToScore(gem_extra[t]) + " FREE GEMS");
			iap_icon[t] = 41;
			t = 2;
			iap_price_tier[t] = 10;
			iap_name[t] = "LOTS OF GEMS";
			iap_desc[t] = (game.ConvertToScore(gem_amounts[t]) + " GEMS FOR UPGRADES & STUFF");
			iap_banner[t] = ("+" + game.ConvertToScore(gem_extra[t]) + " FREE GEMS");
			iap_icon[t] = 40;
			t = 3;
			iap_price_tier[t] = 20;
			iap_name[t] = "TONS OF GEMS";
			iap_desc[t] = (game.ConvertToScore(gem_amounts[t]) + " GEMS FOR UPGRADES & STUFF");
			iap_banner[t] = ("+" + game.ConvertToScore(gem_extra[t]) + " FREE GEMS");
			iap_icon[t] = 39;
			for (int i = 0; i < 4; i++) {
				// Every tier is positive, so all four get a price string. In the editor, the
				// string is tier minus one followed by ".99", so tier 5 gives "4.99". Elsewhere it
				// stays "-".
				if ( iap_price_tier[i] > 0) {
					if (UnityEngine.Application.isEditor) {
						iap_price_string[i] = (iap_price_tier[i] - 1).ToString() + ".99";
					} else {
						iap_price_string[i] = "-";
					}
                 }
             }
		}
	}
}
