/*
 * Holds one segment's two endpoints plus alive and active flags. Create revives a pooled instance,
 * and Destroy retires it, decrementing the manager's shared live-line counter.
 */
using UnityEngine;

namespace Ralvelia {
	public class Line {
		public Vector2 p1;
		public Vector2 p2;

		public bool alive;
		public bool active;

		public int line_num;

		public RGame game;

		public Line(RGame g, int l_num) {
			game = g;
			line_num = l_num;
			alive = false;
			active = false;
		}

		// create the line
		public void Create(Vector2 v1, Vector2 v2, bool actv) {
			alive = true;
			active = actv;
			p1 = v1;
			p2 = v2;
		}

		// destroy the line
		public void Destroy() {
			if (alive) {
				alive = false;
				active = false;
				// Guarded by alive, so repeated Destroy calls decrement the count only once.
				game.line_manager.num_lines--;
			}
		}

		// move the point close to pos
		public void MovePoint(Vector2 pos, bool pt2) {
			if (pt2) {
				p2 = pos;
			}
			else {
				p1 = pos;
			}
		}

		public void OffsetPoints(Vector2 offset) {
			p1 += offset;
			p2 += offset;
		}
	}
}
