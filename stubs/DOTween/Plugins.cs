// Stand-in of DOTween: how each kind of value moves between a start and an end (floats, vectors, colours, rotations, paths).
using System;
using UnityEngine;

namespace DG.Tweening.Core
{
	/// <summary>How a tweener's value moves: the value at an eased ratio, and the sum that a relative tween needs.</summary>
	internal abstract class TweenPlugin<T>
	{
		/// <summary>Called with the start value when the tween starts.</summary>
		internal virtual void Startup(T start)
		{
		}

		internal virtual bool CanFrom
		{
			get { return true; }
		}

		internal abstract T Evaluate(T start, T end, float ratio);

		internal abstract T Add(T value, T by);
	}

	internal sealed class ValuePlugin<T> : TweenPlugin<T>
	{
		readonly Func<T, T, float, T> lerp;
		readonly Func<T, T, T> add;

		internal ValuePlugin(Func<T, T, float, T> lerp, Func<T, T, T> add)
		{
			this.lerp = lerp;
			this.add = add;
		}

		internal override T Evaluate(T start, T end, float ratio)
		{
			return lerp(start, end, ratio);
		}

		internal override T Add(T value, T by)
		{
			return add(value, by);
		}
	}

	internal static class ValuePlugins
	{
		internal static readonly TweenPlugin<float> FloatPlugin = new ValuePlugin<float>(
			(a, b, t) => a + (b - a) * t,
			(a, b) => a + b);

		internal static readonly TweenPlugin<Vector2> Vector2Plugin = new ValuePlugin<Vector2>(
			(a, b, t) => new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t),
			(a, b) => new Vector2(a.x + b.x, a.y + b.y));

		internal static readonly TweenPlugin<Vector3> Vector3Plugin = new ValuePlugin<Vector3>(
			(a, b, t) => new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t),
			(a, b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z));

		internal static readonly TweenPlugin<Color> ColorPlugin = new ValuePlugin<Color>(
			(a, b, t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t),
			(a, b) => new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a));

		/// <summary>Rotations turn the shortest way; a relative end rotation is applied after the start one.</summary>
		internal static readonly TweenPlugin<Quaternion> RotationPlugin = new ValuePlugin<Quaternion>(Slerp, (a, b) => a * b);

		static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			float dot = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
			if (dot < 0f)
			{
				b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
				dot = -dot;
			}
			float wa, wb;
			if (dot > 0.9995f)
			{
				wa = 1f - t;
				wb = t;
			}
			else
			{
				double theta = Math.Acos(dot);
				double sin = Math.Sin(theta);
				wa = (float)(Math.Sin((1 - t) * theta) / sin);
				wb = (float)(Math.Sin(t * theta) / sin);
			}
			Quaternion q = new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
			float len = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return len > 0f ? new Quaternion(q.x / len, q.y / len, q.z / len, q.w / len) : b;
		}
	}

	/// <summary>
	/// A path from the start position through the waypoints, straight or Catmull-Rom, travelled at constant
	/// speed: its length is measured on a number of samples per segment (the resolution).
	/// </summary>
	internal sealed class PathPlugin : TweenPlugin<Vector3>
	{
		readonly Vector3[] waypoints;
		readonly PathType type;
		readonly int resolution;
		Vector3[] points;
		float[] lengths;

		internal PathPlugin(Vector3[] waypoints, PathType type, int resolution)
		{
			this.waypoints = waypoints != null ? (Vector3[])waypoints.Clone() : new Vector3[0];
			this.type = type;
			this.resolution = Math.Max(1, resolution);
		}

		internal override bool CanFrom
		{
			get { return false; }
		}

		internal override void Startup(Vector3 start)
		{
			points = new Vector3[waypoints.Length + 1];
			points[0] = start;
			Array.Copy(waypoints, 0, points, 1, waypoints.Length);
			int samples = Math.Max(1, (points.Length - 1) * (type == PathType.Linear ? 1 : resolution));
			lengths = new float[samples + 1];
			Vector3 previous = points[0];
			for (int i = 1; i <= samples; i++)
			{
				Vector3 p = PointAt((float)i / samples);
				lengths[i] = lengths[i - 1] + (p - previous).magnitude;
				previous = p;
			}
		}

		internal override Vector3 Evaluate(Vector3 start, Vector3 end, float ratio)
		{
			int samples = lengths.Length - 1;
			float total = lengths[samples];
			if (total <= 0f)
				return points[points.Length - 1];
			float distance = Mathf.Clamp01(ratio) * total;
			int lo = 0, hi = samples;
			while (hi - lo > 1)
			{
				int mid = (lo + hi) / 2;
				if (lengths[mid] <= distance)
					lo = mid;
				else
					hi = mid;
			}
			float span = lengths[hi] - lengths[lo];
			float f = span > 0f ? (distance - lengths[lo]) / span : 0f;
			return PointAt((lo + f) / samples);
		}

		internal override Vector3 Add(Vector3 value, Vector3 by)
		{
			return by;
		}

		/// <summary>The point at a parameter of the whole path, each segment taking an equal share.</summary>
		Vector3 PointAt(float u)
		{
			int segments = points.Length - 1;
			if (segments < 1)
				return points[0];
			float s = Mathf.Clamp01(u) * segments;
			int i = Math.Min((int)s, segments - 1);
			float t = s - i;
			Vector3 p1 = points[i];
			Vector3 p2 = points[i + 1];
			if (type == PathType.Linear)
				return p1 + (p2 - p1) * t;
			Vector3 p0 = i > 0 ? points[i - 1] : p1 * 2f - p2;
			Vector3 p3 = i + 2 < points.Length ? points[i + 2] : p2 * 2f - p1;
			float t2 = t * t;
			float t3 = t2 * t;
			return 0.5f * (p1 * 2f + (p2 - p0) * t + (p0 * 2f - p1 * 5f + p2 * 4f - p3) * t2 + (p1 * 3f - p0 - p2 * 3f + p3) * t3);
		}
	}
}
