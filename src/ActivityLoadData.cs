/*
 * Editor-creatable asset holding a scene name and a scene movie name.
 */
using UnityEngine;

[CreateAssetMenu()]
public class ActivityLoadData : ScriptableObject {
	
	public string sceneName;
	public string sceneMovie;
	
}
