using UnityEngine;

public class WaterwaysLearningScene : MonoBehaviour
{
    public string setupVO;
    public Transform waterTargetPosition;
    public GameObject[] possibleObjects;

    public void SetupScene()
    {
        //no initial setup for the Waterways learning scene
    }
}
