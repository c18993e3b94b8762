/*
 * Data holders: an asset, creatable from the editor's Create menu, listing parent activities with
 * name, description, age range and a favorite flag, and a plain title paired with a non-null list
 * of body text blocks.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class ParentActivityList : ScriptableObject
{
    public List<ParentActivity> activities;
}

[System.Serializable]
public class ParentActivity
{
    public string activityName;
    public string activityDescription;
    public ParentActivityAge ageRange;
    public bool favorited;
}

public class ActivityData
{
    public string title;
    public List<string> bodyBlocks = new List<string>();
}
