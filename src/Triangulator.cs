/*
 * Splits a simple polygon into triangles by ear clipping and returns vertex indices, three per
 * triangle. Triangulate orients a working index list using Area, then cuts off each ear that Snip
 * accepts until three vertices remain.
 */
using UnityEngine;
using System.Collections.Generic;

public class Triangulator
{
	private List<Vector2> m_points = new List<Vector2>();

	public Triangulator (Vector2[] points) {
		m_points = new List<Vector2>(points);
	}

	public int[] Triangulate() {
		List<int> indices = new List<int>();

		int n = m_points.Count;
		if (n < 3) {
			return indices.ToArray();
		}

		// V always walks the polygon counter-clockwise: a positive shoelace area keeps the input
		// order, otherwise the order is reversed.
		int[] V = new int[n];
		if (Area () > 0) {
			for (int v = 0; v < n; v++) {
				V[v] = v;
			}
		}
		else {
			for (int v = 0; v < n; v++) {
				V[v] = (n - 1) - v;
			}
		}

		int nv = n;
		// If 2*nv tries pass with no ear cut, the loop gives up and returns the triangles found so
		// far; each cut resets this budget.
		int count = 2 * nv;
		int m = 0;
		for (int v = nv - 1; nv > 2; ) {
			if ((count--) <= 0) {
				return indices.ToArray();
			}

			int u = v;
			if (nv <= u) {
				u = 0;
			}
			v = u + 1;
			if (nv <= v) {
				v = 0;
			}
			int w = v + 1;
			if (nv <= w) {
				w = 0;
			}

			if (Snip (u, v, w, nv, V)) {
				int a = V[u];
				int b = V[v];
				int c = V[w];
				indices.Add (a);
				indices.Add (b);
				indices.Add (c);
				m++;
				int s = v;
				for (int t = v + 1; t < nv; t++) {
					V[s] = V[t];
					s++;
				}
				nv--;
				count = 2 * nv;
			}
		}
		// Reversing turns each (a,b,c) into (c,b,a), which is clockwise. For the unit square
		// (0,0),(1,0),(1,1),(0,1), the cuts are 3,0,1 and then 1,2,3, so the result is
		// 3,2,1,1,0,3.
		indices.Reverse ();
		return indices.ToArray();
	}

	float Area () {
		int n = m_points.Count;
		float A = 0.0f;
		int p = n - 1;
		for (int q = 0; q < n; p = q++) {
			Vector2 pVal = m_points[p];
			Vector2 qVal = m_points[q];
			A += pVal.x * qVal.y - qVal.x * pVal.y;
		}
		return (A * 0.5f);
	}

	bool Snip (int u, int v, int w, int n, int[] V) {
		int p;
		Vector2 a = m_points[V[u]];
		Vector2 b = m_points[V[v]];
		Vector2 c = m_points[V[w]];

		// A cross product below Epsilon means a reflex or collinear corner, which cannot be an
		// ear.
		if (Mathf.Epsilon > (((b.x - a.x) * (c.y - a.y)) - ((b.y - a.y) * (c.x - a.x)))) {
			return false;
		}

		for (p = 0; p < n; p++) {
			if ((p == u) || (p == v) || (p == w)) {
				continue;
			}
			Vector2 point = m_points[V[p]];
			if (InsideTriangle (a, b, c, point)) {
				return false;
			}
		}
		return true;
	}

	bool InsideTriangle (Vector2 A, Vector2 B, Vector2 C, Vector2 P) {
		float ax, ay, bx, by, cx, cy, apx, apy, bpx, bpy, cpx, cpy;
		float cCROSSap, bCROSScp, aCROSSbp;

		ax = C.x - B.x; ay = C.y - B.y;
		bx = A.x - C.x; by = A.y - C.y;
		cx = B.x - A.x; cy = B.y - A.y;
		apx = P.x - A.x; apy = P.y - A.y;
		bpx = P.x - B.x; bpy = P.y - B.y;
		cpx = P.x - C.x; cpy = P.y - C.y;

		aCROSSbp = ax * bpy - ay * bpx;
		cCROSSap = cx * apy - cy * apx;
		bCROSScp = bx * cpy - by * cpx;

		// A point lying on an edge counts as inside, so it blocks that ear.
		return ((aCROSSbp >= 0.0f) && (bCROSScp >= 0.0f) && (cCROSSap >= 0.0f));
	}
}
