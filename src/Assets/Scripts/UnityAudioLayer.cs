/*
 * Plays game audio through a fixed pool of 20 AudioSources for one-shot effects, one looping
 * ambient source, up to ten self-destroying "stoppable" sources, and one music source with a
 * low-pass filter. InitAudio and InitMusic must run before anything else, because they create the
 * sources and load the 194 clips with their per-effect volume, pitch-jitter and variant tables.
 * UpdateAudio is meant to run each frame: it counts down cooldowns, fades the ambient loop and
 * refreshes a_open, the free pool slot that every one-shot play consumes. AdjustMusicFilter keeps
 * music pitch, stoppable-sound pitch and filter cutoff tied to one eased value, current_filter.
 */
using UnityEngine;
using Ralvelia;

public class UnityAudioLayer : MonoBehaviour
{
		
	// Maximum number of sounds that can be played at once
	public const int MAX_SOURCES = 20;
		
	// Adjust all sound effects volumes
	private const float SOUND_VOLUME_MODIFIER = 1.0f;
	
	// Adjust all music clips volumes
	private const float MUSIC_VOLUME_MODIFIER = 1.0f;
	
	// Default volume for UI sounds
	public const float CAT_UI_VOL = 0.75f;
	
	public bool debug_sounds = false;
	public Vector3 camera_pos;
	/// <summary>
	/// These parallel arrays are indexed by effect number, which is also the SoundEffect value cast
	/// to int in InitVolumeLevels.
	/// </summary>
	AudioClip[] sound_effects = new AudioClip[194];
	string[] sound_effect_names = new string[194];
	float[] sound_effects_volume = new float[194];
	float[] sound_effects_pitchup = new float[194];
	float[] sound_effects_pitchdn = new float[194];
	/// <summary>
	/// The one-shot pool. a_open holds the index of the first idle slot, or -1 when all MAX_SOURCES
	/// are busy.
	/// </summary>
	public AudioSource[] a_source = new AudioSource[20];
	public GameObject[] a_object = new GameObject[20];
	public int a_open = 0;
	
	// stoppable, pitchable sounds
	public const int MAX_STOP_SOUNDS = 10;
	/// <summary>
	/// Slots for PlayCuePosStoppable. Each holds a GameObject that destroys itself after five times
	/// its clip length, so an entry may be null after destruction.
	/// </summary>
	GameObject[] stoppable_go;
	AudioSource[] sg_source;
	
	public AudioSource amb_source;
	public int amb_effect;
	public float amb_volume;
	public bool amb_on;
	
	public float volume_fx = 1.0f;
	/// <summary>
	/// The variant count per effect. A value above 0 makes the play methods choose uniformly among
	/// that many consecutive indices starting here. 0 or -1 plays the index itself.
	/// </summary>
	int[] sound_effects_variants = new int[194];
	
	bool[] sound_effects_pitch = new bool[194];
	
	float[] sound_effects_cooldown = new float[194];
	
	public bool music_enabled = true;
	
	AudioSource music_source;
	AudioLowPassFilter music_filter;
	
	public int current_track = 0;

	public AudioClip[] music_clips = new AudioClip[8];
	float[] music_clips_volume = new float[8];
	
	/// <summary>
	/// Eased from 0 upward by AdjustMusicFilter. It drives music pitch, fuse pitch and the low-pass
	/// cutoff together.
	/// </summary>
	public float current_filter = 0.0f;
	public float current_filter2 = 0.0f;
	
	public float slow_mo_pitch = 1.0f;
	public float slow_mo_fuse_pitch = 1.0f;
	public float ff_soften = 1.0f;

    /// <summary>
    /// Not written by any method in this class.
    /// </summary>
    public bool slow_mo_changed;
	
	/// <summary>
	/// The next stoppable slot PlayCuePosFuse will use. It cycles through 2 to 9, leaving slots 0
	/// and 1 to direct callers.
	/// </summary>
	public int next_fuse = 2;
	
	/// <summary>
	/// Called by InitVolumeLevels after defaults are set, so these values override them. Each call
	/// is (index, volume, pitch up, pitch down, variants). Call order is irrelevant because each
	/// call writes only its own index. Indices not listed keep volume 1, no jitter and no variants.
	/// </summary>
	public void InitSoundFX(){
		// Index 0 has 2 variants, so PlayCue(0) plays clip 0 or 1. Index 1 is marked -1, which is
		// not above 0, so requesting it directly plays only clip 1.
		InitSFX(0 , 1f, 0.15f , -0.15f, 2 );
		InitSFX(1 , 1f, 0.15f , -0.15f, -1 );
		InitSFX(2 , 1f, 0.05f , -0.05f , 3);
		InitSFX(3 , 1f, 0.05f , -0.05f , -1 );
		InitSFX(4 , 1f, 0.05f , -0.05f , -1 );
		InitSFX(5 , 1f, 0.2f , -0.2f , 0);
		InitSFX(6 , 1f, 0.00f , -0.00f, 0 );
		InitSFX(7 , 1f, 0.00f , -0.00f, 2 );
		InitSFX(8 , 1f, 0.00f , -0.00f, -1 );
		InitSFX(9 , 1f, 0.1f , -0.1f, 0 );
		InitSFX(10 , 1f, 0.2f , -0.2f, 0 );
		InitSFX(11 , 0.8f, 0.1f , -0.1f, 0 );
		InitSFX(12 , 1f, 0.2f , -0.2f, 0 );
		InitSFX(13 , 1f, 0.00f , -0.00f, 0 );
		InitSFX(14 , 1f, 0.15f , -0.15f, 0 );
		InitSFX(15 , 0.6f, 0.1f , -0.1f, 0 );		
		InitSFX(16 , 1f, 0.2f , -0.2f, 0 );
		InitSFX(17 , 0.6f, 0.00f , -0.00f, 2 );
		InitSFX(18 , 0.6f, 0.00f , -0.00f, -1 );
		InitSFX(19 , 1f, 0.2f , -0.2f, 0 );		
		InitSFX(20 , 1f, -0.00f , 0.0f, 0 );
		
		InitSFX(21 , 1f, 0f, 0, 0 );
		InitSFX(22 , 1f, 0f, 0, 0 );
		InitSFX(23 , 1f, 0f, 0, 0 );
		InitSFX(24 , 1f, 0f, 0, 0 );
		InitSFX(25 , 1f, 0f, 0, 0 );
		InitSFX(26 , 1f, 0f, 0, 0 );
		InitSFX(27 , 1f, 0f, 0, 0 );
		InitSFX(28 , 1f, 0f, 0, 0 );
		InitSFX(29 , 1f, 0f, 0, 0 );
		InitSFX(30 , 1f, 0f, 0, 0 );
		InitSFX(31 , 1f, 0f, 0, 0 );
		InitSFX(32 , 1f, 0f, 0, 0 );
		InitSFX(33 , 1f, 0f, 0, 0 );
		
		InitSFX(34 , 1f, 0f, 0, 3 );
		InitSFX(35 , 1f, 0f, 0, -1 );
		InitSFX(36 , 1f, 0f, 0, -1 );
		InitSFX(37 , 1f, 0f, 0, 3 );
		InitSFX(38 , 1f, 0f, 0, -1 );
		InitSFX(39 , 1f, 0f, 0, -1 );
		InitSFX(40 , 1f, 0f, 0, 3 );
		InitSFX(41 , 1f, 0f, 0, -1 );
		InitSFX(42 , 1f, 0f, 0, -1 );
		InitSFX(43 , 1f, 0f, 0, 3 );
		InitSFX(44 , 1f, 0f, 0, -1 );
		InitSFX(45 , 1f, 0f, 0, -1 );
		
		InitSFX(53 , 1f, 0.15f , -0.15f, 2 );
		InitSFX(54 , 1f, 0.15f , -0.15f, -1 );
		InitSFX(55 , 1f, 0.1f , -0.1f, 0 );

		InitSFX(56 , 1f, 0.15f , -0.15f, 2 );
		InitSFX(57 , 1f, 0.15f , -0.15f, -1 );
		
		InitSFX(58 , 0.6f, 0.15f , -0.15f, 2 );
		InitSFX(59 , 0.6f, 0.15f , -0.15f, -1 );

		InitSFX(60 , 0.6f, 0.15f , -0.15f, 2 );
		InitSFX(61 , 0.6f, 0.15f , -0.15f, -1 );
		
		InitSFX(62 , 0.6f, 0.15f , -0.15f, 2 );
		InitSFX(63 , 0.6f, 0.15f , -0.15f, -1 );
	
		// With 5 variants and pitch between -0.1 and +0.05, PlayCue(46) picks one of clips 46 to
		// 50, then applies that clip's own jitter.
		InitSFX(46 , 1f, 0.05f , -0.1f , 5);
		InitSFX(47 , 1f, 0.05f , -0.1f , -1 );
		InitSFX(48 , 1f, 0.05f , -0.1f , -1 );
		InitSFX(49 , 1f, 0.05f , -0.1f , -1 );
		InitSFX(50 , 1f, 0.05f , -0.1f , -1 );
		InitSFX(51 , 1f, 0.1f , -0.1f , 1);
		// A variant count of 1 makes Random.Range(0, 1) always return 0, so this behaves like no
		// variants.
		InitSFX(52 , 0.6f, 0f , 0 , 1);
		
		InitSFX(64 , 1f, 0f , 0, 0 );
		InitSFX(65 , 1f, 0f , 0, 0 );
		InitSFX(66 , 1f, 0f , 0, 0 );
		InitSFX(67 , 1f, 0f , 0, 0 );
		// The pitch flag is set only when pitch up > 0 or pitch down < 0. Here pitch up is -0.025
		// and pitch down is 0.025, so the flag stays false and no jitter is applied.
		InitSFX(68 , 1f, -0.025f , 0.025f, 0 );
		InitSFX(69 , 1f, 0f , 0, 0 );
		InitSFX(70 , 0.8f, 0f , 0, 0 );
		InitSFX(71 , 0.8f, 0f , 0, 0 );
		InitSFX(72 , 0.8f, 0f , 0, 0 );
		InitSFX(73 , 0.8f, 0f , 0, 0 );
		InitSFX(74 , 1f, 0f , 0, 0 );
		InitSFX(75 , 1f, 0f , 0, 0 );
		InitSFX(76 , 1f, 0f , 0, 0 );
		InitSFX(77 , 1f, 0f , 0, 0 );
		InitSFX(78 , 1f, 0.1f , -0.1f, 0 );

		InitSFX(79 , 1f, 0.15f , -0.15f, 2 );
		InitSFX(80 , 1f, 0.15f , -0.15f, -1 );
		
		InitSFX(81 , 1f, 0.15f , -0.15f, 2 );
		InitSFX(82 , 1f, 0.15f , -0.15f, -1 );
		
		InitSFX(83 , 0.8f, 0f , -0f, 3 );
		InitSFX(84 , 0.8f, 0f , -0f, -1 );
		InitSFX(85 , 0.8f, 0f , -0f, -1 );
		InitSFX(86 , 0.8f, 0f , -0f, 3 );
		InitSFX(87 , 0.8f, 0f , -0f, -1 );
		InitSFX(88 , 0.8f, 0f , 0.0f, -1 );
		InitSFX(89 , 0.8f, 0f , 0, 2 );
		InitSFX(90 , 0.8f, 0f , -0f, -1 );
		InitSFX(91 , 0.8f, 0f , -0f, 3 );
		InitSFX(92 , 0.8f, 0f , -0f, -1 );
		InitSFX(93 , 0.8f, 0f , -0f, -1 );
		InitSFX(94 , 0.8f, 0f , -0f, 3 );
		InitSFX(95 , 0.8f, 0f , 0 , -1 );
		InitSFX(96 , 0.8f, 0f , -0f, -1 );
		InitSFX(97 , 0.8f, 0f , -0f, 2 );
		InitSFX(98 , 0.8f, 0f , -0f, -1 );
		
		InitSFX(99 , 1f, 0f , -0.0f, 2 );
		InitSFX(100, 1f, 0f , -0f, -1 );
		InitSFX(101, 1f, 0f , -0f, 3 );
		InitSFX(102, 1f, 0f , -0f, -1 );
		InitSFX(103, 1f, 0f , -0f, -1 );
		
		InitSFX(104, 1f, 0f , 0, 0 );
		InitSFX(105, 1f, 0f , 0, 0 );
		InitSFX(106, 1f, 0f , 0, 0 );
		InitSFX(107, 1f, 0f , 0, 0 );
		InitSFX(108, 1f, -0.00f , 0.05f , 0 );
		InitSFX(109, 1f, -0.05f , 0.05f, 0 );
		InitSFX(110, 1f, 0f , 0, 0 );
		
		InitSFX(111 , 1f, 0f , -0.0f, 4 );
		InitSFX(112 , 1f, 0f , -0.0f, -1 );
		InitSFX(113 , 1f, -0f , -0.0f, -1 );
		InitSFX(114 , 1f, -0f , -0.0f, -1 );
		
		
		InitSFX(115, 1f, -0.1f , 0.1f, 0 );
		// The flag is true because pitch up is 0.2 > 0, and the random offset falls between 0.2
		// and 0.4, so this effect always plays raised.
		InitSFX(116, 1f, 0.20f , 0.4f, 0 );

		InitSFX(117, 1f, 0f , 0.0f, 0 );
		InitSFX(118, 1f, 0f , 0.0f, 0 );
		InitSFX(119, 1f, 0f , 0.0f, 0 );
		InitSFX(120, 1f, 0f , 0.0f, 0 );
		InitSFX(121, 1f, 0f , 0.0f, 0 );
		InitSFX(122, 1f, 0f , 0.0f, 0 );
		InitSFX(123, 0.5f, 0f , 0.0f, 0 );
		InitSFX(124, 0.9f, 0f , 0.0f, 0 );
		InitSFX(125, 1f, 0f , 0.0f, 0 );

		InitSFX(126 , 1f, 0f , -0.0f, 0 );
		InitSFX(127 , 1f, 0f , -0.0f, 0 );
		InitSFX(128 , 1f, -0f , -0.0f , 0);
		InitSFX(129 , 0.5f, -0f , -0.0f, 0 );

		InitSFX(130 , 0.5f, -0f , -0.0f, 0 );
		InitSFX(131 , 1f, -0f , -0.0f, 0 );
		InitSFX(132 , 1f, -0f , -0.0f, 0 );
		InitSFX(133 , 1f, -0f , -0.0f, 0 );
		InitSFX(134 , 1f, -0f , -0.0f, 0 );
		
		InitSFX(135 , 1f, -0f , -0.0f, 0 );
		InitSFX(136 , 1f, -0f, 0.0f , 0);
		InitSFX(137 , 1f, -0f , -0.0f, 0 );
		InitSFX(138 , 1f, -0f, 0.0f, 0 );
		
		
		InitSFX(139 , 1f, -0f , -0.0f, 0 );
		InitSFX(140 , 1f, -0f , -0.0f, 0 );
		
		InitSFX(141 , 1f, -0f , -0.0f, 0 );
		InitSFX(142 , 1f, -0f , -0.0f, 0 );
		
		
		InitSFX(143 , 1f, -0f , -0.0f, 0 );
		InitSFX(144 , 1f, -0f , -0.0f, 0 );
		
		InitSFX(145 , 1f, -0f , -0.0f, 0 );
		InitSFX(146 , 1f, -0f , -0.0f, 0 );
		InitSFX(147 , 1f, -0f , -0.0f, 0 );
		
		InitSFX(148, 1f, 0f , 0f, 0 );
		
		InitSFX(153, 1f, -0f , -0.0f, 0 );

		InitSFX(152, 0.8f, -0.05f , 0.05f, 0 );
		
		InitSFX(149 , 0.8f, -0.1f , 0.1f, 3 );
		InitSFX(150 , 0.8f, -0.1f , 0.1f, -1 );
		InitSFX(151 , 0.8f, -0.1f , 0.1f, -1 );

		InitSFX(154, 1f, 0f , 0.0f, 0 );
		InitSFX(155, 1f, -0f , -0.0f, 0 );
		InitSFX(156, 1f, 0f , 0.0f, 0 );
		
		// These five variants always play with an offset between 0.5 and 0.6, roughly 1.5 to 1.6
		// times normal pitch.
		InitSFX(157 , 1f, 0.5f , 0.6f, 5 );
		InitSFX(158 , 1f, 0.5f , 0.6f, -1 );
		InitSFX(159 , 1f, 0.5f , 0.6f, -1 );
		InitSFX(160 , 1f, 0.5f , 0.6f, -1 );
		InitSFX(161 , 1f, 0.5f , 0.6f, -1 );
		
		InitSFX(162, 1f, 0f , 0, 0 );
		
		InitSFX(163, 1f, -0f , 0.0f, 0 );
		InitSFX(164, 1f, 0f , 0, 0 );
		InitSFX(165, 1f, -0f , 0.0f, 0 );
		
		
		InitSFX(166, 1f, 0f , 0.0f, 0 );
		InitSFX(167, 1f, 0.0f , -0.0f, 0 );
		InitSFX(168, 1f, -0f , -0f, 0 );
		InitSFX(169, 1f, 0f , 0, 0 );
		
		InitSFX(170, 1f, 0f , 0, 0 );
		InitSFX(171, 1f, 0f , 0, 0 );
		
		InitSFX(172, 1f, 0f , 0, 0 );
		InitSFX(174, 1f, 0f , 0, 0 );
		InitSFX(175, 1f, 0f , 0, 0 );
		InitSFX(173, 1f, 0f , 0, 0 );
		InitSFX(176, 1f, 0f , 0, 0 );
		InitSFX(177, 1f, 0f , 0, 0 );
		InitSFX(178, 1f, 0f , 0, 0 );
		InitSFX(179, 1f, 0f , 0, 0 );
		InitSFX(180, 1f, 0f , 0, 0 );
		InitSFX(181, 1f, 0f , 0, 0 );
		InitSFX(182, 1f, 0f , 0, 0 );
		InitSFX(183, 1f, 0f , 0, 0 );
		InitSFX(184, 1f, 0f , 0, 0 );
		InitSFX(185, 1f, 0f , 0, 0 );
		InitSFX(186, 1f, 0f , 0, 0 );
		InitSFX(187, 1f, 0f , 0, 0 );
		InitSFX(188, 1f, 0f , 0, 0 );
		InitSFX(189, 1f, 0f , 0, 0 );
		InitSFX(190, 1f, 0f , 0, 0 );
		
        
	}
	
	/// <summary>
	/// Loads the clip tables before creating the sources. It does not create the music source, so
	/// InitMusic must also be called before using the music methods.
	/// </summary>
	public void InitAudio(){
		
		InitVolumeLevels();
		UpdateCamera(Vector2.zero);
		
		stoppable_go = new GameObject[MAX_STOP_SOUNDS];
		sg_source = new AudioSource[MAX_STOP_SOUNDS];
		
		for( int a = 0 ; a < MAX_SOURCES ; a++ ){
			// Each pool source sits on its own GameObject so PlaySound can position each sound
			// independently.
			a_object[a] = new GameObject( "AUDIO" + a.ToString() );
			a_source[a] = a_object[a].AddComponent<AudioSource>();
		}	
		
		// The ambient source is attached to this object, so it stays at this object's position.
		amb_source = this.gameObject.AddComponent<AudioSource>();
		
	}
	
	/// <summary>
	/// Stores y negated, the same flip UnityCamera.UpdateCamera and PlayCuePosStoppable apply.
	/// PlayCue places sounds at this point.
	/// </summary>
	public void UpdateCamera( Vector2 v ){
		camera_pos.x = v.x;
		camera_pos.y = -v.y;
	}
		
	// Sets up all sound effect clips, volume is relative to the SOUND_VOLUME_MODIFIER
	public void InitVolumeLevels(){
		for (int i = 0 ; i < 194 ; i++ ){
			// Each clip is loaded from Resources/SoundFX under the lower-cased enum name. A
			// missing file leaves that slot null.
			sound_effect_names[i] = ((SoundEffect)i).ToString().ToLower();
			sound_effects[i] = (AudioClip)Resources.Load("SoundFX/" + sound_effect_names[i] );
			sound_effects_volume[i] = 1.0f;
			sound_effects_pitch[i] = false;
			sound_effects_variants[i] = 0;
			sound_effects_cooldown[i] = 0f;
		}
		InitSoundFX();
		// The modifier is applied after InitSoundFX. Applying it earlier would be overwritten by
		// the per-effect volumes.
		for (int i = 0 ; i < 194 ; i++ ){
			sound_effects_volume[i] *= SOUND_VOLUME_MODIFIER;
		}
	}
	
	public void InitSFX(int idx, float vol, float pup, float pdn, int var){
		sound_effects_volume[idx] = vol ;
		// The jitter flag is true only when up is positive or down is negative. Ranges such as (0,
		// 0) or (-0.05, 0.05) leave it false.
		sound_effects_pitch[idx] = (pup > 0f || pdn < 0f );
		sound_effects_pitchdn [idx] = pdn ;
		sound_effects_pitchup[idx] = pup ;
		sound_effects_variants[idx] = var ;
	}
	
	// updates audio engine
	public void UpdateAudio(){
		
		for (int i = 0 ; i < 194 ; i++){
			// Cooldowns can fall below zero. SoundFXCooldown treats any value <= 0 as expired.
			if (sound_effects_cooldown[i] > 0f ){
				sound_effects_cooldown[i] -= RGame.FRAMETIME_UI;
			}
		}
		
		if( amb_source.isPlaying ){
			// The volume uses the previous call's amb_volume, then amb_volume steps by 0.5 ×
			// FRAMETIME_ACTUAL. A full fade from 1 to 0 therefore spans calls whose
			// FRAMETIME_ACTUAL values sum to 2.
			amb_source.volume = amb_volume * sound_effects_volume[amb_effect];
			if (amb_on){
				amb_volume = Mathf.Min( 1f, amb_volume + RGame.FRAMETIME_ACTUAL * .5f);
			}else{
				amb_volume = Mathf.Max( 0f ,  amb_volume - RGame.FRAMETIME_ACTUAL * .5f);
				if (amb_volume <= 0f ){
					StopAmbientSound();
				}
			}
		}
		// Finished one-shots free their slots without notice, so a_open is recomputed each update.
		FindNextOpenAudioSlot();
		
	}
	
	public void PlayAmbientSound(int effect){
		amb_on = true;
		// If the same effect is already looping, only amb_on is set, which turns a fade-out back
		// into a fade-in without restarting the clip.
		if (amb_source.isPlaying && amb_effect == effect ) {
			return;
		}else{
			amb_volume = 0f;
			amb_effect = effect;
			amb_source.Stop();
			amb_source.clip = sound_effects[effect];
			// This always sets volume 0. The audible level comes only from UpdateAudio's fade-in.
			amb_source.volume = 0f * sound_effects_volume[effect];
			amb_source.loop = true;
			// A random pitch of 0.95 to 1.05 varies each ambient start. The doppler level becomes
			// 0.095 to 0.105.
			amb_source.pitch = Random.Range(0.95f, 1.05f);
			amb_source.dopplerLevel = amb_source.pitch * 0.1f;
		
			amb_source.Play();
		}
	}
	
	public void FadeAmbientSound(){
		// This does not stop the loop. UpdateAudio lowers amb_volume and calls StopAmbientSound
		// once it reaches 0.
		amb_on = false;
	}
	
	public void StopAmbientSound(){
		if (amb_source.isPlaying){
			amb_source.Stop();
		}
	}
	
	/// <summary>
	/// This is a linear scan for the first idle source. It returns -1 when all 20 are busy, and
	/// PlaySound then drops new sounds.
	/// </summary>
	public void FindNextOpenAudioSlot(){
		a_open = -1;
		for( int a = 0 ; a < MAX_SOURCES ; a ++ ){
			if (!a_source[a].isPlaying ){
				a_open = a;
				return;
			}
		}
	}
	
	/// <summary>
	/// Returns true and arms the cooldown only when the previous one has expired. For example, with
	/// a cooldown of 0.5, further requests get false until UpdateAudio has subtracted at least 0.5.
	/// </summary>
	public bool SoundFXCooldown(int effect, float cooldown ){
		if (sound_effects_cooldown[effect] <= 0f ){
			sound_effects_cooldown[effect] = cooldown ;
			return true;
		}
		return false;
	}
	
	public void KillAllSounds(){
		// stop every playing sound, except those as long as sound 117
		for( int a = 0 ; a < MAX_SOURCES ; a ++ ){
			// The match is by clip length, not by identity, so any clip with exactly the same
			// length as clip 117 also keeps playing.
			if (a_source[a].isPlaying && a_source[a].clip.length != sound_effects[117].length ){
				a_source[a].Stop();
			}
		}
	}
	
	public void StopSound(int idx){
		// Takes a pool index returned by the play methods. -1, meaning the sound was dropped, is
		// ignored. An index kept after its sound finished may by then refer to a different sound.
		if (idx > -1 && a_source[idx].isPlaying ){
			a_source[idx].Stop();
		}
	}
	
	/// <summary>
	/// The pitch argument is an offset from 1. For example, -0.15 gives pitch 0.85 and doppler
	/// level 0.085. Returns the slot used, or -1 when none is free.
	/// </summary>
	private int PlaySound( int effect, Vector3 pos3d, float vol, float pitch){
		if (a_open < 0 ){ 
			return -1;
		}
		int p = a_open;
		a_object[p].transform.position = pos3d;
		
		
		a_source[p].clip = sound_effects[effect];
		a_source[p].volume = vol;
		a_source[p].loop = false;
		a_source[p].pitch = 1f + pitch;
		
		a_source[p].dopplerLevel = a_source[a_open].pitch * 0.1f;
		
		a_source[p].Play();
		// The slot now reports isPlaying, so the scan moves a_open to the next idle source.
		FindNextOpenAudioSlot();
		return p;

	}
	
	public int PlayCuePos( int effect, Vector2 pos, float pitch = 0.0f, float vol = 1f, bool no_var = false ){
		// When variants exist, the method recurses once with no_var set, so the chosen variant
		// skips variant selection but still gets its own jitter and volume.
		if (!no_var && sound_effects_variants[effect] > 0 ){
			return PlayCuePos( effect + Random.Range(0, sound_effects_variants[effect] ), pos, pitch, vol, true );
		}
		
		// The game position is placed on the z = 0 plane with y used as given.
		Vector3 position = (Vector2.right * pos.x + Vector2.up * pos.y) ;
		pitch += sound_effects_pitch[effect] ? Random.Range(sound_effects_pitchdn[effect], sound_effects_pitchup[effect] ) : 0f ;
		
		return( PlaySound(effect,position,sound_effects_volume[effect] * vol * volume_fx, pitch) );
	}
	
	public int PlayCue(int effect, float vol = 1f, float pitch = 0.0f, bool no_var = false){
		if (!no_var && sound_effects_variants[effect] > 0 ){
			return PlayCue( effect + Random.Range(0, sound_effects_variants[effect] ), vol, pitch, true );
		}
		
		pitch += sound_effects_pitch[effect] ? Random.Range(sound_effects_pitchdn[effect], sound_effects_pitchup[effect] ) : 0f ;
		return PlaySound(effect, camera_pos,  sound_effects_volume[effect] * vol * volume_fx, pitch );
	}

	// used for menus, moving sounds from L to R with pan
	public int PlayCueCatUI(int effect, float pitch, float ui_pan = 0f, float vol = 1f, bool no_var = false){
		if (!no_var && sound_effects_variants[effect] > 0 ){
			return PlayCueCatUI( effect + Random.Range(0, sound_effects_variants[effect] ), pitch, ui_pan, vol, true );
		}
		
		// Places the sound 100 units in front of the camera point and ui_pan × 0.15 to the side.
		// For example, ui_pan 100 shifts it 15 units right. Volume is further scaled by 0.75.
		Vector3 pos3d = camera_pos + (Vector3.forward * 100f ) + (Vector3.right * (ui_pan * 0.15f) ) ;
		
		pitch += sound_effects_pitch[effect] ? Random.Range(sound_effects_pitchdn[effect], sound_effects_pitchup[effect] ) : 0f ;
		return PlaySound(effect,pos3d,sound_effects_volume[effect] * vol * volume_fx * CAT_UI_VOL, pitch );

	}
	
	// generic PlayCue function, no variants, no filters
	public int PlayCuePure(int effect, Vector2 pos, float pitch, float vol){
		
		// There is no variant choice and no random jitter. Only the table volume and volume_fx are
		// applied.
		Vector3 pos3d = (Vector2.right * pos.x + Vector2.up * pos.y) ;
		return PlaySound(effect,pos3d,sound_effects_volume[effect] * vol * volume_fx , pitch );

	}

	// Used primarily for fuses, that need to be turn on and off at 
	// the touch of a button, or be stopped
	public void PlayCuePosStoppable(int effect, Vector2 pos, int idx){
		// Indices of 10 or more are ignored.
		if (idx >= MAX_STOP_SOUNDS){ return ; }
		
		// This creates a fresh object outside the pool, so it is not limited by MAX_SOURCES. If a
		// slot is reused while its previous object still exists, that older object is only
		// released by its own destroy timer.
		stoppable_go[idx] = new GameObject( "Pitched Sound effect") as GameObject;
		
		Vector3 Pos3d = new Vector3(pos.x, -pos.y, 0f ) ;
		stoppable_go[idx].transform.position = Pos3d;
		
		sg_source[idx] = stoppable_go[idx].AddComponent<AudioSource>();
		sg_source[idx].clip = sound_effects[effect];
		// The vol and pitch-jitter settings are not applied here, only the table volume and
		// volume_fx.
		sg_source[idx].volume = sound_effects_volume[effect] * volume_fx;
		sg_source[idx].loop = false;
		// Slot 0 always plays at normal pitch. Other slots follow slow_mo_fuse_pitch, which
		// AdjustMusicFilter also updates while they play.
		sg_source[idx].pitch = (idx == 0 ? 1f : slow_mo_fuse_pitch);
		
		sg_source[idx].Play();
		
		Object.Destroy( stoppable_go[idx] , sound_effects[effect].length * 5 );
	}
	
	public int PlayCuePosFuse(int effect, Vector2 pos){
		int f = next_fuse;
		// Returns the slot used so the caller can pass it to StopCueNow. For example, with
		// next_fuse 9 the sound goes to slot 9 and the counter wraps to 2.
		PlayCuePosStoppable(effect,pos,next_fuse);
		next_fuse ++ ;
		if (next_fuse >= MAX_STOP_SOUNDS){
			next_fuse = 2 ;
		}
		return f;
	}
	
	public void PauseStoppable(){
		for (int i = 0 ; i < MAX_STOP_SOUNDS ; i++ ){
			// Destroyed Unity objects compare equal to null, so expired slots are skipped.
			if ( stoppable_go[i] != null && sg_source[i] != null ){
				sg_source[i].Pause();
			}
		}
	}
	
	public void UnPauseStoppable(){
		for (int i = 0 ; i < MAX_STOP_SOUNDS ; i++ ){
			if ( stoppable_go[i] != null && sg_source[i] != null ){
				sg_source[i].Play();
			}
		}
	}
	
	public void StopCueNow(int idx){
		if (idx >= MAX_STOP_SOUNDS){ return;}
		if (stoppable_go[idx] != null ){
			// A delay of 0 destroys the object, and with it the source, at the end of the current
			// frame.
			Object.Destroy( stoppable_go[idx] , 0f );
		}
	}
	
	// ---------------------
	// Music controls
	// ---------------------
	
	public void InitMusic(){
		// Both components go on this object. Unity applies the low-pass filter to this object's
		// audio source.
		music_source = this.gameObject.AddComponent<AudioSource>();
		music_filter = this.gameObject.AddComponent<AudioLowPassFilter>();
		InitMusicVolume();
		// -1 means no track, so AdjustMusicVolume does nothing and PlayMusic(0) will start track
		// 0.
		current_track = -1;
	}
	
	public void InitMusicVolume(){
		music_clips_volume[0] = 0.4f;
		music_clips_volume[1] = 0.4f;
		music_clips_volume[2] = 0.4f;
		music_clips_volume[3] = 0.4f;
		music_clips_volume[4] = 0.35f;  
		music_clips_volume[5] = 0.15f;  
		music_clips_volume[6] = 0.3f;  
		music_clips_volume[7] = 0.15f;  
		
		for (int i = 0 ; i < 8 ; i++ ){
			music_clips_volume[i] *= MUSIC_VOLUME_MODIFIER;
		}
	}
	
	public void PlayCurrentTrack(){
		if (music_enabled){
			if( music_source.isPlaying){
				music_source.Stop();
			}
			// stops the music and starts playing a new one
			music_source.clip = music_clips[current_track];
			music_source.volume = music_clips_volume[current_track];
			music_source.loop = true;
			music_source.priority = 0;
			music_source.Play();
			// Passing the current value as the target leaves current_filter unchanged. The call
			// only reapplies its cutoff to the newly started track.
			AdjustMusicFilter(current_filter, 0f);
		} else if( music_source.isPlaying){
			music_source.Stop();
		}
	}
	
	public void StopMusic(){
		if( music_source.isPlaying){
			music_source.Stop();
		}
	}
	
	public void AdjustMusicVolume( float volume, float won_filter = 0f ){
		if (current_track > -1){
			// The result is the track's base volume × volume × (1 − 0.4 × won_filter). For
			// example, track 4 at 0.35 with volume 0.45 gives 0.1575.
			music_source.volume = music_clips_volume[current_track] * volume * (1f - (won_filter * 0.4f));
		}
	}

	
	public void AdjustMusicFilter( float filter , float won_filter ){
		if (music_source == null ){
			return ;
		}
		
		// Eases toward the target at 0.025 per call going down and 0.05 going up. For example, 0
		// to 1 takes 20 calls and 1 to 0 takes 40.
		if (filter < current_filter ){
			current_filter = Mathf.Max( current_filter - 0.025f , filter ) ;
			current_filter = Mathf.Max( 0f, current_filter );
		} else {
			current_filter = Mathf.Min( current_filter + 0.05f , filter ) ;
		}

		float pitch_last = slow_mo_pitch ;
		
		slow_mo_pitch = 1f - (current_filter * 0.5f );
		
		// Pitches are written only when current_filter moved, so a pitch set by CustomPitch stays
		// until the filter changes. For example, current_filter 0.5 gives music pitch 0.75 and
		// fuse pitch 0.5.
		if (pitch_last != slow_mo_pitch){
			slow_mo_fuse_pitch = 1f - current_filter;
			music_source.pitch = Mathf.Max(0.65f,slow_mo_pitch) ;
			for (int i = 0 ; i < MAX_STOP_SOUNDS ; i++ ){
				if ( stoppable_go[i] != null && sg_source[i] != null && i!= 0){
					sg_source[i].pitch = slow_mo_fuse_pitch;
				}
			}
		}

		if (won_filter > 0f ){
			music_source.volume = music_clips_volume[current_track] * (1f - (won_filter * 0.4f));
		}
		
		// For example, current_filter 0.5 with won_filter 0 gives a cutoff of 11500 Hz and a
		// resonance of 1.5. A combined value of 1 or more bottoms out at 1000 Hz.
		music_filter.cutoffFrequency = 22000f - (Mathf.Clamp01(current_filter + (won_filter * 0.1f) ) * 21000f );
		music_filter.lowpassResonaceQ = 1f + current_filter * 1f;
	}
	
	
	public void PauseMusic(){
		if ( music_source != null ){
			music_source.Pause();
		}
	}
	
	public void UnPauseMusic(){
		if ( music_source != null && !music_source.isPlaying){
			music_source.Play();
		}
	}
	
	public void FastForwardMusic(float amount){
		float music_time = music_source.time;
		music_source.time = music_time + amount ;	
		// Lowers music to 45% of the track's base volume. CustomPitch raises it back by 0.05 per
		// call, reaching 1 after 11 calls.
		ff_soften = 0.45f;
		AdjustMusicVolume( ff_soften );
	}
	
	public void RewindMusic(float amount){
		float music_time = music_source.time;
		music_source.time = music_time - amount ;	
		ff_soften = 0.45f;
		AdjustMusicVolume( ff_soften );
	}
	
	public void CustomFilter(float filter){ // 0 = heavy, 1 = low , 2 = none
		// Maps 0, 1 and 2 to 1, 0.5 and 0, then squares toward 1: 1, 0.75 and 0. So input 1 gives
		// a 6250 Hz cutoff with resonance 2.5, and input 2 gives 22000 Hz with resonance 1.
		// current_filter is not changed, so the next AdjustMusicFilter call overwrites this.
		filter = (2f - filter) * 0.5f;
		filter = 1f - ((1f - filter) * (1f - filter));
		music_filter.cutoffFrequency = 22000f - ( filter * 21000f );
		music_filter.lowpassResonaceQ = 1f + filter * 2f;
	}

	public void CustomPitch(float pitch){ // 0.5 = heavy, 1 = normal , 1.5 = speed up
		// The mapping is 0.5 + pitch / 2, so 1 stays 1, 0.5 gives 0.75 and 1.5 gives 1.25.
		pitch = 0.5f + (pitch * 0.5f);

		music_source.pitch = pitch; 
		ff_soften = Mathf.Min(ff_soften + 0.05f, 1f);
		AdjustMusicVolume( ff_soften );
	}

	public void PlayMusic(int track){
		// Requesting the track already set does not restart it, even if it was stopped.
		if (track != current_track){
			current_track = track;
			PlayCurrentTrack();
		}
	}
		
	
}
