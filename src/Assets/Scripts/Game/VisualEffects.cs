/*
 * Lists effect kinds in blank-line groups; each member's integer value follows declaration order
 * from zero.
 */
using UnityEngine;

namespace Ralvelia
{
    public enum VFXType
    {
        WAND_SPARKS,
        WAND_CRACK1,
        WAND_CRACK2,

        GLOW,
        WIDE_GLOW,
        GLOW_FADED,
        FLASH_GLOW,
        FLASH_WIDE,

        BEAM_ROTATE,

        MUSIC_FADE
    }
}
