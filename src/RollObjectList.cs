/*
 * Asset of roll objects, each with a prefab, an icon, an inclusive target range and a slides flag.
 */
using UnityEngine;

[CreateAssetMenu]
public class RollObjectList : ScriptableObject
{
    public RollObject[] rollObjects;
}

[System.Serializable]
public class RollObject
{
    public GameObject physicsObject;
    public Sprite icon;
    public int minTarget;
    public int maxTarget;
    public bool slides;
}
