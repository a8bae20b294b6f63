/*
 * Keeps the costume catalogue as parallel arrays indexed by the integer value of CostumeType,
 * together with the costume currently worn in each of five categories. The constructor fills
 * default values, then overrides name, description, cost, texture and category for each known
 * costume, and builds one display-order list per category. EnableItem makes one costume the only
 * enabled entry in its category and copies its texture number or type index into the matching worn
 * field. EnableItems rebuilds those worn fields from the enabled flags alone.
 */
using UnityEngine;

namespace Ralvelia {
	public class CostumeManager{
		/// <summary>
		/// Category numbers 0 to 4 follow the order of category_name: eyewear 0, headwear 1,
		/// bodywear 2, special eyes 3, super trails 4. The constructor and the switch in EnableItem
		/// use these same numbers.
		/// </summary>
		public const int NUM_CATEGORIES = 5;
		public bool[] category_unlocked = new bool[CostumeManager.NUM_CATEGORIES]{false,false,false,false,false};
		public string[] category_name = new string[CostumeManager.NUM_CATEGORIES]{"EYEWEAR","HEADWEAR","BODYWEAR","SPECIAL EYES","SUPER TRAILS"};
		public int[] category_icons = new int[CostumeManager.NUM_CATEGORIES]{126,125,124,123,122};
		/// <summary>
		/// Every array from here to desc has one slot per CostumeType value, and the same index
		/// refers to the same costume in each of them.
		/// </summary>
		public bool[] bought = new bool[(int)CostumeType.NUM_COSTUME_TYPES];
		public bool[] enabled = new bool[(int)CostumeType.NUM_COSTUME_TYPES];
		/// <summary>
		/// Category of each costume. It stays -1 for any type the constructor does not assign.
		/// </summary>
		public int[] category = new int[(int)CostumeType.NUM_COSTUME_TYPES];
		public int[] cost = new int[(int)CostumeType.NUM_COSTUME_TYPES];
		public int[] icon = new int[(int)CostumeType.NUM_COSTUME_TYPES];
		public int[] tex = new int[(int)CostumeType.NUM_COSTUME_TYPES];
		public string[] name = new string[(int)CostumeType.NUM_COSTUME_TYPES];
		public string[] desc = new string[(int)CostumeType.NUM_COSTUME_TYPES];
		
		/// <summary>
		/// Per-category lists of CostumeType indices in the order they are presented. This order is
		/// set independently of the fill order above; for example, BUGEYE sits at slot 5, ahead of
		/// AVIATOR.
		/// </summary>
		public int[] list_glasses;
		public int[] list_hat;
		public int[] list_eye;
		public int[] list_neck;
		public int[] list_effect;
		
		
		/// <summary>
		/// Worn state: eye_type and effect_type hold a CostumeType index, while the three tex
		/// fields hold a texture number, with -1 where the worn item has none.
		/// </summary>
		public int eye_type = (int)CostumeType.EYES_NORMAL;
		public int effect_type = (int)CostumeType.EFFECT_NONE;
		public int neck_tex = -1;
		public int glasses_tex = -1;
		public int hat_tex = -1;

		/// <summary>
		/// Static, so each constructed manager overwrites it with the sum of every entry in cost.
		/// Any type left at the default 999 is counted too.
		/// </summary>
		public static int TOTAL_COST = 22;
		public RGame game;
		public CostumeManager(RGame g){
			game = g;
			for (int i = 0; i < NUM_CATEGORIES; i++) {
				category_unlocked[i] = false;
			}
			// Defaults for every type: no category, icon 101, cost 999, name taken from the enum
			// identifier, empty description and tex -1. The blocks below override these for known
			// costumes.
			for (int i = 0; i < (int)CostumeType.NUM_COSTUME_TYPES; i++) {
				bought[i] = false;
				enabled[i] = false;
				category[i] = -1;
				icon[i] = 101;
				cost[i] = 999;
				name[i] = ((CostumeType)i).ToString();
				desc[i] = string.Empty;
				tex[i] = -1;
			}
			
			// The "none" entry of each category costs 0 and sets no tex. Wearing it therefore sets
			// the category's texture field to -1.
			int n = (int)CostumeType.GLASSES_NONE;
			name[n] = "NONE";
			desc[n] = "PERFECT VISION";
			cost[n] = 0;
			category[n] = 0;
			
			n = (int)CostumeType.GLASSES_NERD;
			name[n] = "EYE GLASSES";
			desc[n] = "AN INTELLIGENT LOOK";
			cost[n] = 500;
			tex[n] = 156;
			category[n] = 0;
			
			n = (int)CostumeType.GLASSES_SUN;
			name[n] = "SUN GLASSES";
			desc[n] = "TOO COOL";
			cost[n] = 600;
			tex[n] = 155;
			category[n] = 0;
			
			n = (int)CostumeType.GLASSES_HORN;
			name[n] = "HORN-RIM GLASSES";
			desc[n] = "CAT-EYE RETRO GOODNESS";
			cost[n] = 800;
			tex[n] = 170;
			category[n] = 0;
			
			n = (int)CostumeType.GLASSES_MONOCLE;
			name[n] = "MONOCLE";
			desc[n] = "SO OLD IT'S NEW AGAIN";
			cost[n] = 1000;
			tex[n] = 157;
			category[n] = 0;
			
			n = (int)CostumeType.GLASSES_AVIATOR;
			name[n] = "AVIATOR GOGGLES";
			desc[n] = "PREPARE FOR TAKE-OFF";
			cost[n] = 1200;
			tex[n] = 169;
			category[n] = 0;
			
			n = (int)CostumeType.GLASSES_PATCH;
			name[n] = "EYE PATCH";
			desc[n] = "ARRRRRRRRRRRRRR!";
			cost[n] = 1500;
			tex[n] = 158;
			category[n] = 0;
			
			n = (int)CostumeType.GLASSES_BUGEYE;
			name[n] = "BUGEYED BLUE";
			desc[n] = "TAKE A CLOSER LOOK";
			cost[n] = 1000;
			tex[n] = 177;
			category[n] = 0;
			
			n = (int)CostumeType.GLASSES_BLAST;
			name[n] = "BLAST SHIELD";
			desc[n] = "TRUST YOUR INSTINCTS";
			cost[n] = 2000;
			tex[n] = 178;
			category[n] = 0;
			
			// The array length is a literal and must match the number of entries written below it;
			// the same holds for the other lists.
			list_glasses = new int[9];
			list_glasses[0] = (int)CostumeType.GLASSES_NONE;
			list_glasses[1] = (int)CostumeType.GLASSES_NERD;
			list_glasses[2] = (int)CostumeType.GLASSES_SUN;
			list_glasses[3] = (int)CostumeType.GLASSES_HORN;
			list_glasses[4] = (int)CostumeType.GLASSES_MONOCLE;
			list_glasses[5] = (int)CostumeType.GLASSES_BUGEYE;
			list_glasses[6] = (int)CostumeType.GLASSES_AVIATOR;
			list_glasses[7] = (int)CostumeType.GLASSES_PATCH;
			list_glasses[8] = (int)CostumeType.GLASSES_BLAST;
			
			n = (int)CostumeType.HAT_NONE;
			name[n] = "NONE";
			desc[n] = "A CAT WITH A HAT? NO, NOT LIKE THAT";
			cost[n] = 0;
			category[n] = 1;
			
			n = (int)CostumeType.HAT_BOW;
			name[n] = "PINK BOW";
			desc[n] = "PINK IS POWERFUL";
			cost[n] = 600;
			tex[n] = 162;
			category[n] = 1;
			
			n = (int)CostumeType.HAT_FEATHER;
			name[n] = "FEATHERED HAT";
			desc[n] = "WHERE'D THE FEATHER COME FROM?";
			cost[n] = 800;
			tex[n] = 160;
			category[n] = 1;
			
			n = (int)CostumeType.HAT_CAPTAIN;
			name[n] = "CAPTAIN HAT";
			desc[n] = "READY TO SET SAIL";
			cost[n] = 1000;
			tex[n] = 171;
			category[n] = 1;
			
			n = (int)CostumeType.HAT_CROWN;
			name[n] = "CROWN";
			desc[n] = "ROYALLY AWESOME";
			cost[n] = 1200;
			tex[n] = 159;
			category[n] = 1;
			
			n = (int)CostumeType.HAT_VIKING;
			name[n] = "VIKING HELMET";
			desc[n] = "A BIT POKEY";
			cost[n] = 1500;
			tex[n] = 172;
			category[n] = 1;
			
			n = (int)CostumeType.HAT_TOP;
			name[n] = "TOP HAT";
			desc[n] = "NEVER GOES OUT OF STYLE";
			cost[n] = 2000;
			tex[n] = 161;
			category[n] = 1;
			
			n = (int)CostumeType.HAT_ADVENTURE;
			name[n] = "HAT OF ADVENTURE";
			desc[n] = "EXPLORE THE WORLD";
			cost[n] = 2500;
			tex[n] = 176;
			category[n] = 1;
			
			n = (int)CostumeType.HAT_BASEBALL;
			name[n] = "BASEBALL CAP";
			desc[n] = "GO TEAM BOMBCATS!";
			cost[n] = 1000;
			tex[n] = 175;
			category[n] = 1;
			
			
			// BASEBALL is listed at slot 4, between CAPTAIN and CROWN, although its entry is
			// filled last.
			list_hat = new int[9];
			list_hat[0] = (int)CostumeType.HAT_NONE;
			list_hat[1] = (int)CostumeType.HAT_BOW;
			list_hat[2] = (int)CostumeType.HAT_FEATHER;
			list_hat[3] = (int)CostumeType.HAT_CAPTAIN;
			list_hat[4] = (int)CostumeType.HAT_BASEBALL;
			list_hat[5] = (int)CostumeType.HAT_CROWN;
			list_hat[6] = (int)CostumeType.HAT_VIKING;
			list_hat[7] = (int)CostumeType.HAT_TOP;
			list_hat[8] = (int)CostumeType.HAT_ADVENTURE;
			
			n = (int)CostumeType.NECK_NONE;
			name[n] = "NONE";
			desc[n] = "WHAT A CUTE, FUZZY BELLY";
			cost[n] = 0;
			category[n] = 2;
			
			n = (int)CostumeType.NECK_BACKPACK;
			name[n] = "BACKPACK";
			desc[n] = "THE STRAPS, AT LEAST";
			cost[n] = 800;
			tex[n] = 167;
			category[n] = 2;
			
			n = (int)CostumeType.NECK_METALSHORTS;
			name[n] = "METAL SHORTS";
			desc[n] = "WHY METAL? WHY NOT?";
			cost[n] = 1000;
			tex[n] = 165;
			category[n] = 2;
			
			n = (int)CostumeType.NECK_BOWTIE;
			name[n] = "BOWTIE";
			desc[n] = "PROFESSOR OF STYLE";
			cost[n] = 1200;
			tex[n] = 168;
			category[n] = 2;
			
			n = (int)CostumeType.NECK_DIAMOND;
			name[n] = "NECKLACE";
			desc[n] = "SHINY AND GOLD";
			cost[n] = 1500;
			tex[n] = 166;
			category[n] = 2;
			
			list_neck = new int[5];
			list_neck[0] = (int)CostumeType.NECK_NONE;
			list_neck[1] = (int)CostumeType.NECK_BACKPACK;
			list_neck[2] = (int)CostumeType.NECK_METALSHORTS;
			list_neck[3] = (int)CostumeType.NECK_BOWTIE;
			list_neck[4] = (int)CostumeType.NECK_DIAMOND;
			
			// Eye and trail entries set no tex. For categories 3 and 4, EnableItem records the
			// CostumeType index itself instead.
			n = (int)CostumeType.EYES_NORMAL;
			name[n] = "NONE";
			desc[n] = "JUST BIG AND BRIGHT";
			cost[n] = 0;
			category[n] = 3;
			
			n = (int)CostumeType.EYES_BLACK_ONLY;
			name[n] = "BLACK EYES";
			desc[n] = "WHO NEEDS AN IRIS?";
			cost[n] = 1000;
			category[n] = 3;
			
			n = (int)CostumeType.EYES_GEM;
			name[n] = "GLASSY EYES";
			desc[n] = "YOU'RE GETTING SLEEPY";
			cost[n] = 1500;
			category[n] = 3;
			
			n = (int)CostumeType.EYES_GLOW;
			name[n] = "GLOWING EYES";
			desc[n] = "FIRE IN MY SOUL";
			cost[n] = 2000;
			category[n] = 3;
			
			list_eye = new int[4];
			list_eye[0] = (int)CostumeType.EYES_NORMAL;
			list_eye[1] = (int)CostumeType.EYES_BLACK_ONLY;
			list_eye[2] = (int)CostumeType.EYES_GEM;
			list_eye[3] = (int)CostumeType.EYES_GLOW;
			
			n = (int)CostumeType.EFFECT_NONE;
			name[n] = "NONE";
			desc[n] = "NO TRAIL OF AWESOME FOR ME";
			cost[n] = 0;
			category[n] = 4;
			
			n = (int)CostumeType.EFFECT_SPARKLE;
			name[n] = "SPARKLES";
			desc[n] = "TWINKLE, TWINKLE LIKE A STAR|(ONLY VISIBLE IN-GAME)";
			cost[n] = 5000;
			category[n] = 4;
			
			n = (int)CostumeType.EFFECT_PASTEL;
			name[n] = "PASTEL BLAST";
			desc[n] = "OOH, PRETTY COLORS|(ONLY VISIBLE IN-GAME)";
			cost[n] = 7500;
			category[n] = 4;
			
			n = (int)CostumeType.EFFECT_RAINBOW;
			name[n] = "RAINBOW TRAIL";
			desc[n] = "FULL SPECTRUM FELINE|(ONLY VISIBLE IN-GAME)";
			cost[n] = 10000;
			category[n] = 4;
			
			list_effect = new int[4];
			list_effect[0] = (int)CostumeType.EFFECT_NONE;
			list_effect[1] = (int)CostumeType.EFFECT_SPARKLE;
			list_effect[2] = (int)CostumeType.EFFECT_PASTEL;
			list_effect[3] = (int)CostumeType.EFFECT_RAINBOW;
			// TOTAL_COST is reset before summing because it is static and the previous value would
			// otherwise carry over.
			TOTAL_COST = 0;
			for (int i = 0; i < (int)CostumeType.NUM_COSTUME_TYPES; i++)
			 {
				// Only the five zero-cost "none"/"normal" entries qualify here. Each category
				// therefore starts with exactly one costume bought and enabled.
				if ((cost[i] == 0))
				 {
					bought[i] = true;
					enabled[i] = true;
				 }
				TOTAL_COST += cost[i];
			 }
		}
		/// <summary>
		/// With audition false, it clears the enabled flag of every costume sharing idx's category
		/// and then sets idx's flag; for example, HAT_CROWN disables HAT_NONE and the other hats,
		/// and sets hat_tex to 159. With audition true, the flags are left untouched and only the
		/// worn fields change, so a later EnableItems call restores what the flags say.
		/// </summary>
		public void EnableItem(int idx, bool audition = false){
			if ((!audition)) {
				int cat = category[idx];
				for (int i = 0; i < (int)CostumeType.NUM_COSTUME_TYPES; i++) {
					if ((cat == category[i])) {
						enabled[i] = false;
					}
				}
				enabled[idx] = true;
			}
			// A category of -1 matches no case, so such an entry only changes enabled flags.
			switch(category[idx]){
				case 0:
					glasses_tex = tex[idx];
				break;
				case 1:
					hat_tex = tex[idx];
				break;
				case 2:
					neck_tex = tex[idx];
				break;
				case 3:
					eye_type = idx;
				break;
				case 4:
					effect_type = idx;
				break;
			}
		}
		/// <summary>
		/// It walks indices upward and calls EnableItem without audition. If two costumes in one
		/// category are enabled, the lower index runs first and clears the other's flag, so the
		/// later one is skipped and the lower index ends up worn.
		/// </summary>
		public void EnableItems()
		{
			for (int i = 0; i < (int)CostumeType.NUM_COSTUME_TYPES; i++)
			 {
				if ((enabled[i]))
				 {
					EnableItem(i);
				 }
			 }
		}
	}
}
