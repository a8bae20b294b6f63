/*
 * Sets up the main camera and three named helper cameras, then moves the main camera each update
 * to follow a game-space point. Zoom is done only by the camera's distance along z; the field of
 * view stays at its default.
 */
using UnityEngine;

public class UnityCamera : MonoBehaviour {

	
	// Default iphone ratio
	public const float DEFAULT_RATIO = 1.5f;

	private const float CAM_CENTER_X = 0f;
	private const float CAM_CENTER_Y = 0f;
	private const float CAM_CENTER_Z = -50f;
	
	public Camera the_camera;
	public Camera overlay_camera;
	public Camera sky_camera;
	public Camera story_camera;
	
	public Vector3 cam_position;
	public Vector3 cam_focus;
	public Quaternion cam_rotation;
	
	public float default_fov;
	
	public float camera_menu_game;
	
	public void Init( float ratio, bool tablet ){
		the_camera = this.GetComponent<Camera>();
		default_fov = 65f;
		the_camera.fov = default_fov;
		
		// Each helper camera is looked up by its exact GameObject name. If a name is missing,
		// GetComponent is called on null and Init fails.
		overlay_camera = GameObject.Find( "Overlay Camera" ).GetComponent<Camera>();
		overlay_camera.orthographicSize = tablet ? (360) : (320);
		
		sky_camera = GameObject.Find( "Sky Camera" ).GetComponent<Camera>();
		sky_camera.orthographicSize = 480;
		
		story_camera = GameObject.Find( "Story Camera" ).GetComponent<Camera>();
		// The story camera's size is changed only for ratios below 1.45. Otherwise its scene value
		// is kept.
		if (ratio < 1.45f ){
			story_camera.orthographicSize = 720;
		}
		
		cam_position = the_camera.transform.position;
		cam_rotation = the_camera.transform.rotation;
	}
	
	// updates the camera, both position and FOV relative to zoom 
	public void UpdateCamera( Vector2 position, float zoom ){ 
		
		cam_position.x = cam_focus.x =  position.x ;
		// y is negated, the same flip UnityAudioLayer.UpdateCamera applies to its listener point.
		cam_position.y = cam_focus.y =  -position.y ;
		
		cam_focus.z = 0f;
		// The distance is inverse to zoom. For example, zoom 2 puts the camera at z = −25 and zoom
		// 0.5 at −100. zoom must not be 0.
		cam_position.z = CAM_CENTER_Z * ( 1f / zoom);
		
		this.camera.transform.position = cam_position;
		float fov_amt = default_fov ;
		this.camera.fov = fov_amt;
		
	}

}
