/*
 * Counts every 2D trigger entry; on the 30th entry it flattens the button by one unit of y scale,
 * marks it pushed and hides the linked obstacle. The pushed flag makes this happen only once,
 * while later entries still raise the count.
 */
using UnityEngine;

public class WaterButton : MonoBehaviour
{
    public bool pushed;
    public int dropCount;
    public GameObject obstacle;

    // Start is called before the first frame update
    void  Start()
    {
        dropCount = 0;
    }

    private void OnTriggerEnter2D(Collider2D other) 
    {
        dropCount++;
        if (dropCount >= 30 && !pushed)
        {
            Vector3 scale = transform.localScale;
            scale.y -= 1;
            transform.localScale = scale;
            pushed = true;
            removeObstacle(obstacle);
        }
    }

    //hide obstacle
    void removeObstacle(GameObject obstacle)
    {
        obstacle.SetActive(false);
    }
}
