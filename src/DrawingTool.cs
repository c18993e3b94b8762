/*
 * Pen and eraser for the sticker page. Each stroke is a LineRenderer object under the page, so the
 * saved page holds it; the eraser removes every stroke with a point within eraserRadius. An
 * optional cursor marks the pen or eraser on the page while it moves, and Hide takes it away once
 * a colour or the eraser is chosen on the UI.
 */
using System.Collections.Generic;
using UnityEngine;

public class DrawingTool : MonoBehaviour {

	[Tooltip("Where the strokes go; this object when unset.")]
	public Transform page;
	public Material lineMaterial;
	public float penWidth = 0.1f;
	public float eraserRadius = 0.3f;
	public Transform cursor;

	Color penColor = Color.black;
	bool penEnabled, eraserEnabled;
	LineRenderer stroke;
	List<LineRenderer> strokes = new List<LineRenderer>();

	public bool IsPenEnabled {
		get { return penEnabled; }
	}

	public bool IsEraserEnabled {
		get { return eraserEnabled; }
	}

	public void SetPenColor (Color color) {
		penColor = color;
		stroke = null;
	}

	public void SetPenEnabled (bool enabled) {
		penEnabled = enabled;
	}

	public void SetEraserEnabled (bool enabled) {
		eraserEnabled = enabled;
	}

	// The next pen move starts a new stroke.
	public void Reset () {
		stroke = null;
	}

	public void MovePen (Vector3 world) {
		ShowCursor(world);
		if (stroke == null) {
			GameObject obj = new GameObject("Stroke");
			obj.transform.SetParent(page != null ? page : transform, false);
			stroke = obj.AddComponent<LineRenderer>();
			stroke.useWorldSpace = true;
			stroke.positionCount = 0;
			stroke.startWidth = stroke.endWidth = penWidth;
			stroke.startColor = stroke.endColor = penColor;
			if (lineMaterial != null) {
				stroke.material = lineMaterial;
			}
			strokes.Add(stroke);
		}
		int count = stroke.positionCount;
		if (count > 0 && stroke.GetPosition(count - 1) == world) return;
		stroke.positionCount = count + 1;
		stroke.SetPosition(count, world);
	}

	public void MoveEraser (Vector3 world) {
		ShowCursor(world);
		strokes.RemoveAll(s => s == null);
		foreach (LineRenderer s in strokes.ToArray()) {
			for (int i = 0; i < s.positionCount; i++) {
				if (Vector3.Distance(s.GetPosition(i), world) <= eraserRadius) {
					strokes.Remove(s);
					if (s == stroke) stroke = null;
					Destroy(s.gameObject);
					break;
				}
			}
		}
	}

	public void Hide () {
		if (cursor != null) {
			cursor.gameObject.SetActive(false);
		}
	}

	void ShowCursor (Vector3 world) {
		if (cursor != null) {
			cursor.position = world;
			cursor.gameObject.SetActive(true);
		}
	}
}
