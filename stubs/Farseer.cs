// Stand-in for FarseerPhysics as ported to Unity (FarseerPhysics.*, Microsoft.Xna.Framework.FVector2, MathHelper): a plain physics world for running the game outside Unity. Written from the game's calls; not Farseer's code.

using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using FarseerPhysics.Common;
using FarseerPhysics.Collision;
using FarseerPhysics.Collision.Shapes;
using FarseerPhysics.Dynamics;
using FarseerPhysics.Dynamics.Contacts;

namespace Microsoft.Xna.Framework
{
	public struct FVector2
	{
		public float X;
		public float Y;

		public FVector2(float x, float y)
		{
			X = x;
			Y = y;
		}

		public static FVector2 Zero { get { return new FVector2(0f, 0f); } }

		public float Length()
		{
			return MathF.Sqrt(X * X + Y * Y);
		}

		public float LengthSquared()
		{
			return X * X + Y * Y;
		}

		// A zero vector stays zero instead of becoming NaN.
		public void Normalize()
		{
			float len = Length();
			if (len > 0f)
			{
				X /= len;
				Y /= len;
			}
		}

		public static FVector2 operator +(FVector2 a, FVector2 b) { return new FVector2(a.X + b.X, a.Y + b.Y); }
		public static FVector2 operator -(FVector2 a, FVector2 b) { return new FVector2(a.X - b.X, a.Y - b.Y); }
		public static FVector2 operator -(FVector2 a) { return new FVector2(-a.X, -a.Y); }
		public static FVector2 operator *(FVector2 a, float s) { return new FVector2(a.X * s, a.Y * s); }
		public static FVector2 operator *(float s, FVector2 a) { return new FVector2(a.X * s, a.Y * s); }
		public static FVector2 operator /(FVector2 a, float s) { return new FVector2(a.X / s, a.Y / s); }

		internal static float Dot(FVector2 a, FVector2 b) { return a.X * b.X + a.Y * b.Y; }
		internal static float Cross(FVector2 a, FVector2 b) { return a.X * b.Y - a.Y * b.X; }
		internal static FVector2 Perp(FVector2 a) { return new FVector2(-a.Y, a.X); }
		internal static FVector2 Rotate(FVector2 a, float c, float s) { return new FVector2(c * a.X - s * a.Y, s * a.X + c * a.Y); }
	}

	public static class MathHelper
	{
		public const float Pi = (float)Math.PI;
		public const float TwoPi = (float)(Math.PI * 2.0);

		public static FVector2 ToFVec(UnityEngine.Vector2 v)
		{
			return new FVector2(v.x, v.y);
		}

		public static UnityEngine.Vector2 ToUVec(FVector2 v)
		{
			return new UnityEngine.Vector2(v.X, v.Y);
		}
	}
}

namespace FarseerPhysics.Common
{
	public class Vertices : List<FVector2>
	{
		public Vertices()
		{
		}

		public Vertices(IEnumerable<FVector2> points) : base(points)
		{
		}
	}

	public struct FixedArray2<T>
	{
		public T Value0;
		public T Value1;

		public T this[int index]
		{
			get
			{
				if (index == 0) return Value0;
				if (index == 1) return Value1;
				throw new IndexOutOfRangeException();
			}
			set
			{
				if (index == 0) Value0 = value;
				else if (index == 1) Value1 = value;
				else throw new IndexOutOfRangeException();
			}
		}
	}
}

namespace FarseerPhysics.Common.PolygonManipulation
{
	// Only named by a using in the game; nothing from it is called.
	internal static class PolygonManipulationPlaceholder
	{
	}
}

namespace FarseerPhysics.Controllers
{
	// Only named by a using in the game; nothing from it is called.
	internal static class ControllersPlaceholder
	{
	}
}

namespace FarseerPhysics.Collision
{
	public struct ManifoldPoint
	{
		public FVector2 LocalPoint;		// in body A's frame
		public float NormalImpulse;		// total normal impulse applied at this point during the last Step
	}

	/// <summary>
	/// In Farseer, what LocalNormal and each point's LocalPoint mean depends on a manifold Type
	/// field. For a circle pair, for example, the normal field is unused and the point is circle
	/// B's centre in B's frame. This stub has no Type and always keeps the normal and the contact
	/// points in A's frame.
	/// </summary>
	public struct Manifold
	{
		public FVector2 LocalNormal;	// in body A's frame, pointing from A to B
		public int PointCount;
		public FixedArray2<ManifoldPoint> Points;
	}
}

namespace FarseerPhysics.Collision.Shapes
{
	internal enum ShapeType
	{
		Circle,
		Edge,
		Polygon,
		Chain
	}

	public abstract class Shape
	{
		internal ShapeType ShapeType;
		internal float Radius;
		internal float Density;

		// Mass and rotational inertia about the body origin for the shape's density (lines have none).
		internal virtual void ComputeMass(out float mass, out float inertia)
		{
			mass = 0f;
			inertia = 0f;
		}
	}

	internal class CircleShape : Shape
	{
		internal FVector2 Position;

		internal CircleShape(float radius, float density)
		{
			ShapeType = ShapeType.Circle;
			Radius = radius;
			Density = density;
		}

		internal override void ComputeMass(out float mass, out float inertia)
		{
			mass = Density * MathF.PI * Radius * Radius;
			inertia = mass * (0.5f * Radius * Radius + Position.LengthSquared());
		}
	}

	public class PolygonShape : Shape
	{
		public Vertices Vertices;

		internal PolygonShape(Vertices vertices, float density)
		{
			ShapeType = ShapeType.Polygon;
			Vertices = new Vertices(vertices);
			Density = density;
		}

		internal override void ComputeMass(out float mass, out float inertia)
		{
			// Split into triangles fanning out from the origin.
			float area = 0f;
			float second = 0f;
			int n = Vertices.Count;
			for (int i = 0; i < n && n >= 3; i++)
			{
				FVector2 a = Vertices[i];
				FVector2 b = Vertices[(i + 1) % n];
				float cr = FVector2.Cross(a, b);
				area += 0.5f * cr;
				second += cr * (FVector2.Dot(a, a) + FVector2.Dot(a, b) + FVector2.Dot(b, b)) / 12f;
			}
			mass = Density * MathF.Abs(area);
			inertia = Density * MathF.Abs(second);
		}
	}

	internal class EdgeShape : Shape
	{
		internal Vertices Vertices = new Vertices();

		internal EdgeShape(FVector2 start, FVector2 end)
		{
			ShapeType = ShapeType.Edge;
			Vertices.Add(start);
			Vertices.Add(end);
		}
	}

	internal class ChainShape : Shape
	{
		internal Vertices Vertices;
		internal bool IsLoop;

		internal ChainShape(Vertices vertices, bool loop)
		{
			ShapeType = ShapeType.Chain;
			Vertices = new Vertices(vertices);
			IsLoop = loop;
		}
	}
}

namespace FarseerPhysics.Factories
{
	public static class BodyFactory
	{
		// New bodies are static until the game sets BodyType.
		public static Body CreateBody(World world, FVector2 position)
		{
			Body body = new Body(world, position);
			world.AddBody(body);
			return body;
		}
	}

	public static class FixtureFactory
	{
		public static Fixture AttachCircle(float radius, float density, Body body)
		{
			return body.AddFixture(new CircleShape(radius, density));
		}

		public static Fixture AttachPolygon(Vertices vertices, float density, Body body)
		{
			return body.AddFixture(new PolygonShape(vertices, density));
		}

		public static Fixture AttachEdge(FVector2 start, FVector2 end, Body body)
		{
			return body.AddFixture(new EdgeShape(start, end));
		}

		public static Fixture AttachChainShape(Vertices vertices, Body body)
		{
			return body.AddFixture(new ChainShape(vertices, false));
		}

		public static Fixture AttachChainLoop(Vertices vertices, Body body)
		{
			return body.AddFixture(new ChainShape(vertices, true));
		}
	}
}

namespace FarseerPhysics.Dynamics.Contacts
{
	public class Contact
	{
		public Fixture FixtureA { get; internal set; }
		public Fixture FixtureB { get; internal set; }
		public Manifold Manifold;
		public bool Enabled = true;

		// World-space data of the latest detection; normal points from A to B.
		internal FVector2 normal;
		internal FVector2[] points = new FVector2[2];
		internal int count;
		internal float depth;
		internal int seen;
		internal bool solved;
		internal float[] stepNormal = new float[2];

		internal Contact(Fixture a, Fixture b)
		{
			FixtureA = a;
			FixtureB = b;
		}

		public void GetWorldManifold(out FVector2 normal, out FixedArray2<FVector2> points)
		{
			points = new FixedArray2<FVector2>();
			Body a = FixtureA.Body;
			if (a == null)
			{
				normal = this.normal;
				points.Value0 = this.points[0];
				points.Value1 = this.points[1];
				return;
			}
			normal = a.VectorToWorld(Manifold.LocalNormal);
			for (int i = 0; i < Manifold.PointCount; i++)
			{
				points[i] = a.PointToWorld(Manifold.Points[i].LocalPoint);
			}
		}

		internal void WriteManifold()
		{
			Body a = FixtureA.Body;
			Manifold m = new Manifold();
			m.PointCount = count;
			m.LocalNormal = a.VectorToLocal(normal);
			FixedArray2<ManifoldPoint> mp = new FixedArray2<ManifoldPoint>();
			for (int i = 0; i < count; i++)
			{
				ManifoldPoint p = new ManifoldPoint();
				p.LocalPoint = a.PointToLocal(points[i]);
				p.NormalImpulse = stepNormal[i];
				mp[i] = p;
			}
			m.Points = mp;
			Manifold = m;
		}
	}
}

namespace FarseerPhysics.Dynamics
{
	[Flags]
	public enum Category
	{
		None = 0,
		Cat1 = 1 << 0, Cat2 = 1 << 1, Cat3 = 1 << 2, Cat4 = 1 << 3, Cat5 = 1 << 4,
		Cat6 = 1 << 5, Cat7 = 1 << 6, Cat8 = 1 << 7, Cat9 = 1 << 8, Cat10 = 1 << 9,
		Cat11 = 1 << 10, Cat12 = 1 << 11, Cat13 = 1 << 12, Cat14 = 1 << 13, Cat15 = 1 << 14,
		Cat16 = 1 << 15, Cat17 = 1 << 16, Cat18 = 1 << 17, Cat19 = 1 << 18, Cat20 = 1 << 19,
		Cat21 = 1 << 20, Cat22 = 1 << 21, Cat23 = 1 << 22, Cat24 = 1 << 23, Cat25 = 1 << 24,
		Cat26 = 1 << 25, Cat27 = 1 << 26, Cat28 = 1 << 27, Cat29 = 1 << 28, Cat30 = 1 << 29,
		Cat31 = 1 << 30,
		All = int.MaxValue
	}

	public enum BodyType
	{
		Static,
		Kinematic,
		Dynamic
	}

	// First fixture is always the one whose handler is called, second is the other one.
	public delegate bool OnCollisionEventHandler(Fixture fixtureA, Fixture fixtureB, Contact contact);
	public delegate void AfterCollisionEventHandler(Fixture fixtureA, Fixture fixtureB, Contact contact);

	// Extension spelling used by the game (v.ToFVec(), fv.ToUVec()).
	public static class FVectorConversions
	{
		public static FVector2 ToFVec(this UnityEngine.Vector2 v)
		{
			return MathHelper.ToFVec(v);
		}

		public static UnityEngine.Vector2 ToUVec(this FVector2 v)
		{
			return MathHelper.ToUVec(v);
		}
	}

	public class Fixture
	{
		public Body Body { get; internal set; }
		public Shape Shape { get; internal set; }
		public Category CollisionCategories = Category.Cat1;
		public Category CollidesWith = Category.All;
		public Category IgnoreCCDWith = Category.None;	// stored only
		public bool IsSensor;
		public float Friction = 0.2f;
		public float Restitution;
		public object UserData;
		public OnCollisionEventHandler OnCollision;
		public AfterCollisionEventHandler AfterCollision;

		internal int id;
		// World-space geometry, refreshed every sub-step.
		internal FVector2 center;
		internal FVector2[] verts = new FVector2[0];
		internal int count;
		internal FVector2 lo, hi;

		internal Fixture(Body body, Shape shape, int id)
		{
			Body = body;
			Shape = shape;
			this.id = id;
		}

		internal int Rank
		{
			get
			{
				ShapeType t = Shape.ShapeType;
				return (t == ShapeType.Edge || t == ShapeType.Chain) ? 3 : (t == ShapeType.Polygon ? 2 : 1);
			}
		}

		internal void Sync()
		{
			Body b = Body;
			float c = MathF.Cos(b.rotation), s = MathF.Sin(b.rotation);
			if (Shape is CircleShape circle)
			{
				center = b.position + FVector2.Rotate(circle.Position, c, s);
				float r = circle.Radius;
				lo = new FVector2(center.X - r, center.Y - r);
				hi = new FVector2(center.X + r, center.Y + r);
				return;
			}
			Vertices local = Shape is EdgeShape edge ? edge.Vertices : Shape is PolygonShape poly ? poly.Vertices : ((ChainShape)Shape).Vertices;
			count = local.Count;
			if (verts.Length < count) verts = new FVector2[count];
			lo = new FVector2(float.MaxValue, float.MaxValue);
			hi = new FVector2(float.MinValue, float.MinValue);
			center = FVector2.Zero;
			for (int i = 0; i < count; i++)
			{
				FVector2 w = b.position + FVector2.Rotate(local[i], c, s);
				verts[i] = w;
				center += w;
				lo = new FVector2(MathF.Min(lo.X, w.X), MathF.Min(lo.Y, w.Y));
				hi = new FVector2(MathF.Max(hi.X, w.X), MathF.Max(hi.Y, w.Y));
			}
			if (count > 0) center /= count;
		}
	}

	public class Body
	{
		internal World world;
		internal List<Fixture> fixtures = new List<Fixture>();
		internal FVector2 position;
		internal float rotation;
		internal FVector2 velocity;
		internal float spin;
		internal FVector2 force;
		internal float mass;
		internal float inertia;
		internal float minExtent;
		BodyType bodyType = BodyType.Static;
		bool fixedRotation;

		public object UserData;
		public float GravityScale = 1f;
		public float LinearDamping;
		public float AngularDamping;

		internal Body(World world, FVector2 position)
		{
			this.world = world;
			this.position = position;
		}

		public FVector2 Position { get { return position; } set { position = value; } }
		public float Rotation { get { return rotation; } set { rotation = value; } }

		public FVector2 LinearVelocity
		{
			get { return velocity; }
			set { if (bodyType != BodyType.Static) velocity = value; }
		}

		public float AngularVelocity
		{
			get { return spin; }
			set { if (bodyType != BodyType.Static) spin = value; }
		}

		public BodyType BodyType
		{
			get { return bodyType; }
			set
			{
				bodyType = value;
				if (value == BodyType.Static)
				{
					velocity = FVector2.Zero;
					spin = 0f;
				}
				force = FVector2.Zero;
			}
		}

		public bool FixedRotation
		{
			get { return fixedRotation; }
			set
			{
				fixedRotation = value;
				if (value) spin = 0f;
			}
		}

		// Mass comes from the fixtures (density x area) whatever the body type; only dynamic bodies use it.
		public float Mass
		{
			get { return mass; }
			set
			{
				float m = value > 0f ? value : 1f;
				if (mass > 0f) inertia *= m / mass;
				mass = m;
			}
		}

		public float InvMass
		{
			get
			{
				if (bodyType != BodyType.Dynamic) return 0f;
				return mass > 0f ? 1f / mass : 1f;
			}
		}

		internal float InvInertia
		{
			get { return (bodyType == BodyType.Dynamic && !fixedRotation && inertia > 0f) ? 1f / inertia : 0f; }
		}

		public float Friction
		{
			get { return fixtures.Count > 0 ? fixtures[0].Friction : 0f; }
			set { foreach (Fixture f in fixtures) f.Friction = value; }
		}

		public float Restitution
		{
			get { return fixtures.Count > 0 ? fixtures[0].Restitution : 0f; }
			set { foreach (Fixture f in fixtures) f.Restitution = value; }
		}

		public void SetTransform(FVector2 position, float rotation)
		{
			this.position = position;
			this.rotation = rotation;
		}

		public void ApplyLinearImpulse(FVector2 impulse)
		{
			if (bodyType == BodyType.Dynamic) velocity += impulse * InvMass;
		}

		// Accumulates until the end of the next World.Step.
		public void ApplyForce(FVector2 force)
		{
			if (bodyType == BodyType.Dynamic) this.force += force;
		}

		public void DestroyFixture(Fixture fixture)
		{
			if (fixture == null || !fixtures.Remove(fixture)) return;
			if (world != null) world.ForgetFixture(fixture);
			fixture.Body = null;
			ResetMass();
		}

		internal Fixture AddFixture(Shape shape)
		{
			Fixture f = new Fixture(this, shape, world != null ? world.NextId() : 0);
			fixtures.Add(f);
			ResetMass();
			return f;
		}

		internal void ResetMass()
		{
			mass = 0f;
			inertia = 0f;
			minExtent = float.MaxValue;
			foreach (Fixture f in fixtures)
			{
				float m, i;
				f.Shape.ComputeMass(out m, out i);
				mass += m;
				inertia += i;
				minExtent = MathF.Min(minExtent, Extent(f.Shape));
			}
		}

		static float Extent(Shape shape)
		{
			if (shape is CircleShape) return shape.Radius;
			if (!(shape is PolygonShape poly) || poly.Vertices.Count == 0) return float.MaxValue;
			float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue;
			foreach (FVector2 v in poly.Vertices)
			{
				x0 = MathF.Min(x0, v.X); y0 = MathF.Min(y0, v.Y);
				x1 = MathF.Max(x1, v.X); y1 = MathF.Max(y1, v.Y);
			}
			return 0.5f * MathF.Min(x1 - x0, y1 - y0);
		}

		internal FVector2 VectorToWorld(FVector2 v) { return FVector2.Rotate(v, MathF.Cos(rotation), MathF.Sin(rotation)); }
		internal FVector2 VectorToLocal(FVector2 v) { return FVector2.Rotate(v, MathF.Cos(rotation), -MathF.Sin(rotation)); }
		internal FVector2 PointToWorld(FVector2 p) { return position + VectorToWorld(p); }
		internal FVector2 PointToLocal(FVector2 p) { return VectorToLocal(p - position); }
	}

	public class World
	{
		const int MaxSubSteps = 8;
		const int Iterations = 8;
		const float Slop = 0.005f;
		const float PushFactor = 0.8f;
		const float BounceThreshold = 1f;

		public FVector2 Gravity;

		readonly List<Body> bodies = new List<Body>();
		readonly Dictionary<long, Contact> contacts = new Dictionary<long, Contact>();
		int lastId;
		int pass;

		public World(FVector2 gravity)
		{
			Gravity = gravity;
		}

		internal int NextId() { return ++lastId; }

		internal void AddBody(Body body)
		{
			foreach (Fixture f in body.fixtures) if (f.id == 0) f.id = NextId();
			bodies.Add(body);
		}

		public void RemoveBody(Body body)
		{
			if (body == null || body.world != this) return;
			bodies.Remove(body);
			foreach (Fixture f in body.fixtures) ForgetFixture(f);
			body.world = null;
		}

		public void Clear()
		{
			foreach (Body b in bodies) b.world = null;
			bodies.Clear();
			contacts.Clear();
		}

		internal void ForgetFixture(Fixture f)
		{
			List<long> gone = new List<long>();
			foreach (KeyValuePair<long, Contact> kv in contacts)
			{
				if (kv.Value.FixtureA == f || kv.Value.FixtureB == f) gone.Add(kv.Key);
			}
			foreach (long k in gone) contacts.Remove(k);
		}

		static bool Live(Fixture f, World w)
		{
			return f.Body != null && f.Body.world == w;
		}

		/// <summary>
		/// Farseer runs one solve per step and catches fast bodies with continuous collision. This
		/// stub has no continuous collision and relies on the sub-step split below, capped at eight
		/// sub-steps.
		/// </summary>
		public void Step(float dt)
		{
			if (dt <= 0f) return;
			foreach (Contact c in contacts.Values)
			{
				c.solved = false;
				c.stepNormal[0] = c.stepNormal[1] = 0f;
			}

			// Split the step so nothing moves more than about half its own size per sub-step.
			int n = 1;
			foreach (Body b in bodies)
			{
				if (b.BodyType == BodyType.Static || b.minExtent == float.MaxValue || b.minExtent <= 0f) continue;
				FVector2 v = b.velocity + Gravity * (b.GravityScale * dt);
				int need = (int)MathF.Ceiling(v.Length() * dt / (0.5f * b.minExtent));
				n = Math.Max(n, Math.Min(need, MaxSubSteps));
			}
			float h = dt / n;
			List<Contact> touched = new List<Contact>();
			for (int i = 0; i < n; i++) SubStep(h, touched);

			foreach (Body b in bodies) b.force = FVector2.Zero;

			foreach (Contact c in touched)
			{
				if (!Live(c.FixtureA, this) || !Live(c.FixtureB, this)) continue;
				c.WriteManifold();
				if (c.FixtureA.AfterCollision != null) c.FixtureA.AfterCollision(c.FixtureA, c.FixtureB, c);
				if (!Live(c.FixtureA, this) || !Live(c.FixtureB, this)) continue;
				if (c.FixtureB.AfterCollision != null) c.FixtureB.AfterCollision(c.FixtureB, c.FixtureA, c);
			}
		}

		void SubStep(float h, List<Contact> touched)
		{
			Body[] snapshot = bodies.ToArray();
			foreach (Body b in snapshot)
			{
				if (b.BodyType == BodyType.Dynamic)
				{
					b.velocity += (Gravity * b.GravityScale + b.force * b.InvMass) * h;
					b.velocity *= 1f / (1f + h * b.LinearDamping);
					b.spin = b.FixedRotation ? 0f : b.spin / (1f + h * b.AngularDamping);
				}
				// Farseer moves a body's centre of mass and turns the body about it, with inertia
				// taken about that centre. This stub moves the body origin and turns it about the
				// origin, so a fixture placed off the origin swings around the origin instead.
				if (b.BodyType != BodyType.Static)
				{
					b.position += b.velocity * h;
					if (!b.FixedRotation) b.rotation += b.spin * h;
				}
			}

			List<Fixture> all = new List<Fixture>();
			foreach (Body b in snapshot)
			{
				foreach (Fixture f in b.fixtures)
				{
					f.Sync();
					all.Add(f);
				}
			}

			pass++;
			List<Contact> active = new List<Contact>();
			for (int i = 0; i < all.Count; i++)
			{
				for (int j = i + 1; j < all.Count; j++)
				{
					Fixture fa = all[i], fb = all[j];
					if (!Live(fa, this) || !Live(fb, this) || !ShouldCollide(fa, fb)) continue;
					if (fb.Rank > fa.Rank || (fb.Rank == fa.Rank && fb.id < fa.id))
					{
						Fixture t = fa; fa = fb; fb = t;
					}
					Contact c;
					long key = ((long)Math.Min(fa.id, fb.id) << 32) | (uint)Math.Max(fa.id, fb.id);
					contacts.TryGetValue(key, out c);
					if (c == null) c = new Contact(fa, fb);
					if (!Collide(fa, fb, c)) continue;
					c.seen = pass;
					if (!contacts.ContainsKey(key))
					{
						contacts[key] = c;
						c.WriteManifold();
						bool ok = CallOnCollision(fa, fb, c);
						ok &= CallOnCollision(fb, fa, c);
						c.Enabled = ok;
						if (!Live(fa, this) || !Live(fb, this)) continue;
					}
					if (c.Enabled && !fa.IsSensor && !fb.IsSensor) active.Add(c);
				}
			}

			List<long> ended = new List<long>();
			foreach (KeyValuePair<long, Contact> kv in contacts)
			{
				if (kv.Value.seen != pass) ended.Add(kv.Key);
			}
			foreach (long k in ended) contacts.Remove(k);

			active.RemoveAll(c => !Live(c.FixtureA, this) || !Live(c.FixtureB, this));
			Solve(active);
			foreach (Contact c in active)
			{
				if (!c.solved)
				{
					c.solved = true;
					touched.Add(c);
				}
			}
		}

		static bool ShouldCollide(Fixture a, Fixture b)
		{
			if (a.Body == b.Body) return false;
			if (a.Body.BodyType != BodyType.Dynamic && b.Body.BodyType != BodyType.Dynamic) return false;
			if ((a.CollisionCategories & b.CollidesWith) == 0 || (b.CollisionCategories & a.CollidesWith) == 0) return false;
			return a.lo.X <= b.hi.X && b.lo.X <= a.hi.X && a.lo.Y <= b.hi.Y && b.lo.Y <= a.hi.Y;
		}

		static bool CallOnCollision(Fixture self, Fixture other, Contact c)
		{
			OnCollisionEventHandler handler = self.OnCollision;
			if (handler == null) return true;
			bool ok = true;
			foreach (Delegate d in handler.GetInvocationList())
			{
				if (!((OnCollisionEventHandler)d)(self, other, c)) ok = false;
			}
			return ok;
		}

		// ---- narrow phase: fills c.normal (A to B), c.depth, c.points, c.count ----

		static bool Collide(Fixture a, Fixture b, Contact c)
		{
			ShapeType ta = a.Shape.ShapeType, tb = b.Shape.ShapeType;
			FVector2 hint = a.Body.velocity - b.Body.velocity;
			if (ta == ShapeType.Circle)
			{
				return CircleCircle(a.center, a.Shape.Radius, b.center, b.Shape.Radius, c);
			}
			if (tb == ShapeType.Edge || tb == ShapeType.Chain) return false;
			// Farseer gives each edge of a chain its own contact with the other fixture. This stub
			// keeps a single contact per chain and fixture pair, taken from the most deeply
			// overlapping edge.
			if (ta == ShapeType.Chain)
			{
				ChainShape chain = (ChainShape)a.Shape;
				int segs = chain.IsLoop ? a.count : a.count - 1;
				bool any = false;
				Contact best = new Contact(a, b);
				Contact trial = new Contact(a, b);
				FVector2[] seg = new FVector2[2];
				for (int i = 0; i < segs; i++)
				{
					seg[0] = a.verts[i];
					seg[1] = a.verts[(i + 1) % a.count];
					if (!ConvexVsShape(seg, 2, b, hint, trial)) continue;
					if (!any || trial.depth > best.depth)
					{
						Contact t = best; best = trial; trial = t;
						any = true;
					}
				}
				if (!any) return false;
				Copy(best, c);
				return true;
			}
			return ConvexVsShape(a.verts, a.count, b, hint, c);
		}

		static void Copy(Contact from, Contact to)
		{
			to.normal = from.normal;
			to.depth = from.depth;
			to.count = from.count;
			to.points[0] = from.points[0];
			to.points[1] = from.points[1];
		}

		static bool ConvexVsShape(FVector2[] v, int n, Fixture b, FVector2 hint, Contact c)
		{
			if (n < 2) return false;
			if (b.Shape.ShapeType == ShapeType.Circle) return CircleVsConvex(v, n, b.center, b.Shape.Radius, hint, c);
			if (b.count < 2) return false;
			return ConvexVsConvex(v, n, b.verts, b.count, c);
		}

		static bool CircleCircle(FVector2 ca, float ra, FVector2 cb, float rb, Contact c)
		{
			FVector2 d = cb - ca;
			float dist = d.Length();
			if (dist > ra + rb) return false;
			c.normal = dist > 1e-6f ? d / dist : new FVector2(0f, 1f);
			c.depth = ra + rb - dist;
			c.count = 1;
			c.points[0] = ca + c.normal * (ra - 0.5f * c.depth);
			return true;
		}

		static FVector2 ClosestOnSegment(FVector2 a, FVector2 b, FVector2 p)
		{
			FVector2 e = b - a;
			float len2 = e.LengthSquared();
			if (len2 <= 0f) return a;
			float t = Math.Clamp(FVector2.Dot(p - a, e) / len2, 0f, 1f);
			return a + e * t;
		}

		// Normal points from the convex piece to the circle.
		static bool CircleVsConvex(FVector2[] v, int n, FVector2 center, float radius, FVector2 hint, Contact c)
		{
			int edges = n == 2 ? 1 : n;
			float best = float.MaxValue;
			FVector2 q = FVector2.Zero;
			int bestEdge = 0;
			bool inside = n >= 3;
			float sign = 0f;
			for (int i = 0; i < edges; i++)
			{
				FVector2 a = v[i], b = v[(i + 1) % n];
				FVector2 p = ClosestOnSegment(a, b, center);
				float d2 = (center - p).LengthSquared();
				if (d2 < best)
				{
					best = d2;
					q = p;
					bestEdge = i;
				}
				float cr = FVector2.Cross(b - a, center - a);
				if (cr != 0f)
				{
					if (sign == 0f) sign = MathF.Sign(cr);
					else if (MathF.Sign(cr) != sign) inside = false;
				}
			}
			float dist = MathF.Sqrt(best);
			if (!inside && dist > radius) return false;
			FVector2 normal;
			if (dist > 1e-6f)
			{
				normal = inside ? (q - center) / dist : (center - q) / dist;
			}
			else
			{
				FVector2 e = v[(bestEdge + 1) % n] - v[bestEdge];
				normal = FVector2.Perp(e);
				normal.Normalize();
				FVector2 away = n >= 3 ? q - Centroid(v, n) : hint;
				if (FVector2.Dot(normal, away) < 0f) normal = -normal;
			}
			c.normal = normal;
			c.depth = inside ? radius + dist : radius - dist;
			c.count = 1;
			c.points[0] = q;
			return true;
		}

		static FVector2 Centroid(FVector2[] v, int n)
		{
			FVector2 sum = FVector2.Zero;
			for (int i = 0; i < n; i++) sum += v[i];
			return sum / n;
		}

		static void Project(FVector2[] v, int n, FVector2 axis, out float min, out float max)
		{
			min = float.MaxValue;
			max = float.MinValue;
			for (int i = 0; i < n; i++)
			{
				float d = FVector2.Dot(v[i], axis);
				min = MathF.Min(min, d);
				max = MathF.Max(max, d);
			}
		}

		// Separating-axis test over both pieces' edge normals; normal points from A to B.
		static bool ConvexVsConvex(FVector2[] va, int na, FVector2[] vb, int nb, Contact c)
		{
			float depth = float.MaxValue;
			FVector2 axis = FVector2.Zero;
			for (int k = 0; k < 2; k++)
			{
				FVector2[] v = k == 0 ? va : vb;
				int n = k == 0 ? na : nb;
				int edges = n == 2 ? 1 : n;
				for (int i = 0; i < edges; i++)
				{
					FVector2 e = v[(i + 1) % n] - v[i];
					if (e.LengthSquared() < 1e-12f) continue;
					FVector2 ax = FVector2.Perp(e);
					ax.Normalize();
					float minA, maxA, minB, maxB;
					Project(va, na, ax, out minA, out maxA);
					Project(vb, nb, ax, out minB, out maxB);
					float up = maxA - minB;
					float down = maxB - minA;
					if (up <= 0f || down <= 0f) return false;
					if (up < depth)
					{
						depth = up;
						axis = ax;
					}
					if (down < depth)
					{
						depth = down;
						axis = -ax;
					}
				}
			}
			if (depth == float.MaxValue) return false;
			c.normal = axis;
			c.depth = depth;

			// Contact points: B's corners that reach into A (else A's corners into B),
			// slid sideways so they stay within the other piece's extent.
			FVector2 side = FVector2.Perp(axis);
			float lo, hi, topA, botA, topB, botB;
			Project(va, na, axis, out botA, out topA);
			Project(vb, nb, axis, out botB, out topB);
			c.count = 0;
			Project(va, na, side, out lo, out hi);
			PickPoints(vb, nb, axis, side, lo, hi, topA, 1f, c);
			if (c.count == 0)
			{
				Project(vb, nb, side, out lo, out hi);
				PickPoints(va, na, axis, side, lo, hi, botB, -1f, c);
			}
			if (c.count == 0)
			{
				c.count = 1;
				c.points[0] = 0.5f * (Centroid(va, na) + Centroid(vb, nb));
			}
			return true;
		}

		static void PickPoints(FVector2[] v, int n, FVector2 axis, FVector2 side, float lo, float hi, float plane, float dir, Contact c)
		{
			float d0 = 0f, d1 = 0f;
			for (int i = 0; i < n; i++)
			{
				float pen = dir * (plane - FVector2.Dot(v[i], axis));
				if (pen <= 0f) continue;
				float s = FVector2.Dot(v[i], side);
				FVector2 p = v[i] + side * (Math.Clamp(s, lo, hi) - s);
				if (c.count == 0 || pen > d0)
				{
					if (c.count > 0)
					{
						c.points[1] = c.points[0];
						d1 = d0;
						c.count = 2;
					}
					else c.count = 1;
					c.points[0] = p;
					d0 = pen;
				}
				else if (c.count == 1 || pen > d1)
				{
					c.points[1] = p;
					d1 = pen;
					c.count = 2;
				}
			}
		}

		// ---- solver: sequential impulses with restitution and friction, then push-out ----

		void Solve(List<Contact> active)
		{
			int m = active.Count;
			FVector2[,] ra = new FVector2[m, 2], rb = new FVector2[m, 2];
			float[,] target = new float[m, 2], accN = new float[m, 2], accT = new float[m, 2];
			for (int k = 0; k < m; k++)
			{
				Contact c = active[k];
				Body a = c.FixtureA.Body, b = c.FixtureB.Body;
				float e = MathF.Max(c.FixtureA.Restitution, c.FixtureB.Restitution);
				for (int p = 0; p < c.count; p++)
				{
					ra[k, p] = c.points[p] - a.position;
					rb[k, p] = c.points[p] - b.position;
					float vn = FVector2.Dot(RelativeVelocity(a, b, ra[k, p], rb[k, p]), c.normal);
					target[k, p] = vn < -BounceThreshold ? -e * vn : 0f;
				}
			}

			for (int it = 0; it < Iterations; it++)
			{
				for (int k = 0; k < m; k++)
				{
					Contact c = active[k];
					Body a = c.FixtureA.Body, b = c.FixtureB.Body;
					float mu = MathF.Sqrt(MathF.Max(0f, c.FixtureA.Friction * c.FixtureB.Friction));
					FVector2 n = c.normal, t = FVector2.Perp(c.normal);
					for (int p = 0; p < c.count; p++)
					{
						FVector2 rA = ra[k, p], rB = rb[k, p];
						float vn = FVector2.Dot(RelativeVelocity(a, b, rA, rB), n);
						float kn = EffectiveMass(a, b, rA, rB, n);
						if (kn <= 0f) continue;
						float old = accN[k, p];
						accN[k, p] = MathF.Max(old + (target[k, p] - vn) / kn, 0f);
						Apply(a, b, rA, rB, n * (accN[k, p] - old));

						float vt = FVector2.Dot(RelativeVelocity(a, b, rA, rB), t);
						float kt = EffectiveMass(a, b, rA, rB, t);
						if (kt <= 0f) continue;
						float limit = mu * accN[k, p];
						old = accT[k, p];
						accT[k, p] = Math.Clamp(old - vt / kt, -limit, limit);
						Apply(a, b, rA, rB, t * (accT[k, p] - old));
					}
				}
			}

			for (int k = 0; k < m; k++)
			{
				Contact c = active[k];
				Body a = c.FixtureA.Body, b = c.FixtureB.Body;
				for (int p = 0; p < c.count; p++) c.stepNormal[p] += accN[k, p];
				float ia = a.InvMass, ib = b.InvMass;
				if (ia + ib <= 0f) continue;
				float push = MathF.Max(c.depth - Slop, 0f) * PushFactor / (ia + ib);
				a.position -= c.normal * (push * ia);
				b.position += c.normal * (push * ib);
			}
		}

		static FVector2 RelativeVelocity(Body a, Body b, FVector2 rA, FVector2 rB)
		{
			FVector2 va = a.velocity + FVector2.Perp(rA) * a.spin;
			FVector2 vb = b.velocity + FVector2.Perp(rB) * b.spin;
			return vb - va;
		}

		static float EffectiveMass(Body a, Body b, FVector2 rA, FVector2 rB, FVector2 dir)
		{
			float ca = FVector2.Cross(rA, dir), cb = FVector2.Cross(rB, dir);
			return a.InvMass + b.InvMass + a.InvInertia * ca * ca + b.InvInertia * cb * cb;
		}

		static void Apply(Body a, Body b, FVector2 rA, FVector2 rB, FVector2 impulse)
		{
			a.velocity -= impulse * a.InvMass;
			a.spin -= a.InvInertia * FVector2.Cross(rA, impulse);
			b.velocity += impulse * b.InvMass;
			b.spin += b.InvInertia * FVector2.Cross(rB, impulse);
		}
	}
}
