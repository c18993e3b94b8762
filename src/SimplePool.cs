/*
 * Reuses objects instead of making and destroying them: Spawn takes an inactive instance of the
 * prefab (or instantiates one) and returns it active at the given place; Despawn puts a pooled
 * instance back, inactive, and destroys an object that did not come from the pool.
 */
using System.Collections.Generic;
using UnityEngine;

public static class SimplePool {

	static Dictionary<GameObject, Stack<GameObject>> inactive = new Dictionary<GameObject, Stack<GameObject>>();
	static Dictionary<GameObject, GameObject> prefabOf = new Dictionary<GameObject, GameObject>();

	public static GameObject Spawn (GameObject prefab, Vector3 position, Quaternion rotation) {
		Stack<GameObject> stack;
		if (!inactive.TryGetValue(prefab, out stack)) {
			stack = inactive[prefab] = new Stack<GameObject>();
		}
		GameObject obj = null;
		// Instances destroyed elsewhere (a scene load) compare equal to null and are dropped.
		while (obj == null && stack.Count > 0) {
			obj = stack.Pop();
		}
		if (obj == null) {
			obj = Object.Instantiate(prefab, position, rotation);
			prefabOf[obj] = prefab;
		}
		obj.transform.position = position;
		obj.transform.rotation = rotation;
		obj.SetActive(true);
		return obj;
	}

	public static void Despawn (GameObject obj) {
		GameObject prefab;
		if (!prefabOf.TryGetValue(obj, out prefab)) {
			Object.Destroy(obj);
			return;
		}
		if (inactive[prefab].Contains(obj)) return;
		obj.SetActive(false);
		inactive[prefab].Push(obj);
	}
}
