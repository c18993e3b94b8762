/*
 * Asset that holds a named group of activities in English and Spanish, each with text, a scene
 * name and an intro movie.
 */
using UnityEngine;

[CreateAssetMenu]
public class MenuActivityList : ScriptableObject
{
	public string activityGroupNameEnglish;
	public string activityGroupNameSpanish;
	public MenuActivity[] activities;
}

[System.Serializable]
public class MenuActivity
{
	public string activityName;
	public string activityDescription;
	public string levelName;
	public string introMovie;
}
