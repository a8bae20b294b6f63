/*
 * Holds one slot's integer look settings: texture, colour-index and size fields, each with a set
 * starting value.
 */
using UnityEngine;

namespace Ralvelia {
	public class CatMakerSlot {

		public int cm_tex_body, cm_tex_pattern, cm_tex_whiskers, cm_tex_ears, cm_tex_paws, cm_tex_tail = 7, cm_cidx_body, cm_cidx_eyes, cm_cidx_pattern = 12;
		public int cm_sz_body = 1, cm_sz_fur = 2, cm_sz_length = 1, cm_sz_thick = 1;
	}
}
