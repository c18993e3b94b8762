/*
 * Pushes overlapping objects that carry this same component away from each other, spreading the
 * work over frames. Scoot moves an object and sets its scooting flag. On the next Update, that
 * object polls its collider for overlaps and scoots each overlapped neighbour in turn. The chain
 * ends when an object finds no more overlaps. didScootThisFrame stops a neighbour from being
 * pushed twice in one frame and is cleared at the end of every Update.
 */
using UnityEngine;

public class ScootOverlappingObjects : MonoBehaviour
{
    [Tooltip("Maximum distance this object can be pushed every frame update. Set to 0 to make object immovable.")]
    public float maxScootDistancePerFrame = 0.2f;

	public bool scootX = true;
	public bool scootY = true;

    private bool scooting = false;
    private bool didScootThisFrame = false;

    public bool useConstraints = false;
   
    public Vector2 bottomLeft;
    public Vector2 topRight;
        
    private float xPos = 0;
    private float yPos = 0;

    private Collider2D overlapTestCollider;

    private int numberOfOverlaps = 0;
    public ContactFilter2D contactFilter;
    /// <summary>
    /// Sets the size of the results array; OverlapCollider never reports more than this many
    /// overlaps per poll.
    /// </summary>
    public int maxResultsToCheck;
    Collider2D[] overlapResults;

    void Start()
    {
        // pre-allocate array, to avoid GC hitches.
        overlapResults = new Collider2D[maxResultsToCheck];
        overlapTestCollider = GetComponent<Collider2D>();

        if (overlapTestCollider == null)
        {
            Debug.LogWarning("Could not find collider to use as test - disabling component");
            this.enabled = false;
        }
    }


    void Update()
    {
        // Because the overlap checking only occurs when you begin a scoot, 
        // and any given scoot leads to another possible overlap check all the way down the chain, 
        // this guarantees we only perform the polling when necessary,
        // because the number of ScootOne items moving around at once is very low.
        if (scooting)
        {
            // The count goes into a field, so CheckForOverlap only reads the results from the
            // latest poll.
            numberOfOverlaps = overlapTestCollider.OverlapCollider(contactFilter, overlapResults);
            CheckForOverlap();
        }

        didScootThisFrame = false;
    }


    public void TriggerNewOverlapCheck()
    {
        scooting = true;
    }

    public void CheckForOverlap()
    {
        bool overlapFound = false;

        for (int i = 0; i < numberOfOverlaps; i++)
        {
            // Overlapped colliders without this component are ignored and do not keep the chain
            // going.
            ScootOverlappingObjects otherScoot = overlapResults [i].GetComponent<ScootOverlappingObjects>();

            if (otherScoot != null)
            {
                overlapFound = true;

                if (!otherScoot.didScootThisFrame)
                {
                    // The random target is near this object, with the neighbour's own limit as the
                    // range. Scoot then moves the neighbour away from that point.
                    float randomX = this.transform.position.x + Random.Range(-otherScoot.maxScootDistancePerFrame, otherScoot.maxScootDistancePerFrame);
                    float randomY = this.transform.position.y + Random.Range(-otherScoot.maxScootDistancePerFrame, otherScoot.maxScootDistancePerFrame);
                    Vector2 randomScootPos = new Vector2(randomX, randomY);

						// The axis locks are read from this object's flags. A locked axis keeps
						// the neighbour's current coordinate. If both flags are false, only the X
						// branch runs.
						if (scootX == false)
						{
							randomScootPos = new Vector2 (otherScoot.transform.position.x, randomScootPos.y);
						} else if (scootY == false){
							randomScootPos = new Vector2 (randomScootPos.x, otherScoot.transform.position.y);
						}

                    otherScoot.Scoot(randomScootPos);
                }
            }
        }

        // Polling goes on while any scootable overlap remains and stops once none is found.
        scooting = overlapFound;
    }

    public void Scoot(Vector2 targetPos)
    {
        didScootThisFrame = true;

        if (maxScootDistancePerFrame > 0)
        {
            // A negative maxDistanceDelta makes MoveTowards move away from targetPos. With a limit
            // of 0.2, the object moves 0.2 units directly away from it.
            Vector2 scootPos = Vector2.MoveTowards(this.transform.position, targetPos, -maxScootDistancePerFrame);
            xPos = scootPos.x;
            yPos = scootPos.y;

            // The clamp keeps the position inside the box from bottomLeft to topRight. Min is
            // applied before Max, so if the box is inverted, bottomLeft wins.
            if (useConstraints)
            {
                xPos = Mathf.Min(xPos, topRight.x);
                xPos = Mathf.Max(xPos, bottomLeft.x);

                yPos = Mathf.Min(yPos, topRight.y);
                yPos = Mathf.Max(yPos, bottomLeft.y);
            }

            this.transform.position = new Vector2(xPos, yPos);
        }

        // Even an immovable object, with a limit of 0, is marked for a check, so the push passes
        // on through it.
        TriggerNewOverlapCheck();
    }   
        
}
