/*
 * Runs a fixed pool of ambient particles that drift around the camera view and respawn when they
 * die. SetupFloaters picks how many of each of the seven kinds a numbered setup wants.
 * StartFloaters then fills the first slots in kind order and sets num_floaters, and Update, called
 * each frame, steps only those slots. A Floater fades in while life is positive, counts life down,
 * then fades out. Once its alpha reaches zero, or for some kinds once it leaves the view, the
 * manager recreates it in the same slot with the same kind at a new random spot near the view.
 */
using System;
using UnityEngine;

namespace Ralvelia
{
	public class FloaterManager
	{
		public int num_floaters;
		public const int MAX_FLOATERS = 150;
		/// <summary>
		/// Wanted count per FloaterType, indexed by the enum's integer value.
		/// </summary>
		public int[] f_types = new int[7];
		/// <summary>
		/// Allocated once in the constructor and reused; only the first num_floaters slots are
		/// live.
		/// </summary>
		public Floater[] floater = new Floater[MAX_FLOATERS];
		public RGame game;

		public FloaterManager(RGame g)
		{
			game = g;
			num_floaters = 0;

			for (int i = 0; i < MAX_FLOATERS; i++) {
				floater [i] = new Floater (game);
			}

			for (int i = 0; i < f_types.Length; i++) {
				f_types [i] = 0;
			}
		}
		public void DestroyAll()
		{
			// The floaters stay allocated; zeroing the count alone stops Update from touching them
			// until StartFloaters runs again.
			num_floaters = 0;
		}
		public void SetupFloaters(int setup)
		{
			// Clear first so counts from the previous setup don't carry over; an unknown setup
			// number leaves every count at zero, and StartFloaters then spawns nothing.
			for (int i = 0; i < f_types.Length; i++) {
				f_types [i] = 0;
			}
			switch (setup) {
			case 0:
				f_types [3] = 50;
				break;
			case 1:
				f_types [6] = 30;
				break;
			case 2:
				f_types [5] = 100;
				break;
			case 3:
				f_types [4] = 120;
				break;
			case 4:
				f_types [0] = 60;
				f_types [2] = 15;
				break;
			case 5:
				f_types [1] = 40;
				f_types [0] = 40;
				break;
			case 6:
				f_types [2] = 10;
				f_types [0] = 70;
				break;
			case 7:
				f_types [4] = 90;
				f_types [1] = 50;
				break;
			}
		}
		public void StartFloaters()
		{
			int idx = 0;
			for (int i = 0; i < f_types.Length; i++) {
				for (int j = 0; j < f_types [i]; j++) {
					// The total over all kinds is capped at MAX_FLOATERS, with lower kind indexes
					// taking slots first; the largest setup here asks for 140.
					if (idx < MAX_FLOATERS) {
						// The first spawn uses no_render true, so each floater starts with a
						// random alpha and zero scale, and with a random life below one.
						floater [idx].Create (RandomLevelPosition (), (FloaterType)i, UnityEngine.Random.Range (0f, 1f), true);
						idx++;
					}
				}
			}
			num_floaters = idx;
		}
		public Vector2 RandomLevelPosition()
		{
			float scr_hgt = game.camera.screen_br.y-game.camera.screen_tl.y;

			// Floor the view height at 90 so a tiny camera still spreads floaters out.
			scr_hgt = Mathf.Max (90f, scr_hgt);

			// For example, a height of 100 gives a y offset in [-120, 120] and an x offset in
			// [-200, 200] from the view centre.
			Vector2 pos = game.camera.screen_center + Vector2.up*UnityEngine.Random.Range(scr_hgt*-1.2f,scr_hgt*1.2f)
				+Vector2.right*UnityEngine.Random.Range(scr_hgt*-2f,scr_hgt*2f);
			return pos;
		}
		public void Update()
		{
			for (int i = 0; i < num_floaters; i++) {
				floater [i].Update ();
				if (!floater [i].alive) {
					// Respawn with full life and no_render false, so alpha starts at 0 and the
					// floater fades in.
					floater [i].Create (RandomLevelPosition (), floater [i].type, 1f, false);
				}
			}
		}
	}
	public class Floater
	{
		public Vector2 position;
		public float rotation;
		public Color color;
		/// <summary>
		/// Fade-in and fade-out progress from 0 to 1; the drawn alpha is alpha times fade.
		/// </summary>
		public float alpha;
		public int tex_index;
		public Vector2 scale;

		public FloaterType type;
		public float life;
		public bool alive;
		public float rand_offset;
		/// <summary>
		/// Rate at which alpha changes per unit of frame time.
		/// </summary>
		public float fade_speed;
		/// <summary>
		/// Rate at which life drains per unit of frame time.
		/// </summary>
		public float expire_speed;
		public float rot_speed;

		public Vector2 vel;
		public float speed;
		/// <summary>
		/// Per-kind brightness multiplier applied when setting color.a.
		/// </summary>
		public float fade;
		public float sz;
		public float v_x;
		public RGame game;

		public Floater(RGame g)
		{
			game = g;
			position = Vector2.zero;
			rotation = 0f;
			color = Color.white;
			alpha = 1f;
			tex_index = 0;
			life = 0f;
			alive = false;
			type = FloaterType.BUBBLES;
		}
		public void Create(Vector2 pos,FloaterType t, float lif=1f,bool no_render=false)
		{
			type = t;
			life = lif;
			alive = true;
			// With no_render, alpha starts random but scale is zeroed below; kinds whose Update
			// doesn't rewrite scale (all except wind streak and bubbles) stay invisible until they
			// are recreated.
			alpha = no_render?UnityEngine.Random.Range(0f,1f):0f;
			fade_speed = 1f;
			expire_speed = 0.2f;
			rot_speed = 0f;
			rotation = 0f;
			fade = 1f;
			sz = 1f;
			scale = Vector2.one * 0.5f;
			switch (type) {
			case FloaterType.WIND_STREAK:
				tex_index = 56;
				fade = UnityEngine.Random.Range (0.5f, 0.75f);
				rot_speed = UnityEngine.Random.Range (1f, 2f);
				color = HSBColor.ConvertToColor (UnityEngine.Random.Range (0.09f, 0.16f), UnityEngine.Random.Range (0.55f, 0.75f), 0.9f);
				rand_offset = UnityEngine.Random.Range (0f, 2f * Mathf.PI);
				vel.y = UnityEngine.Random.Range (-0.04f, 0.04f);
				// A coin flip sets the direction: rightward between 0.15 and 0.25, or leftward
				// between -0.25 and -0.15.
				v_x = UnityEngine.Random.Range (0, 2) == 0 ? UnityEngine.Random.Range (0.15f, 0.25f) : UnityEngine.Random.Range (-0.25f, -0.15f);
				// As rand_offset cycles, speed swings between 0.75 and 2.75 times v_x.
				vel.x = (1.75f + Mathf.Sin (rand_offset)) * v_x;
				sz = UnityEngine.Random.Range (0.25f, 0.35f);
				scale.y = 0.8f*sz;
				scale.x = sz*vel.x*10f;
				// Negating sz for leftward streaks makes Update's sz*vel.x*10 positive; for
				// example, sz -0.3 and vel.x -0.3 give scale.x 0.9.
				if (v_x < 0f) {
					sz = -sz;
				}
				expire_speed = UnityEngine.Random.Range (0.05f, 0.1f);

				break;

			case FloaterType.BUBBLES:
				tex_index = 74;
				fade = 0f;
				fade_speed = 0.5f;
				color = HSBColor.ConvertToColor (UnityEngine.Random.Range (0.1f, 0.6f), UnityEngine.Random.Range (0.1f, 0.25f), 1f);
				sz = UnityEngine.Random.Range (0.45f, 1.0f);
				scale = Vector2.zero;
				rand_offset = UnityEngine.Random.Range (0f, 2f * Mathf.PI);
				vel.y = UnityEngine.Random.Range (0.03f, 0.06f);
				v_x = UnityEngine.Random.Range (0.05f, 0.1f);
				vel.x = Mathf.Sin (rand_offset) * v_x;
				expire_speed = UnityEngine.Random.Range (0.05f, 0.1f);
				// Back the start point off against the drift; for example, 0.045/0.075*30 moves it
				// 18 units.
				pos.y -= (vel.y/expire_speed)*30f;
				rotation = UnityEngine.Random.Range (0f,2f*Mathf.PI);
				rot_speed = UnityEngine.Random.Range (-0.5f,0.5f);
				break;
			case FloaterType.GLOW_DN:
			case FloaterType.GLOW_UP:
				tex_index = 6;
				color = HSBColor.ConvertToColor (0.15f, 0.9f, UnityEngine.Random.Range (0.75f, 0.85f));
				scale = Vector2.one * UnityEngine.Random.Range (0.25f, 0.35f);
				rand_offset = UnityEngine.Random.Range (0f, 2f * Mathf.PI);
				v_x = UnityEngine.Random.Range (0.05f, 0.11f);
				vel.x = Mathf.Sin (rand_offset) * v_x;
				if (type == FloaterType.GLOW_DN) {
					vel.y = UnityEngine.Random.Range (0.08f, 0.16f);
				} else {
					vel.y = UnityEngine.Random.Range (-0.16f, -0.08f);
				}
				expire_speed = UnityEngine.Random.Range (0.25f, 0.35f);
				pos.y -= (vel.y/expire_speed)*30f;
				break;
			case FloaterType.GLOW_LG:
				tex_index = 164;
				color = HSBColor.ConvertToColor (UnityEngine.Random.Range (0.12f, 0.16f), 0.8f, 1f);
				scale = Vector2.one * UnityEngine.Random.Range (1.2f, 1.8f);
				rand_offset = UnityEngine.Random.Range (0f, 2f * Mathf.PI);
				v_x = UnityEngine.Random.Range (0.08f, 0.12f);
				vel.x = Mathf.Sin (rand_offset) * v_x;
				vel.y = UnityEngine.Random.Range (-0.08f, -0.05f);
				expire_speed = UnityEngine.Random.Range (0.15f, 0.25f);
				pos.y -= (vel.y/expire_speed)*30f;
				break;
			case FloaterType.RAIN:
				tex_index = 66;
				color = game.C_white;
				// Rain is dimmer when the game is in dark mode.
				fade = game.mode_dark?UnityEngine.Random.Range(0.25f,0.3f):UnityEngine.Random.Range(0.35f,0.45f);
				scale.x = UnityEngine.Random.Range(0.2f,0.275f);
				scale.y = UnityEngine.Random.Range(3.5f,7f);
				vel.x = UnityEngine.Random.Range(-0.3f,0.3f);
				// Longer drops fall faster, and the drop's rotation is aligned with its velocity.
				vel.y = scale.y * UnityEngine.Random.Range(0.5f,0.6f); 
				rotation = game.VectorToAngle (vel);
				expire_speed = 0.3f;
				alpha = UnityEngine.Random.Range(0f,1f);
				// Rain ignores the passed y and starts above the view top, higher for lower alpha;
				// for example, alpha 0.5, vel.y 2 and a factor of 50 put it 50 units above.
				pos.y = game.camera.screen_tl.y - UnityEngine.Random.Range (35f, 65f) * vel.y * (1f-alpha);
				break;
			case FloaterType.SNOW:
				// Picks one of six consecutive sprites, and the scale comes from that sprite's
				// size times sz times 0.02.
				tex_index = 68 + UnityEngine.Random.Range (0, 6);
				color = game.C_white;
				fade = UnityEngine.Random.Range (0.85f, 1f);
				sz = UnityEngine.Random.Range (0.45f, 0.75f);
				scale.x = game.atlas [0].sprite_size[tex_index].x * sz*0.02f;
				scale.y = game.atlas [0].sprite_size[tex_index].y * sz*0.02f;
				rand_offset = UnityEngine.Random.Range (0f, 2f * Mathf.PI);
				vel.y = UnityEngine.Random.Range (0.125f, 0.25f);
				v_x = UnityEngine.Random.Range (0.03f, 0.06f);
				vel.x = Mathf.Sin (rand_offset) * v_x;
				expire_speed = UnityEngine.Random.Range (0.05f, 0.07f);
				rotation = UnityEngine.Random.Range (0f,2f*Mathf.PI);
				rot_speed = UnityEngine.Random.Range (0.3f,1f);
				pos.y = pos.y - UnityEngine.Random.Range (35f, 65f) * vel.y;
				break;

			default:
				// Kinds not listed above don't move, and tex_index keeps its previous value.
				vel = Vector2.zero;
				rotation = UnityEngine.Random.Range(0f,2*Mathf.PI);
				break;
			}
			if (no_render) {
				scale.x = 0f;
				scale.y = 0f;
			}
			color.a = alpha;
			position = pos;
		}
		public void Update()
		{
			switch (type) {
			case FloaterType.WIND_STREAK:
				// The phase advances with frame time and wraps at 2π so it stays bounded.
				rand_offset = (rand_offset+RGame.FRAMETIME_ACTUAL*rot_speed)%(2f*Mathf.PI);
				vel.x = (1.75f + Mathf.Sin (rand_offset)) * v_x;
				scale.x =sz*vel.x*10f;
				// A streak dies 35 units past either side of the view, and that frame skips fading
				// and movement.
				if (position.x > game.camera.screen_br.x+35f || position.x < game.camera.screen_tl.x-35f) {
					alive = false;
					return;
				}
				break;
			case FloaterType.BUBBLES:
				fade = UnityEngine.Random.Range(0.55f,0.6f);
				rand_offset = (rand_offset+RGame.FRAMETIME_ACTUAL*0.5f)%(2f*Mathf.PI);
				vel.x = Mathf.Sin(rand_offset)*v_x;
				rotation += RGame.FRAMETIME_ACTUAL*rot_speed;
				// While fading out, bubbles grow to twice sz as alpha reaches 0; while alive, they
				// scale with alpha, so they grow from zero.
				if (life <= 0f) {
					scale.x =scale.y = sz*(1+(1f-alpha)*(1f-alpha));
				} else {
					scale.x =scale.y = sz*alpha;
				}
				break;
			case FloaterType.SNOW:
				rand_offset = (rand_offset+RGame.FRAMETIME_ACTUAL*0.5f)%(2f*Mathf.PI);
				vel.x = Mathf.Sin(rand_offset)*v_x;
				rotation += RGame.FRAMETIME_ACTUAL*rot_speed;
				// Larger y is lower on screen, since screen_br.y exceeds screen_tl.y, so snow dies
				// 25 units below the view.
				if (position.y > game.camera.screen_br.y+25f) {
					alive = false;
					return;
				}
				break;
			case FloaterType.RAIN:
				if (position.y > game.camera.screen_br.y+5f) {
					alive = false;
					return;
				}
				// Horizontal drift decays by 1% per frame.
				vel.x *= 0.99f;
				break;
			case FloaterType.GLOW_UP:
				fade = UnityEngine.Random.Range(0.85f,1f);
				rand_offset = (rand_offset+RGame.FRAMETIME_ACTUAL)%(2f*Mathf.PI);
				vel.x = Mathf.Sin(rand_offset)*v_x;
				break;
			case FloaterType.GLOW_LG:
				fade = UnityEngine.Random.Range(0.8f,0.95f);
				color = HSBColor.ConvertToColor (0.15f, UnityEngine.Random.Range (0.5f, 0.8f), 1f);
				rand_offset = (rand_offset+RGame.FRAMETIME_ACTUAL*0.5f)%(2f*Mathf.PI);
				vel.x = Mathf.Sin(rand_offset)*v_x;
				break;
			}
			// After life runs out, alpha falls and the floater dies at zero; before that, alpha
			// rises to 1 and life drains, so an expire_speed of 0.2 empties a life of 1 in 5 time
			// units.
			if (life <= 0f) {
				alpha -= RGame.FRAMETIME_ACTUAL*fade_speed;
				color.a = alpha*fade;
				if (alpha <= 0f) {
					alive = false;
				}
			} else {
				if (alpha < 1f) {
					alpha = Mathf.Min(1,alpha+RGame.FRAMETIME_ACTUAL*fade_speed);
					color.a = alpha*fade;
				} else {
					color.a = fade;
				}

				life -= RGame.FRAMETIME_ACTUAL*expire_speed;
			}

			// Movement is scaled by FRAMETIME_RATIO, while the timers above use FRAMETIME_ACTUAL.
			position.x += vel.x*RGame.FRAMETIME_RATIO;
			position.y += vel.y*RGame.FRAMETIME_RATIO;
		}
	}
}
