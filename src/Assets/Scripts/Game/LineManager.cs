/*
 * Keeps a fixed pool of line segments, edits them as groups, and turns them into physics geometry.
 * Groups are found by flood-filling over endpoints within sqrt(CLOSE_TOLERANCE_SQ) of each other,
 * writing the result into the shared connected flags. Dragging, chain building and smoothing all
 * read those flags, so MarkConnectedLines or MarkConnected must run first. CreateChains walks each
 * group into a Farseer chain body, closed when no vertex belongs to a single line, then adds
 * border edges around the camera view. SmoothLines halves every segment of the highlighted group
 * and pulls each interior joint toward its neighbours' midpoints.
 */
using System;  
using UnityEngine;

using FarseerPhysics;
using FarseerPhysics.Common;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;
using FarseerPhysics.Factories;
using MathHelper = Microsoft.Xna.Framework.MathHelper;

namespace Ralvelia {
	public class LineManager {
		// lines
		public const int MAX_LINES = 1000;
		/// <summary>
		/// Squared distance under which two endpoints count as the same joint, about 0.17 units
		/// apart; every join, move and walk test below uses it.
		/// </summary>
		public const float CLOSE_TOLERANCE_SQ = 0.03f;

		public int num_lines;
		public int next_line;

		public Line[] line;

		public RGame game;
		/// <summary>
		/// Flood-fill result, true for each line in the current group; scratch state overwritten by
		/// MarkConnectedLines, MarkConnected and SmoothLines.
		/// </summary>
		public bool[] connected = new bool[MAX_LINES];
		public int highlighted = -1;


		// chains
		public const int MAX_CHAINS = 20;

		public Body[] body = new Body[MAX_CHAINS];
		public Fixture[] fixture = new Fixture[MAX_CHAINS];
		public int num_chains;
		
		/// <summary>
		/// Set by CreateChainFromConnected for lines already placed in a chain, so CreateChains
		/// starts its next group at a line not yet used.
		/// </summary>
		public bool[] used = new bool[MAX_LINES];

		// borders
		public const int NUM_BORDERS = 3;


		public Body[] border_body = new Body[NUM_BORDERS];
		public Fixture[] border_fixture = new Fixture[NUM_BORDERS];
		public float BORDER_BUFFER = 30;


		// smoothing
		public int p_orig_num;
		public int num_connected;

		// original endpoints
		public Vector2[] p_orig = new Vector2[MAX_LINES/2];

		// lines associated with orig. endpoints
		public int[] p_orig_line1 = new int[MAX_LINES/2];
		/// <summary>
		/// Per original joint, the first and second line touching it after splitting; -1 means
		/// none. A third touching line overwrites the second.
		/// </summary>
		public int[] p_orig_line2 = new int[MAX_LINES/2];	

		// midpoints of split lines
		public Vector2[] mid_p1 = new Vector2[MAX_LINES/2];
		/// <summary>
		/// The far ends of those two lines, which after splitting are the midpoints of the
		/// neighbouring segments.
		/// </summary>
		public Vector2[] mid_p2 = new Vector2[MAX_LINES/2];
		

		public LineManager(RGame g) {
			game = g;
			
			// Create all lines
			line = new Line[MAX_LINES];
			// Every slot is allocated up front and reused; lines are only flagged dead, never
			// removed from the array.
			for (int i=0; i<MAX_LINES; i++) {
				line[i] = new Line(game, i);
			}
		}

		//////////////////////////////////////////////
		// LINES /////////////////////////////////////
		//////////////////////////////////////////////

		public void UpdateCount() {
			num_lines = 0;
			for (int i=0; i<MAX_LINES; i++) {
				if (line[i].alive) {
					num_lines++;
				}
			}
		}

		// create and return index of line
		public int CreateLine(Vector2 p1, Vector2 p2, bool active=true) {
			// Segments shorter than 0.1 units are rejected with -1, as is any request when 999 or
			// more lines are alive.
			if ((p1-p2).sqrMagnitude < (0.1f*0.1f)) {
				return -1;
			}
			if (num_lines < (MAX_LINES-1)) {
				line[next_line].Create(p1, p2, active);
				connected[next_line] = false;
				num_lines++;

				// Saved before FindNextLine moves next_line to another dead slot.
				int i = next_line;

				FindNextLine();

				// return own line index
				return i;
			}
			return -1;
		}

		public void FindNextLine() {
			if (num_lines < MAX_LINES) {
				for (int i=0; i<MAX_LINES; i++) {
					if ( ! line[i].alive) {
						next_line = i;
						break;
					}
				}
			}
			else {
				next_line = -1;
			}
		}	

		public void DestroyAll() {
			for (int i=0; i<MAX_LINES; i++) {
				if (line[i].alive) {
					line[i].Destroy();
				}
			}
		}

		// destroy line closest to pos
		public void DeleteClosest(Vector2 pos) {
			// Range 5 means the summed score in ClosestLine must be under 25.
			int l = ClosestLine(pos, 5);
			if (l > -1) {
				line[l].Destroy();
			}
		}

		// delete line at index i
		public void DeleteLine(int i){
			if (i > -1) {
				line[i].Destroy();
			}
		}

		// find the line where one of the endpoints is
		//  closest to the given position within given range
		public int ClosestLine(Vector2 pos, float range){
			int l = -1;
			float range_sq = (range*range);
			Vector2 v1;
			Vector2 v2;
			Vector2 u;
			for (int i=0; i<MAX_LINES; i++) {
				Line li = line[i];
				if (li.alive) {
					// u is the unit direction from p2 to p1. Each end is scored by its squared
					// distance to pos plus the squared distance from pos to the point one unit
					// inward along the line, so where lines share an end, the one whose body lies
					// nearer pos wins. Example: pos exactly on p1 of a line at least one unit long
					// scores 0 + 1 = 1.
					u = li.p1 - li.p2;
					u.Normalize();

					v1 = li.p1 - pos;
					v2 = (li.p1 - u) - pos;
					float a = v1.sqrMagnitude + v2.sqrMagnitude;
					if (a < range_sq) {
						l = i;
						// Lowering the limit to the best score keeps the minimum; ties keep the
						// earlier index.
						range_sq = a;
					}

					v1 = (li.p2 - pos);
					v2 = (li.p2 + u) - pos;
					float b = v1.sqrMagnitude + v2.sqrMagnitude;
					if (b < range_sq) {
						l = i;
						range_sq = b;
					}
				}
			}
			return l;
		}

		// check if the second p2 is at pos or if it
		//  should be moved with p1
		public bool ClosePt2(Vector2 pos, int line_index) {
			if (line_index > -1) {
				float sqrMag1 = (pos - line[line_index].p1).sqrMagnitude;
				float sqrMag2 = (pos - line[line_index].p2).sqrMagnitude;
				// A tie resolves to p1 (false).
				return (sqrMag2 < sqrMag1);
			}
			return false;
		}

		// move close points if connected line moves
		public void MoveAllClosePoints(Vector2 pos, int line_index, 
				bool close_pt2, bool one_only = false){
			if (line_index < 0) {
				return;
			}
			// Captured before the loop because the dragged line's own end also matches and is
			// moved to pos during the scan.
			Vector2 orig_pos;
			if (close_pt2) {
				orig_pos = line[line_index].p2;
			}
			else {
				orig_pos = line[line_index].p1;
			}
			Line l;
			Vector2 u;
			float a;
			for (int i=0; i<MAX_LINES; i++) {
				l = line[i];
				if (l.alive) {
					u = l.p1 - orig_pos;
					a = u.sqrMagnitude;
					
					// Ends are tested independently, so every member of the joint is dragged; with
					// one_only the scan stops after the first end moved in index order, which may
					// be the dragged line itself.
					if (a < CLOSE_TOLERANCE_SQ) {
						l.MovePoint(pos, false);
						if (one_only) {
							return;
						}
					}
					
					u = l.p2 - orig_pos;
					a = u.sqrMagnitude;
					if (a < CLOSE_TOLERANCE_SQ) {
						l.MovePoint(pos, true);
						if (one_only) {
							return;
						}
					}

				}
			}
			
			

		}

		// gives number of connected lines that are alive
		public int NumConnected() {
			int n = 0;
			for (int i=0; i<MAX_LINES; i++) {
				// Counts every set flag without checking alive; UpdateNumConnected also requires
				// alive.
				n += connected[i] ? 1 : 0;
			}
			return n;
		}

		// mark all lines that are connected to given line
		// puts them in connected list
		// 	where connected[i] is true
		public void MarkConnectedLines(int line_index) {
			if (line_index < 0) {
				return;
			}
			MarkAllUnconnected();
			MarkConnected(line_index);
		}

		public void MarkAllUnconnected() {
			for (int i=0; i<MAX_LINES; i++) {
				connected[i] = false;
			}	
		}

		public void MarkConnected(int line_index) {
			if (line_index < 0) {
				return;
			}
			// Marking before the scan stops the depth-first recursion from revisiting this line,
			// so loops of lines terminate.
			connected[line_index] = true;

			for (int i=0; i<MAX_LINES; i++) {
				if (line[i].alive && !(connected[i])) {
					bool marked = false;

					if ((line[i].p1 - line[line_index].p1).sqrMagnitude < CLOSE_TOLERANCE_SQ) {
						marked = true;	
					}
					else if ((line[i].p2 - line[line_index].p1).sqrMagnitude < CLOSE_TOLERANCE_SQ) {
						marked = true;	
					}
					else if ((line[i].p1 - line[line_index].p2).sqrMagnitude < CLOSE_TOLERANCE_SQ) {
						marked = true;	
					}
					else if ((line[i].p2 - line[line_index].p2).sqrMagnitude < CLOSE_TOLERANCE_SQ) {
						marked = true;	
					}

					if (marked) {
						MarkConnected(i);
					}
				}
			}
		}

		// move all connected lines
		public void MoveAllConnectedPoints(Vector2 pos, int line_index, bool close_pt2){
			if (line_index < 0) {
				return;
			}

			Vector2 center;
			if (close_pt2) {
				center = line[line_index].p2;
			}
			else {
				center = line[line_index].p1;
			}

			// Rigid translation: each connected alive line moves by the vector carrying the chosen
			// end of line_index to pos, so the group keeps its shape.
			Vector2 offset = pos - center;
			
			for (int i=0; i<MAX_LINES; i++) {
				if (line[i].alive && connected[i]) {
					line[i].OffsetPoints(offset);
				}
			}
		}
		public void Offset(Vector2 offset) {
			for (int i = 0; i < MAX_LINES; i++) {
				if (line[i].alive) {
					line[i].p1 += offset;
					line[i].p2 += offset;
				}
			}
		}

		public void Scale(float scl) {
			for (int i = 0; i < MAX_LINES; i++) {
				if (line[i].alive) {
					line[i].p1 *= scl;
					line[i].p2 *= scl;
				}
			}
		}

		/// <summary>
		/// Rotates alive lines about the origin by rot radians; rot = π/2 takes (1,0) to (0,1). tmp
		/// is a struct copy, so the y term still sees the old x.
		/// </summary>
		public void Rotate(float rot) {
			float s = Mathf.Sin(rot);
			float c = Mathf.Cos(rot);
			Vector2 tmp;
			for (int i = 0; i < MAX_LINES; i++) {
				if (line[i].alive) {
					tmp = line[i].p1;
					line[i].p1.x = tmp.x * c - tmp.y * s;
					line[i].p1.y = tmp.y * c + tmp.x * s;

					tmp = line[i].p2;
					line[i].p2.x = tmp.x * c - tmp.y * s;
					line[i].p2.y = tmp.y * c + tmp.x * s;
				}
			}
		}


		//////////////////////////////////////////////
		// CHAIN /////////////////////////////////////
		//////////////////////////////////////////////
		
		// create chains from connected lines
		public void CreateChains() {
			

			for (int i = 0; i < MAX_LINES; i++) {
				used[i] = false;	
			}
			num_chains = 0;

			// Each pass flood-fills from an unused alive line and builds its chain in slot
			// num_chains before the counter advances; groups beyond MAX_CHAINS get no body.
			int next = FirstAlive();

			while (next > -1 && num_chains < MAX_CHAINS) {
				MarkConnectedLines(next);
				CreateChainFromConnected();
				next = NextUnused();
				num_chains++;
			}

			CreateBorders();
		}

		// create one chain from lines next to each other
		//  that are marked as connected
		public void CreateChainFromConnected() {
			Vector2 start_endpt = Vector2.zero;
			int start_endpt_line = -1;
			int start_endpt_num = -1;
			int first_connected_line = -1;

			// find end points and mark lines as used
			for (int i=0; i<MAX_LINES; i++) {
				if (connected[i]) {
					used[i] = true;

					// An end touched by exactly one connected line is a free end; when several
					// exist, the last line scanned wins, with p1 preferred over p2.
					if (IsEndPoint(line[i].p1)) {
						start_endpt = line[i].p1;
						start_endpt_line = i;
						start_endpt_num = 1;
					}
					else if (IsEndPoint(line[i].p2)) {
						start_endpt = line[i].p2;
						start_endpt_line = i;
						start_endpt_num = 2;
					}

					if (first_connected_line == -1) {
						first_connected_line = i;
					}
				}
			}

			if (first_connected_line == -1) {
				game.DebugLog("ERROR: No lines found when creating chain!");
				return;
			}

			// No free end means every joint is shared, so the group is built as a closed loop.
			bool no_end_point = (start_endpt_line == -1);
			int next_line = -1;
			int next_v = -1;

			Vertices verts = new Vertices();
			// create verts in order
			if (no_end_point) {
				// have to find end point to begin
				next_line = first_connected_line;
				next_v = 1;

				while (next_line > -1) {
					// Each step moves to another connected line touching the current vertex and
					// takes its far end. The walk stops on returning to the first line at p1,
					// after its p2 was added, so each joint appears once and AttachChainLoop
					// closes the ring.
					verts.Add(MathHelper.ToFVec(next_v==1 ? line[next_line].p1:line[next_line].p2));
					GetNextConnectedVert(ref next_line, ref next_v);

					if (next_line == first_connected_line && next_v == 1) { 
						next_line = -1; 
					}
				}

				body[num_chains] = BodyFactory.CreateBody(game.world, MathHelper.ToFVec(RGame.SCREEN_CENTER));
				fixture[num_chains] = FixtureFactory.AttachChainLoop(verts, body[num_chains]);
				fixture[num_chains].IgnoreCCDWith = Category.All;
			}
			else {
				// have the start endpt already
				verts.Add(MathHelper.ToFVec(start_endpt));
				next_line = start_endpt_line;
				// Start from the far end of the free-end line; the walk stops at a vertex no other
				// connected line touches, the other free end.
				next_v = (start_endpt_num == 1) ? 2: 1;

				while (next_line > -1) {
					verts.Add(MathHelper.ToFVec(next_v==1 ? line[next_line].p1:line[next_line].p2));
					GetNextConnectedVert(ref next_line, ref next_v);
				}

				body[num_chains] = BodyFactory.CreateBody(game.world, MathHelper.ToFVec(RGame.SCREEN_CENTER));
				fixture[num_chains] = FixtureFactory.AttachChainShape(verts, body[num_chains]);
				// Cat6 is the only category left out, so open chains keep continuous collision
				// only against Cat6 fixtures.
				fixture[num_chains].IgnoreCCDWith = 
							Category.Cat1 | 
							Category.Cat2 | 
							Category.Cat3 | 
							Category.Cat4 | 
							Category.Cat5 | 
							Category.Cat7 | 
							Category.Cat8 | 
							Category.Cat9 | 
							Category.Cat10 | 
							Category.Cat11 | 
							Category.Cat12 | 
							Category.Cat13 | 
							Category.Cat14 | 
							Category.Cat15 | 
							Category.Cat16 | 
							Category.Cat17 | 
							Category.Cat18 | 
							Category.Cat19 | 
							Category.Cat20 | 
							Category.Cat21 | 
							Category.Cat22 | 
							Category.Cat23 | 
							Category.Cat24 | 
							Category.Cat25 | 
							Category.Cat26 | 
							Category.Cat27 | 
							Category.Cat28 | 
							Category.Cat29 | 
							Category.Cat30 | 
							Category.Cat31;
			}

			// done
			return;
		}
		
		// get next connected vert along verts
		public void GetNextConnectedVert(ref int next_line, ref int next_v) {
			Vector2 curr_v;

			int curr_line = next_line;
			curr_v = (next_v == 1 ? line[next_line].p1 : line[next_line].p2);
			
			for (int i=0; i<MAX_LINES; i++) {
				// Takes the first other connected line in index order touching curr_v and returns
				// its opposite end, so at a joint of three or more lines the lowest index wins;
				// next_line becomes -1 when none touches.
				if (connected[i] && i != curr_line) {
					if ((curr_v - line[i].p1).sqrMagnitude < CLOSE_TOLERANCE_SQ) {
						next_line = i;
						next_v = 2;
						return;
					}
					else if ((curr_v - line[i].p2).sqrMagnitude < CLOSE_TOLERANCE_SQ) {
						next_line = i;
						next_v = 1;
						return;
					}
				}
			}
			next_line = -1;
		}
		

		public bool IsEndPoint(Vector2 v) {
			int n = 0;
			for (int i = 0; i < MAX_LINES; i++) {
				// The else-if counts each line at most once, so n is the number of connected lines
				// touching v.
				if (connected[i]) {
					if ((v - line[i].p1).sqrMagnitude < CLOSE_TOLERANCE_SQ) {
						n++;
					}
					else if ((v - line[i].p2).sqrMagnitude < CLOSE_TOLERANCE_SQ) {
						n++;
					}
				}
			}
			return (n==1);
		}

		public int NextUnused() {
			for (int i = 0; i < MAX_LINES; i++) {
				if (line[i].alive && ! used[i]) {
					return i;
				}
			}
			return -1;
		}

		public void CreateBorders() {
			Vector2[] pts = new Vector2[4];
			// pts[0] and pts[3] take y from real_top minus BORDER_BUFFER and 200 more; pts[1] and
			// pts[2] from real_bottom plus BORDER_BUFFER. Only edges pts[0]-pts[1], pts[2]-pts[3]
			// and pts[1]-pts[2] are built; the pts[3]-pts[0] side has none.
			pts[1].x = pts[0].x = game.camera.real_left - BORDER_BUFFER;
			pts[2].x = pts[3].x = game.camera.real_right + BORDER_BUFFER;
			pts[0].y = pts[3].y = game.camera.real_top - BORDER_BUFFER - 200;
			pts[1].y = pts[2].y = game.camera.real_bottom + BORDER_BUFFER;

			CreateBorderBody(0, pts[0], pts[1]);
			CreateBorderBody(1, pts[2], pts[3]);
			CreateBorderBody(2, pts[1], pts[2]);
		}

		public void CreateBorderBody(int idx, Vector2 v1, Vector2 v2) {
			Vector2 mid = (v1 + v2)/2;
			border_body[idx] = BodyFactory.CreateBody(game.world, MathHelper.ToFVec(mid));
			// Local ends mid-v1 and mid-v2 land at v2 and v1 in world space: same segment, ends
			// swapped. Example: v1 (0,0), v2 (0,10) gives mid (0,5), local (0,5) and (0,-5), world
			// (0,10) and (0,0).
			border_fixture[idx] = FixtureFactory.AttachEdge(
				MathHelper.ToFVec(mid-v1), MathHelper.ToFVec(mid-v2), border_body[idx]);
			border_fixture[idx].CollisionCategories = Category.Cat8;
			border_fixture[idx].CollidesWith = Category.All;
			// The handler returns false, which in Farseer cancels the contact, so borders report
			// touches to the game without blocking bodies.
			border_fixture[idx].OnCollision += CollisionPreReaction;
			border_fixture[idx].IgnoreCCDWith = Category.All;

			border_body[idx].BodyType = BodyType.Static;
			border_body[idx].Restitution = 0;
			border_body[idx].Mass = 1000;

			return;
		}

		public bool CollisionPreReaction(Fixture f1, Fixture f2, Contact contact) {
			// Farseer passes the border's own fixture first, so the touching body comes from f2;
			// its UserData must be a PhysicsUserData or null, or the cast throws.
			PhysicsUserData pud2 = (PhysicsUserData)f2.Body.UserData;
			game.BorderCollidePUD(pud2);
			return false;
		}

		public int FirstAlive() {
			for (int i=0; i<MAX_LINES; i++) {
				if (line[i].alive) {
					return i;
				}
			}
			return -1;
		}

		//////////////////////////////////////////////
		// SMOOTH ////////////////////////////////////
		//////////////////////////////////////////////

		public void UpdateNumConnected() {
			num_connected = 0;
			for (int i = 0; i < MAX_LINES; i++) {
				if (line[i].alive && connected[i]) {
					num_connected++;
				}
			}
		}

		// add pt to Points_orig if not already there
		public void AddToPOrig(Vector2 v, int idx) {
			
			// A point within tolerance of one already stored is skipped, so a joint shared by two
			// lines is stored once.
			for (int i=0; i < p_orig_num; i++) {
				if ((v - p_orig[i]).sqrMagnitude < CLOSE_TOLERANCE_SQ) {
					return;
				}
			}

			p_orig[p_orig_num] = v;
			p_orig_num++;
		}

		public void SaveOriginalPoints() {
			p_orig_num = 0;

			for (int i=0; i<MAX_LINES; i++) {
				if (line[i].alive && connected[i]) {
					AddToPOrig(line[i].p1, i);
					AddToPOrig(line[i].p2, i);
				}
			}
		}

		// add the lines to the orig. endpoints
		public void AddToPOrigLines(int p_idx, int l_idx, Vector2 v) {
			if (p_orig_line1[p_idx] < 0) {
				p_orig_line1[p_idx] = l_idx;
				mid_p1[p_idx] = v;
			}
			else {
				p_orig_line2[p_idx] = l_idx;
				mid_p2[p_idx] =  v;
			}
		}

		public void SavePOrigLines() {
			for (int i=0; i < num_connected+1; i++) {
				p_orig_line1[i] = -1;
				p_orig_line2[i] = -1;
			}

			for (int i=0; i < MAX_LINES; i++) {
				// Runs after splitting, so each half touches an original point at one end and a
				// new midpoint at the other, saved as that point's neighbour. Alive lines are
				// scanned whether connected or not, and each is filed under its first matching
				// point only.
				if (line[i].alive){
					for (int j=0; j < p_orig_num; j++) {
						if ((line[i].p1 - p_orig[j]).sqrMagnitude < CLOSE_TOLERANCE_SQ) {
							AddToPOrigLines(j, i, line[i].p2);
							break;
						}
						else if ((line[i].p2 - p_orig[j]).sqrMagnitude < CLOSE_TOLERANCE_SQ) {
							AddToPOrigLines(j, i, line[i].p1);
							break;
						}
					}
				}
			}
		}

		public void SplitConnectedLines() {
			// New halves are created with connected false, so lines added during this scan are not
			// split again.
			for (int i=0; i<MAX_LINES; i++) {
				if (line[i].alive && connected[i]) {
					SplitLineIn2(i);
				}
			}
		}

		public void SplitLineIn2(int idx) {
			// Split line in 2, 
			Vector2 mid = (line[idx].p1 + line[idx].p2) * 0.5f;
			Vector2 old_pt2 = line[idx].p2;

			//  second half becomes new line
			int second = CreateLine(mid, old_pt2);

			// first half
			if (second > -1) {
				line[idx].p2 = mid;
			}
		}

		// average given line
		public void AverageLinePoints(Vector2 v_mid, Vector2 v_orig, int idx) {
			// find shared point and average
			Vector2 new_pt;
			// Whichever end sits at v_orig moves halfway toward v_mid; p2 is assumed when p1 does
			// not match.
			if ((line[idx].p1 - v_orig).sqrMagnitude < CLOSE_TOLERANCE_SQ) {
				new_pt = (line[idx].p1 + v_mid)*0.5f;
				line[idx].p1 = new_pt;
			}
			else { 
				new_pt = (line[idx].p2 + v_mid)*0.5f;
				line[idx].p2 = new_pt;
			}
		}

		public void AdjustOriginalPoints(){
			for (int i=0; i < num_connected + 1; i++) {
				// move orig
				if (p_orig_line2[i] > -1) {
					// Only joints with two lines move. Example: joint (0,0) with neighbouring
					// midpoints (1,0) and (0,1) gives v_mid (0.5,0.5); both touching ends move to
					// (0.25,0.25), keeping the lines joined.
					Vector2 v_mid = (mid_p1[i] + mid_p2[i])*0.5f;
				
					AverageLinePoints(v_mid, p_orig[i], p_orig_line1[i]); 	
					AverageLinePoints(v_mid, p_orig[i], p_orig_line2[i]); 	
				}
			}
		}		

		public void SmoothLines() {
			MarkAllUnconnected();
			MarkConnected(highlighted);
			UpdateNumConnected();

			// The smoothing arrays hold MAX_LINES/2 entries, so groups of 500 or more connected
			// lines are left untouched.
			if (num_connected >= (MAX_LINES/2)) {
				game.DebugLog("TOO MANY CONNECTED LINES");
				return;
			}

			// Order matters: joints are recorded before splitting, neighbours after it, and only
			// then are joints moved.
			SaveOriginalPoints();
			SplitConnectedLines();
			SavePOrigLines();
			AdjustOriginalPoints(); 
		}
	}
}
