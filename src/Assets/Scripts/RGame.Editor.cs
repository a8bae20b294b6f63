using UnityEngine;

using System.IO;

namespace Ralvelia
{
	public partial class RGame
	{
		public void EditorLevelUpdate()
		{	

			MouseSelectUpdate();

			Vector2 screen_center = SCREEN_CENTER;

			state_timer += FRAMETIME_ACTUAL;	
			
			switch ( sub_state )
			{
				case 0:		// initial menus
					ui_manager[ 1 ].CreateUIElement( screen_center, 4000, UIElementType.EDITOR_LEVEL );					
				
					bg_active_layer = -1;
					mode_speed_run = false;

					SetBGActiveLayer();
					SetCameraBGColor( level_bg.color );
					sub_state = 1;
							
					map_cur_tile = map_manager.tile[ 0 ];
									
					break;

				case 1:		// editing
					ExtraLevelControls();
					CameraControlsSimple();
					
					if ( editor_level_mode == EditorLevelMode.GEOM && bg_active_layer == 1 && menu_selection < 0 )
					{		
						LineEditing();
						break;
					}
					
					if ( GeometryAdjustments( editor_level_mode == EditorLevelMode.GEOM && bg_active_layer == -1 ) )
						break;
						
					//default mouse behavior
					if ( InputPressComplete() )
					{		
						
						switch ( menu_selection )
						{
							case 0:		// level background layer
								editor_level_mode = EditorLevelMode.GEOM;								
								obj_selected = -1;								
								break;
								
							case 1:		// level decorator layer
								editor_level_mode = EditorLevelMode.DEC;								
								obj_selected = -1;								
								break;
							
							case 2:		// level obj placement layer
								editor_level_mode = EditorLevelMode.OBJ;								
								obj_selected = -1;								
								break;

							case 3:		// level camera layer
								editor_level_mode = EditorLevelMode.CAM;								
								obj_selected = 0; //always									
								break;
							case 100:	// level world number switching, currently affects background + misc
								world_num = (world_num+1) % 4;
								
								LoadBGTextures();
								break;
							case 4:		// save level FG
								level_fg.SaveFGDialog();
								break;
							
							case 5:
								level_fg.LoadFGDialog();
								break;
							
							case 6:		// clear level FG
								level_filter = LevelFilter.NORMAL; //clear filter
								ClearLevel();
								break;
							
							case 7:		// previous floater
								level_fg.PrevFloater();
								break;
							
							case 8:		// next floater
								level_fg.NextFloater();
								break;
							
							case 9:		// toggle grid show
								editor_show_grid = !editor_show_grid;								
								break;
							
							case 10:	// "<" selection, BG layers
								bg_active_layer--;
								if ( bg_active_layer < -1 )
									bg_active_layer = 1;
								SetBGActiveLayer();
								break;
							case 11:	// ">" selection, BG layers
								bg_active_layer++;
								if ( bg_active_layer > 1 )
									bg_active_layer = -1;
								SetBGActiveLayer();
								break;
							case 12:	//copy current GEOM to BG layer
								CopyImportGeometryToBGLayer();
								break;
							case 13:	//copy current GEOM to FG layer
								CopyImportGeometryToFGLayer();
								break;
							case 14:	//mode_relay - toggle
								mode_relay = !mode_relay;
								break;
							case 15:	//mode_rush - toggle
								mode_rush = !mode_rush;
								break;
							case 16:	//mode_darkness - toggle
								mode_dark = !mode_dark;
								break;
								
							
							
							
							case 20:	//import old MSH geometry
								g_editor.ImportGeometryFromMSHDialog( editor_geometry );
								if ( bg_active_layer == 1 ) //line-mode
								{
									for( int l = 0; l < g_editor.coll_verts.Length; l+=2 )
									{
										line_manager.CreateLine( g_editor.coll_verts[ l ], g_editor.coll_verts[ l+1 ] );
									}
									g_editor.coll_verts = new Vector2[ 2 ];
								}
								break;
							case 21:	//clear geometry
								
								if ( bg_active_layer == -1 ) //bg mode
								{
									g_editor.coll_verts = new Vector2[ 2 ];
								}	
								else if ( bg_active_layer == 1 ) //line mode
								{
									line_manager.DestroyAll();
								}
								editor_geometry.InitGeometry();								
								break;
							
							case 22:	//loadtexture dialog
								TexturePickDialog();
								break;
							case 23:	//export FG as prefab
								if ( bg_active_layer > -1 )
									level_fg.ExportFGDialog( bg_active_layer == 1 );
								break;
								
							case 30:	//bg layer
								decorator_fg = true;
								obj_selected = -1;
								break;
							case 31:	//fg layer
								decorator_fg = false;
								obj_selected = -1;
								break;	
							case 32:	//add decorator
								level_fg.AddDecorator( decorator_fg, mouse_position_level, Vector2.one*0.05f, 0.0f, string.Empty, obj_selected > -1 ? ( decorator_fg ? level_fg.fg_dec : level_fg.bg_dec )[ obj_selected ].tex_index : 0 );
								break;		
							case 33:	//duplicate decorator
								level_fg.DuplicateDecorator( decorator_fg, obj_selected, GetSelectedObjectPos()+Vector2.one );
								break;
							case 34:	//delete decorator
								level_fg.DeleteDecorator( decorator_fg, obj_selected );
								break;	
							case 35:	 //texture_next
								if ( obj_selected > -1 )
									level_fg.DecoratorTextureNext( decorator_fg, obj_selected, true );
								break;
							case 36:	//texture_previous
								if ( obj_selected > -1 )
									level_fg.DecoratorTextureNext( decorator_fg, obj_selected, false );
								break;	
								
							case 40:	//duplicate object
								DuplicateObject( GetSelectedObjectPos()+Vector2.one );
								break;	
							case 41:	//delete object
								DeleteObject();
								break;	
							case 42:	//make cat first
								if ( obj_selected > -1 )
								{
									if ( obj_type_selected == 2 )
										cat_manager.MakeCat1st( obj_selected );
									else if ( obj_type_selected == 0 )
										prop_manager.ToggleStuck( obj_selected );
								}
								break;	
							case 43:	//change selected DEC/OBJ to PROP
								obj_type_selected = 0;		//decoration
								prop_manager.LoadPropDialog();
								break;
							case 44:	// BASIC object filter
								SetObjectFilter( OtherFilter1st() );
								break;
							case 45:	// BASIC object filter
								SetObjectFilter( OtherFilter2nd() );
								break;
								
							default:
							
								if ( menu_selection < 0 ) //default mouse behaviors, nothing selected
								{						
									switch ( editor_level_mode ) //press edit zones
									{
										case EditorLevelMode.DEC:		// level decorator layer - focus on closest one
											level_fg.SelectDecorator( mouse_position_level );
											break;
										
										case EditorLevelMode.OBJ:		// level obj placement layer
											
											if ( Input.GetKey( KeyCode.LeftAlt ) || Input.GetKey( KeyCode.RightAlt ) )
											{
												PlaceObject( mouse_position_level );
											}
											else
											{
												SelectObject( mouse_position_level );
											}
											break;
									}
								}
								else if ( menu_selection >= 50 )	//"\" and other tile selection
								{
									obj_to_place = menu_selection;	
								
								}
								
								break;
								
							case 98:	//preview level
								EditorSettleLevel();								
								
								break;
							case 99:	//back to main menu
								scrolling_hack_on = true;
								next_game_state = GameState.GS_MAIN_MENU;
								sub_state = 0;
								DestroyAllUI();
								
								break;
							case 101:	//decrement keyframe
								obj_selected = (obj_selected+5-1)%5;
								break;
							case 102:	//increment keyframe
								obj_selected = (obj_selected+1)%5;
								break;
							case 103:	//toggle keyframe on/off
								keyframe_manager.ToggleEnable( obj_selected );
								break;
							case 104:	//keyframe fade type
								keyframe_manager.CycleFade( obj_selected );
								break;
							case 105:	//store keyframe info
								keyframe_manager.SetEditKeyframeCamera( obj_selected, camera.screen_center, camera.scale );								
								break;
							case 106:	//preview keyframe
								if(obj_selected >= 0 && obj_selected < 5) {
									camera.screen_center = keyframe_manager.pos[ obj_selected ];
									camera.scale = keyframe_manager.scale[ obj_selected ];
								}
								break;
							case 107:	//decrement time
								keyframe_manager.TimeDecrease( obj_selected );
								break;
							case 108:	//increment time
								keyframe_manager.TimeIncrease( obj_selected );
								break;
							case 109:	//copy from cats
								Vector2 first_cat = Vector2.zero;
								if( cat_manager.FindCatWithOrder( 0 ) > -1 )
									first_cat = cat_manager.cat[ cat_manager.FindCatWithOrder( 0 ) ].position;
								
								if ( mode_relay )
								{
									keyframe_manager.SetStart( first_cat, 0.45f );
								}
								else
								{								
									keyframe_manager.SetStart( first_cat, 0.55f );
								}
								
								camera.screen_center = keyframe_manager.start_pos;
								camera.scale = keyframe_manager.start_scale;
								break;
							case 200: //normal filter
							case 201: //dark filter
							case 202: //challenge filter
							case 203:
								level_filter = (LevelFilter)(menu_selection - 200);
								switch(level_filter) {
									case LevelFilter.NORMAL:
										mode_dark = false;
										mode_challenge = false;
										break;
									case LevelFilter.DARK:
										mode_dark = true;
										mode_challenge = false;
										break;
									case LevelFilter.CHALLENGE:
										mode_dark = false;
										mode_challenge = true;
										break;
								
								}
								
								break;
						}
					}
					break;
			}

			MenuUpdate();
		}
		
		public void EditorSettleLevel()
		{
		
			line_manager.CreateChains();
			next_game_state = GameState.GS_GAMEPLAY;
			sub_state = 12;
			cat_manager.FallSimulateOn();
			
			KillFilteredObjects();
						
			DestroyAllUI();
		}
		
		public void LineEditing()
		{
			if ( mouse_menu_selection >= 0 )
			{
				return;
			}
					
			
			line_manager.highlighted = line_manager.ClosestLine( mouse_position_level, 5 );	//tapping closest line
			close_pt2 = line_manager.ClosePt2( mouse_position_level, line_manager.highlighted );
			
		
			if ( Input.GetKeyDown( KeyCode.Q ) && line_manager.highlighted > -1 )
			{
				line_manager.line[ line_manager.highlighted ].active = !line_manager.line[ line_manager.highlighted ].active;
			}
				
			
			
			if ( Input.GetKeyDown( KeyCode.L ) )	//create line
			{
				if ( last_point != Vector2.zero )
				{
					line_manager.CreateLine( mouse_position_level, last_point );
					last_point = mouse_position_level;
				}
				else
				{
					last_point = mouse_position_level;
				}
			}
		
			if ( Input.GetKeyDown( KeyCode.K ) )	//start a new line
			{
				last_point = mouse_position_level; //reset line hack
			}
			
			
			if ( Input.GetKey( KeyCode.Mouse0 ) && PressingShift() ) //move individual points
			{
				line_manager.MoveAllClosePoints( mouse_position_level, line_manager.highlighted, close_pt2, false );
				last_point = mouse_position_level; //reset line hack
			}
			
			if ( Input.GetKeyDown( KeyCode.Mouse0 ) && PressingSpace() ) //mark connected points for movement
			{
				line_manager.MarkConnectedLines( line_manager.highlighted );
			}
			else if ( Input.GetKey( KeyCode.Mouse0 ) && PressingSpace() ) //move all connected points
			{
				line_manager.MoveAllConnectedPoints( mouse_position_level, line_manager.highlighted, close_pt2 ); //all lines that touch the point get moved
			}
						
			if ( Input.GetKey( KeyCode.Mouse0 ) && PressingControl() ) //move actual line
			{
				line_manager.MoveAllClosePoints( mouse_position_level, line_manager.highlighted, close_pt2, true );
				last_point = mouse_position_level; //reset line hack
			}
			
			
			if ( Input.GetKeyDown( KeyCode.Delete ) || Input.GetKeyDown( KeyCode.Backspace ) )
			{
				line_manager.DeleteLine( line_manager.highlighted );
			}	
			
		
			if ( Input.GetKeyDown( KeyCode.Escape ) && PressingShift() )
			{
				line_manager.SmoothLines();
			}		
		}
		
		//generic editor miscellania
		public void ExtraLevelControls()
		{
			if ( Input.GetKeyDown( KeyCode.LeftBracket ) )
			{
				if ( editor_level_mode == EditorLevelMode.OBJ )  
				{
					if ( obj_type_selected == 0 )
					{
						prop_manager.ModifyStuckPoints( obj_selected, -5);	
					}
					else if ( obj_type_selected == 1 )
					{
						item_manager.ModifySubType( obj_selected, -1);	
					}
				}
				else if ( editor_level_mode == EditorLevelMode.DEC && obj_selected > -1 )
				{
					level_fg.DecoratorTextureNext( decorator_fg, obj_selected, false );
				}
			}
			
			if ( Input.GetKeyDown( KeyCode.RightBracket ) )
			{
				if ( editor_level_mode == EditorLevelMode.OBJ )  
				{
					if ( obj_type_selected == 0 )
					{
						prop_manager.ModifyStuckPoints( obj_selected, 5);	
					}
					else if ( obj_type_selected == 1 )
					{
						item_manager.ModifySubType( obj_selected, 1);	
					}
				}
				else if ( editor_level_mode == EditorLevelMode.DEC && obj_selected > -1 )
				{
					level_fg.DecoratorTextureNext( decorator_fg, obj_selected, true );
				}
				
			}
			
			if ( Input.GetKeyDown( KeyCode.Delete ) )
			{
				if ( editor_level_mode == EditorLevelMode.OBJ )  
				{
					DeleteObject();
				}
				else if ( editor_level_mode == EditorLevelMode.DEC )
				{
					level_fg.DeleteDecorator( decorator_fg, obj_selected );
				}
			}
			
			if ( Input.GetKeyDown( KeyCode.Return ) )
			{
				EditorSettleLevel();//preview level					
			}

			if ( Input.GetKeyDown( KeyCode.Home ) )
			{
				if ( editor_level_mode == EditorLevelMode.OBJ )  
				{
					if ( obj_type_selected == 2 )
						cat_manager.MakeCat1st( obj_selected );
					else if ( obj_type_selected == 0 )
						prop_manager.ToggleStuck( obj_selected );
				}
				else if ( editor_level_mode == EditorLevelMode.DEC )
				{					
					level_fg.FlipDecorator( decorator_fg, obj_selected );
				}
			}
			
			
			if ( Input.GetKeyDown( KeyCode.D ) && PressingShift()  )
			{
				if ( editor_level_mode == EditorLevelMode.OBJ )  
				{
					DuplicateObject( mouse_position_level );
				}
				else if ( editor_level_mode == EditorLevelMode.DEC )
				{					
					level_fg.DuplicateDecorator( decorator_fg, obj_selected, mouse_position_level );
				}
			}
			
			if ( Input.GetKeyDown( KeyCode.End ) && PressingShift()  )
			{
				if ( editor_level_mode == EditorLevelMode.OBJ )  
				{
					if ( obj_type_selected == 0 )
					{
						prop_manager.TogglePlatform( obj_selected );
					}
				}
				else if ( editor_level_mode == EditorLevelMode.DEC ) //"reset"/adjust scale
				{					
					level_fg.ResetDecorator( decorator_fg, obj_selected );
				}
			}
			
			if ( Input.GetKeyDown( KeyCode.Period ) && editor_level_mode == EditorLevelMode.OBJ && obj_type_selected == 0 )
				prop_manager.ModifyAnimRotation( obj_selected, DEGREES_15 ); //15 degrees
				
			if ( Input.GetKeyDown( KeyCode.Comma ) && editor_level_mode == EditorLevelMode.OBJ && obj_type_selected == 0 )
				prop_manager.ModifyAnimRotation( obj_selected, -DEGREES_15 ); //15 degrees
			
			if ( Input.GetKeyDown( KeyCode.Slash ) )
			{
				if ( editor_level_mode == EditorLevelMode.OBJ && obj_type_selected == 0 )
					prop_manager.ResetAnimRotation( obj_selected ); //set prop back to original rotation
				else if ( editor_level_mode == EditorLevelMode.DEC && !decorator_fg )
					level_fg.SunMarkerSnap( obj_selected );
			}
			
			//camera area setting
			if ( Input.GetKey( KeyCode.H ) && PressingShift()  )	//down
			{
				camera.limit_top = mouse_position_level.y;
				camera.limit_left = mouse_position_level.x;
			}
			if ( Input.GetKey( KeyCode.J ) && PressingShift()  )	//up
			{
				camera.limit_bottom = mouse_position_level.y;
				camera.limit_right = mouse_position_level.x;
			}
			
			if ( Input.GetKeyDown( KeyCode.LeftArrow ) && PressingShift()  )	
			{
				MoveAll( Vector2.right*-50.0f );
			}
			else if ( Input.GetKeyDown( KeyCode.RightArrow ) && PressingShift()  )	
			{
				MoveAll( Vector2.right*50.0f );
			}
			else if ( Input.GetKeyDown( KeyCode.UpArrow ) && PressingShift()  )	
			{
				MoveAll( Vector2.up*-50.0f );
			}
			else if ( Input.GetKeyDown( KeyCode.DownArrow ) && PressingShift()  )	
			{
				MoveAll( Vector2.up*50.0f );
			}

		}
		
		
		public void EditorPropUpdate()
		{		
	
			MouseSelectUpdate();
			
			Vector2 screen_center = SCREEN_CENTER; 

			state_timer += FRAMETIME_ACTUAL;	
			
			switch ( sub_state )
			{
				case 0:		// initial menus
					ui_manager[ 1 ].CreateUIElement( screen_center, 4000, UIElementType.EDITOR_PROP );					
					
					editor_geometry = g_editor.geometry;
					sub_state = 1;
							
					break;

				case 1:
				
					CameraControlsSimple();
					
					if ( GeometryAdjustments() )
						break;
						
					else if ( InputPressComplete() )
					{		
					
						switch ( menu_selection )
						{
							case 0:		// IMPORT PROP
								g_editor.ImportPropFromMSHDialog();

								break;
							
							case 1:		// LOAD PROP
								g_editor.LoadPropDialog();
							
								break;
							
							case 2:		// SAVE PROP
								g_editor.SavePropDialog();
								
								break;
							
							case 10:		// "<" PROP TYPE
								g_editor.PrevPropType();						
								
								break;
							case 11:		// ">" PROP TYPE
								g_editor.NextPropType();						
								
								break;
								
							case 99:	//back to main menu
								next_game_state = GameState.GS_MAIN_MENU;
								sub_state = 0;
								DestroyAllUI();
								
								break;
							
							
						}
					}
					
					break;
			}

			MenuUpdate();
		}

		public bool GeometryAdjustments( bool direct=true )
		{
			if ( Input.GetMouseButtonDown( 1 ) )	// right button - actual object offset
			{				
				mouse_down_level = mouse_position_level;
			}
						
			Vector2 mouse_pos = mouse_position_level - mouse_down_level;
			
			if (Input.GetKey( KeyCode.LeftAlt)  )	//fine movement
					mouse_pos *= 0.25f;
					
			bool result = false;
			
			if ( Input.GetMouseButton( 1 ) )
			{
				if ( PressingNothing() )
				{
					if (direct)
					{
						g_editor.AdjustOffset( mouse_pos );
					}
					else
					{
						LayerAdjustOffset( mouse_pos );
					}
					result = true;
				}
				else if ( PressingControl() ) //CTRL - scale
				{
					if (direct)
					{
						g_editor.AdjustScale( mouse_pos );
					}
					else
					{
						LayerAdjustScale( mouse_pos );
					}
					
					result = true;
				}
				else if ( PressingShift() ) //SHIFT - rotate
				{
					if (direct)
					{
						g_editor.AdjustRotation( mouse_pos );
					}
					else
					{
						LayerAdjustRotation( mouse_pos );
					}
					
					result = true;
				}
			}
			
			if ( result )
			{
				mouse_down_level = mouse_position_level;
				return true;
			}
			
			return false;
		}	
		
		public void LayerAdjustOffset( Vector2 offset )
		{
			switch ( editor_level_mode ) //press edit zones
			{
				case EditorLevelMode.GEOM:		// level grass editing
					editor_geometry.Offset( offset );
					line_manager.Offset( offset );
					break;

				case EditorLevelMode.DEC:		// level decorator layer - focus on closest one
					level_fg.ModifyDecorator( obj_selected, offset, Vector2.one, 0.0f );
					break;
				
				case EditorLevelMode.OBJ:		// level obj placement layer
					
					switch( obj_type_selected )
					{
						case 0:	//props
							prop_manager.ModifyGeneral( obj_selected, offset, 0.0f );
							break;
						case 1: //items
							item_manager.ModifyGeneral( obj_selected, offset, 0.0f );
							break;
						case 2: //cats
							cat_manager.ModifyGeneral( obj_selected, offset );
							break;
					}
					break;
			}
		}
		
		public void LayerAdjustScale( Vector2 offset )
		{
			Vector2 scale = Vector2.zero;
			scale.x = Mathf.Max( 0.5f, 1.0f + offset.x*0.005f );
			scale.y = Mathf.Max( 0.5f, 1.0f + offset.y*0.005f );
	
			switch ( editor_level_mode ) //press edit zones
			{
				case EditorLevelMode.GEOM:		// level grass editing
					editor_geometry.Scale( scale.x );
					line_manager.Scale( scale.x );					
					break;

				case EditorLevelMode.DEC:		// level decorator layer - focus on closest one
					level_fg.ModifyDecorator( obj_selected, Vector2.zero, scale, 0.0f );
					break;
				
				case EditorLevelMode.OBJ:		// level obj placement layer
					
					switch( obj_type_selected )
					{
						case 0:	//props
							prop_manager.ModifyGeneral( obj_selected, Vector2.zero, 0.0f, scale.x );
							break;
						case 1: //items
							break;
					}
					break;
			}
		}
		
		public void LayerAdjustRotation( Vector2 offset )
		{
			float rot = offset.x*0.02f;
	
			switch ( editor_level_mode ) //press edit zones
			{
				case EditorLevelMode.GEOM:		// level grass editing
					editor_geometry.Rotate( rot );
					line_manager.Rotate( rot );					
					break;

				case EditorLevelMode.DEC:		// level decorator layer - focus on closest one
					level_fg.ModifyDecorator( obj_selected, Vector2.zero, Vector2.one, rot );
					break;
				
				case EditorLevelMode.OBJ:		// level obj placement layer
					
					switch( obj_type_selected )
					{
						case 0:	//props
							prop_manager.ModifyGeneral( obj_selected, Vector2.zero, rot );
							break;
						case 1: //items
							item_manager.ModifyGeneral( obj_selected, Vector2.zero, rot );
							break;
					}
					break;
			}
		}
		
		public void SetObjectFilter( LevelFilter lf )
		{
			if ( obj_selected > -1 )
			{
				if ( obj_type_selected == 2 && obj_selected > -1 )
				{
					cat_manager.cat[ obj_selected ].filter = lf;
				}
				else if ( obj_type_selected == 1 )
				{
					item_manager.item[ obj_selected ].filter = lf;
				}
				else if ( obj_type_selected == 0 )
				{
					prop_manager.prop[ obj_selected ].filter = lf;
				}
			}
		}		
		
		public void MoveAll( Vector2 v )
		{
			line_manager.Offset( v );
			level_fg.OffsetAll( v );
			prop_manager.OffsetAll( v );
			item_manager.OffsetAll( v );
			cat_manager.OffsetAll( v );		
		}
		
		public bool BGColorAdjustments()
		{
			Vector2 mouse_pos = mouse_position_level - mouse_down_level;
			
			if (Input.GetKey( KeyCode.LeftShift)  )
					mouse_pos *= 0.25f;
			
			HSBColor hsb = HSBColor.FromColor( level_bg.color );
			if ( Input.GetKey( KeyCode.Q ) ) //hue
			{
				hsb.h = Mathf.Clamp( hsb.h + mouse_pos.x*0.03f, 0.0f, 0.995f );
				level_bg.color = hsb.ToColor();
				mouse_down_level = mouse_position_level;
				return true;
			}
			else if ( Input.GetKey( KeyCode.W ) ) //saturation
			{
				hsb.s = Mathf.Clamp( hsb.s + mouse_pos.x*0.03f, 0.0f, 1.0f);
				level_bg.color = hsb.ToColor();
				mouse_down_level = mouse_position_level;
				return true;
			}
			else if ( Input.GetKey( KeyCode.E ) ) //brightness
			{
				hsb.b = Mathf.Clamp( hsb.b + mouse_pos.x*0.03f, 0.0f, 1.0f );
				level_bg.color = hsb.ToColor();
				mouse_down_level = mouse_position_level;
				return true;
			}
		
			return false;
		}
	
		public void CameraControlsSimple()
		{
			//bg mouse behaviors..		
			if ( !TouchZoom() )
			{
				float scroll_wheel = Input.GetAxis("Mouse ScrollWheel");
			
				if ( scroll_wheel != 0.0f )
				{
					camera.scale += scroll_wheel*camera.scale*0.5f;
					camera.scale = Mathf.Clamp( camera.scale, 0.1f, 4.0f );				
				}
			}
			
			if ( Input.GetKey( KeyCode.Mouse2 ) )
			{
				if ( scroll_offset != Vector2.zero )
				{
					Vector2 diff = mouse_position_level - scroll_offset;
					camera.screen_center -= diff;
					scroll_offset = mouse_position_level - diff;
				}
				else
				{
					scroll_offset = mouse_position_level;
				}
			}
			else
			{
				scroll_offset = Vector2.zero;
			}
			
			if ( Input.GetKeyDown( KeyCode.Home ) && PressingShift()  )
			{
				camera.scale = 1.0f;
				camera.screen_center = Vector2.zero;
			}			
		}
		
		public void AddGeometry( RenderGeometry first_rg, RenderGeometry second_rg, RenderGeometry total_rg )
		{			
			int total_polys = first_rg.num_polys + second_rg.num_polys;
			total_rg.InitPolys( total_polys );		
			int total_edges = first_rg.num_edges + second_rg.num_edges;
			total_rg.InitEdges( total_edges );
			
			//first layer polys
			for ( int i = 0; i < first_rg.num_polys; ++i )			
			{
				total_rg.poly_quad[ i ] = first_rg.poly_quad[ i ];
				
				for ( int j = 0; j < 4; ++j )
				{
					total_rg.poly_verts[ i * 4 + j ] = first_rg.poly_verts[ i * 4 + j ];	
					total_rg.poly_uvs[ i * 4 + j ] = first_rg.poly_uvs[ i * 4 + j ];	
					total_rg.poly_colors[ i * 4 + j ] = first_rg.poly_colors[ i * 4 + j ];	
				}			
			}
			
			//second layer polys
			int mark = first_rg.num_polys; //index where
			for ( int i = 0; i < second_rg.num_polys; ++i )			
			{
				total_rg.poly_quad[ i + mark ] = second_rg.poly_quad[ i ];
				
				for ( int j = 0; j < 4; ++j )
				{
					total_rg.poly_verts[ (i + mark) * 4 + j ] = second_rg.poly_verts[ i * 4 + j ];	
					total_rg.poly_uvs[ (i + mark) * 4 + j ] = second_rg.poly_uvs[ i * 4 + j ];	
					total_rg.poly_colors[ (i + mark) * 4 + j ] = second_rg.poly_colors[ i * 4 + j ];	
				}			
			}
			
				
			//first layer edges
			for ( int i = 0; i < first_rg.num_edges; ++i )
			{
				total_rg.edges[ i ].InitEdge( first_rg.edges[ i ].num_verts, this );
				
				for ( int j = 0; j < first_rg.edges[ i ].num_verts; ++j )
				{
					total_rg.edges[ i ].position[ j] = first_rg.edges[ i ].position[ j ];
					total_rg.edges[ i ].corner[ j] = first_rg.edges[ i ].corner[ j ];
					total_rg.edges[ i ].color[ j] = first_rg.edges[ i ].color[ j ];
				}
				
				total_rg.edges[ i ].CalculateOuterEdge();
			}
			
			//second layer edges
			mark = first_rg.num_edges; //index where
			for ( int i = 0; i < second_rg.num_edges; ++i )
			{
				total_rg.edges[ i + mark ].InitEdge( second_rg.edges[ i ].num_verts, this );
				
				for ( int j = 0; j < second_rg.edges[ i ].num_verts; ++j )
				{
					total_rg.edges[ i + mark ].position[ j] = second_rg.edges[ i ].position[ j ];
					total_rg.edges[ i + mark ].corner[ j] = second_rg.edges[ i ].corner[ j ];
					total_rg.edges[ i + mark ].color[ j] = second_rg.edges[ i ].color[ j ];
				}
				
				total_rg.edges[ i + mark ].CalculateOuterEdge();
			}
		
		}
		
		public void TexturePickDialog()
		{
#if UNITY_EDITOR
			string file_name = UnityEditor.EditorUtility.OpenFilePanel( "Select texture", TEXTURE_DIR, "png" );
			if ( file_name.Length > 0 )
			{
				editor_geometry.tex_name = Path.GetFileNameWithoutExtension( file_name );
			}
#endif
		}
		
		
		public void SaveRenderGeometry( BinaryWriter w, RenderGeometry rg )
		{
			//polys
			w.Write( rg.num_polys );
			for ( int i = 0; i < rg.num_polys; ++i )
			{				
				w.Write( rg.poly_quad[ i ] ); //bool
				
				for ( int j = 0; j < 4; ++j )
				{
					//verts
					w.Write( rg.poly_verts[ i*4 + j ].x );
					w.Write( rg.poly_verts[ i*4 + j ].y );

					//uvs
					w.Write( rg.poly_uvs[ i*4 + j ].x );
					w.Write( rg.poly_uvs[ i*4 + j ].y );
					
					//colors
					w.Write( rg.poly_colors[ i*4 + j ].r );
					w.Write( rg.poly_colors[ i*4 + j ].g );
					w.Write( rg.poly_colors[ i*4 + j ].b );
					w.Write( rg.poly_colors[ i*4 + j ].a );
				}
			}
			w.Write( rg.edge_uv.x );
			w.Write( rg.edge_uv.y );
			
			//edges
			w.Write( rg.num_edges );
			for ( int i = 0; i < rg.num_edges; ++i )
			{
				w.Write( rg.edges[ i ].num_verts ); //count
			
				//per point
				for ( int j = 0; j < rg.edges[ i ].num_verts; ++j )
				{
					//positions
					w.Write( rg.edges[ i ].position[ j ].x );
					w.Write( rg.edges[ i ].position[ j ].y );
					
					//corners
					w.Write( rg.edges[ i ].corner[ j ].x );
					w.Write( rg.edges[ i ].corner[ j ].y );
					
					//colors
					w.Write( rg.edges[ i ].color[ j ].r );
					w.Write( rg.edges[ i ].color[ j ].g );
					w.Write( rg.edges[ i ].color[ j ].b );
					w.Write( rg.edges[ i ].color[ j ].a );
					
					//D: tilings
					w.Write( rg.edges[ i ].uv_tiles[ j ] );
				}
				//tex_name
				w.Write( rg.edges[ i ].tex_name );
			}
		}
		
		public void LoadRenderGeometry( BinaryReader r, RenderGeometry rg )
		{
			rg.InitGeometry();
			int val = r.ReadInt32();
			rg.InitPolys(val);
			
			//polys
			for ( int i = 0; i < rg.num_polys; ++i )
			{				
				//quad
				rg.poly_quad[ i ] = r.ReadBoolean();
				
				for ( int j = 0; j < 4; ++j )
				{
					//vertices
					rg.poly_verts[ i*4 + j ].x = r.ReadSingle();
					rg.poly_verts[ i*4 + j ].y = r.ReadSingle();
					
					//uvs
					rg.poly_uvs[ i*4 + j ].x = r.ReadSingle();
					rg.poly_uvs[ i*4 + j ].y = r.ReadSingle();
					
					//colors
					rg.poly_colors[ i*4 + j ].r = r.ReadSingle();
					rg.poly_colors[ i*4 + j ].g = r.ReadSingle();
					rg.poly_colors[ i*4 + j ].b = r.ReadSingle();
					rg.poly_colors[ i*4 + j ].a = r.ReadSingle();
				}
			}
			rg.edge_uv.x = r.ReadSingle();
			rg.edge_uv.y = r.ReadSingle();
			
			//edges
			val = r.ReadInt32();
			rg.InitEdges(val);
			
			for ( int i = 0; i < rg.num_edges; ++i )
			{			
				val = r.ReadInt32();
				rg.edges[ i ].InitEdge( val, this );
			
				//per point
				for ( int j = 0; j < rg.edges[ i ].num_verts; ++j )
				{
					//positions
					rg.edges[ i ].position[ j ].x = r.ReadSingle();
					rg.edges[ i ].position[ j ].y = r.ReadSingle();
					
					//corners
					rg.edges[ i ].corner[ j ].x = r.ReadSingle();
					rg.edges[ i ].corner[ j ].y = r.ReadSingle();
					
					//colors
					rg.edges[ i ].color[ j ].r = r.ReadSingle();
					rg.edges[ i ].color[ j ].g = r.ReadSingle();
					rg.edges[ i ].color[ j ].b = r.ReadSingle();
					rg.edges[ i ].color[ j ].a = r.ReadSingle();
					
					//D: tilings
					rg.edges[ i ].uv_tiles[ j ] = r.ReadSingle();
				}
				//tex_name
				rg.edges[ i ].tex_name = r.ReadString();
				rg.edges[ i ].ConvertTexNameToIndex();
				
				rg.edges[ i ].CalculateOuterEdge();
			
			}
		}

		public void SaveQuad( BinaryWriter w, Quad q )
		{
			//positions / scales / rotations / colors
			w.Write( q.pos.x );
			w.Write( q.pos.y );
			w.Write( q.scl.x );
			w.Write( q.scl.y );
			w.Write( q.rot );
			w.Write( q.color.r );
			w.Write( q.color.g );
			w.Write( q.color.b );
			w.Write( q.color.a );
			w.Write( q.flip );
			
			//D: texture index
			w.Write( q.tex_index );
			
			//texture name
			w.Write( q.tex_name );
		}
		
		public void LoadQuad( BinaryReader r, Quad q )
		{
			//positions / scales / rotations / colors			
			q.pos.x = r.ReadSingle();
			q.pos.y = r.ReadSingle();
			q.scl.x = r.ReadSingle();
			q.scl.y = r.ReadSingle();
			q.rot = r.ReadSingle();
			q.color.r = r.ReadSingle();
			q.color.g = r.ReadSingle();
			q.color.b = r.ReadSingle();
			q.color.a = r.ReadSingle();
			q.flip = r.ReadBoolean();
			
			//D: texture index
			q.tex_index = r.ReadInt32();
			
			//texture name
			q.tex_name = r.ReadString();
		
			//update set
			q.set = true;
			
			//convert from tex name to index
			q.tex_index = ConvertTextureNameToIndex( q.tex_name );
		}
		
		
		public int ConvertTextureNameToIndex( string s )
		{
			for ( int i = 0; i < atlas[ 0 ].num_entries; i++ )
			{
				if ( ((AtlasIndex0)i).ToString() == s )
				{
					return i;
				}
			}
			
			return 0;
		}
		
		public string ConvertTextureIndexToName( int i )
		{		
			return ((AtlasIndex0)i).ToString();
		}

	}
}
