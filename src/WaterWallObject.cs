/*
 * Places a draggable object either at the pointer or at a random point inside its drag bounds,
 * then asks its overlap component to check overlaps again. It can also reset a linked bucket's
 * water level and emit particles at its own position.
 */
using UnityEngine;

public class WaterWallObject : MonoBehaviour
{
    private TouchDrag dragScript;
    private ScootOverlappingObjects scootScript;
    public Bucket bucketController;

    [Header("Particles")]    
    public ParticleSystem particleEffect;
    public int particleCount;

    // Start is called before the first frame update
    void Start()
    {
        dragScript = GetComponent<TouchDrag>();
        scootScript = GetComponent<ScootOverlappingObjects>();
    }

    public TouchDrag DragScript
    {
        get { return dragScript; }
    }

    public void Place(bool usePointerPosition = true)
    {
        //if the scripts are null, get them now
        //(this can happen when the object is placed via PoolItem instead of the tray button)
        if (dragScript == null)
        {
            dragScript = GetComponent<TouchDrag>();
            scootScript = GetComponent<ScootOverlappingObjects>();
        }

        Vector3 originPosition = dragScript.GetWorldPosition();

        if (usePointerPosition)
        {
            dragScript.PlaceAtPointer();
		}
        else
        {
            // The random point is drawn inside the rectangle between the drag script's bottomLeft
            // and topRight corners.
            float targetY = Random.Range(dragScript.bottomLeft.y, dragScript.topRight.y);
            float targetX = Random.Range(dragScript.bottomLeft.x, dragScript.topRight.x);
            this.transform.position = new Vector2(targetX, targetY);
        }

        // The overlap check runs after both placement paths, so the check always uses the new
        // position.
        scootScript.TriggerNewOverlapCheck();
    }

    public void ResetObject()
    {
        if (bucketController != null)
            bucketController.ResetWaterLevel();
    }

	public void PlayParticleEffect()
	{
        if (particleEffect == null)
        {
            return;
        }

		// The particle system is moved onto this object before emitting, so the burst appears
		// here.
		particleEffect.transform.position = this.transform.position;
		particleEffect.Emit(particleCount);
	}

}
