/*
 * Builds a grid of colliders or template copies once at start. The grid begins at this object's
 * position and runs rightwards and, since gridHeight is negative, downwards. Cells are unitSize
 * apart.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class GenerateColliderGrid : MonoBehaviour {

	public enum GridType
	{
		CIRCLE_COLLIDER,
		BOX_COLLIDER,
		GAME_OBJECT
	}

	public GridType type;

	public GameObject template;

	public PhysicsMaterial2D physicsMaterial;
	/// <summary>
	/// unitSize must be positive, or the loops below never end.
	/// </summary>
	public float unitSize = 0.2f;
	public float gridWidth = 18f;
	/// <summary>
	/// Kept negative because rows step down; a value of 0 or more gives no rows.
	/// </summary>
	public float gridHeight = -10f;
	public int layer = 11;

	/// <summary>
	/// Cursor values shared by the generators; each one resets them before it starts.
	/// </summary>
	private float currentX = 0f;
	private float currentY = 0f;

	// Use this for initialization
	void Start () {
		switch (type) {
		case (GridType.CIRCLE_COLLIDER):
			GenerateCircleColliderGrid ();
			break;
		case (GridType.BOX_COLLIDER):
			GenerateBoxColliderGrid ();
			break;
		case (GridType.GAME_OBJECT):
			GenerateGameObjectGrid ();
			break;
		}
	}

	void GenerateCircleColliderGrid() {
		currentX = 0f;
		currentY = 0f;
		// With the defaults (0.2 unit, width 18, height -10), this makes about 90 columns by 50
		// rows, roughly 4500 objects. Float accumulation can add or drop an edge row or column.
		while (currentY > gridHeight) {
			while (currentX < gridWidth) {
				GameObject newColliderObject = new GameObject ("Grid Circle");
				newColliderObject.AddComponent<CircleCollider2D> ();
				// Radius is half a cell, so neighbouring circles just touch.
				newColliderObject.GetComponent<CircleCollider2D> ().radius = unitSize / 2f;
				newColliderObject.GetComponent<CircleCollider2D> ().sharedMaterial = physicsMaterial;
				newColliderObject.layer = layer;
				newColliderObject.AddComponent<ShowColliderBounds> ();
				// Objects are not parented to this one; they are placed in world space at the cell
				// position plus this object's position.
				newColliderObject.transform.position = new Vector3 (currentX + this.transform.position.x, currentY + this.transform.position.y, 0f);
				currentX += unitSize;
			}
			currentY -= unitSize;
			currentX = 0f;
		}
	}

	void GenerateBoxColliderGrid() {
		currentX = 0f;
		currentY = 0f;
		while (currentY > gridHeight) {
			while (currentX < gridWidth) {
				GameObject newColliderObject = new GameObject ("Grid Square");
				newColliderObject.AddComponent<BoxCollider2D> ();
				// Boxes fill whole cells, leaving no gaps between them.
				newColliderObject.GetComponent<BoxCollider2D> ().size = new Vector2 (unitSize, unitSize);
				newColliderObject.GetComponent<BoxCollider2D> ().sharedMaterial = physicsMaterial;
				newColliderObject.layer = layer;
				newColliderObject.AddComponent<ShowColliderBounds> ();
				newColliderObject.transform.position = new Vector3 (currentX + this.transform.position.x, currentY + this.transform.position.y, 0f);
				currentX += unitSize;
			}
			currentY -= unitSize;
			currentX = 0f;
		}
	}

	void GenerateGameObjectGrid() {
		currentX = 0f;
		currentY = 0f;
		while (currentY > gridHeight) {
			while (currentX < gridWidth) {
				// The template's own components are kept; only the layer and the position are
				// overridden.
				GameObject newObject = Instantiate (template);
				newObject.layer = layer;
				newObject.transform.position = new Vector3 (currentX + this.transform.position.x, currentY + this.transform.position.y, 0f);
				currentX += unitSize;
			}
			currentY -= unitSize;
			currentX = 0f;
		}
	}
}
