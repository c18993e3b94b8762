/*
 * Turns a mouse drag into a chain of flow zones. Each time the pointer gets segmentLength from the
 * last anchor, it spawns segmentTemplate at the midpoint with a square BoxCollider2D, points its
 * AreaEffector2D along the drag, and makes the pointer the new anchor. Releasing the button adds
 * one shorter final segment.
 */
using UnityEngine;

public class CreateFlowForce : MonoBehaviour {

    public GameObject segmentTemplate;

    public float segmentLength = 0.5f;
    Vector2 startPosition = Vector2.zero;
    float currentSegmentLength;
    Vector2 lastMousePos = Vector2.zero;
    Vector2 currentPosition = Vector2.zero;

    bool isDrawing;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (Input.GetMouseButtonDown(0)) {
            isDrawing = true;
            StartDraw();
        }
        else if (Input.GetMouseButtonUp(0)) {
            isDrawing = false;
            EndDraw();
        }

        if (isDrawing) {
            lastMousePos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
            currentPosition = Camera.main.ScreenToWorldPoint(lastMousePos);
            currentSegmentLength = Vector2.Distance(startPosition, currentPosition);
            if (currentSegmentLength >= segmentLength) {
                MakeSegment();
            }
        }
	}

    void StartDraw() {
        lastMousePos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        currentPosition = Camera.main.ScreenToWorldPoint(lastMousePos);
        startPosition = currentPosition;
        currentSegmentLength = 0;
    }

    void EndDraw() {
        // StartDraw zeroes this after each segment, so a final one is only made if the pointer has
        // moved since then.
        if (currentSegmentLength > 0) {
            MakeSegment();
        }
    }

    void MakeSegment() {
        Vector2 midPoint = Vector2.Lerp(startPosition, currentPosition, 0.5f);

        // The square's side is the larger of the horizontal and vertical spans, so a drag from
        // (0,0) to (0.4,0.3) gives side 0.4 centred at (0.2,0.15).
        float width = Mathf.Abs(startPosition.x - currentPosition.x);
        float height = Mathf.Abs(startPosition.y - currentPosition.y);
        float side = Mathf.Max(width, height);

        GameObject instance = Instantiate(segmentTemplate, midPoint, Quaternion.identity);
        BoxCollider2D bc = instance.GetComponent<BoxCollider2D>();
        bc.size = new Vector2(side, side);
        AreaEffector2D ae = instance.GetComponent<AreaEffector2D>();

        float angle = SignedAngle(Vector2.zero, currentPosition - startPosition);
        // SignedAngle returns minus the drag direction, so negating it yields that direction in
        // degrees; (0.4,0.3) gives about 36.87.
        angle = -angle;
        ae.forceAngle = angle;

        StartDraw();
    }

    float SignedAngle(Vector2 vectorA, Vector2 vectorB) {
        float angle = (Mathf.Atan2(vectorA.normalized.y, vectorA.normalized.y) - Mathf.Atan2(vectorB.normalized.y, vectorB.normalized.x)) * Mathf.Rad2Deg;
        return angle;
    }
}
