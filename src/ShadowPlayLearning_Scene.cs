using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ShadowPlayLearning_Scene : MonoBehaviour
{
	public string sceneName;

	// The color of these objects changes based on when it is
	public SpriteRenderer[] TintableObjects;

	// The size of these objects changes based on sunlight angle
	public SpriteRenderer[] Shadows;

	// UI objects to re-parent
	public Transform UIObjectParent;

	// The top-level "scene" objects are enabled/disabled on a per-scene basis
	public GameObject[] SceneObjects;

	// We don't allow UI to be owned by these scenes, so we take ownership at runtime and return it later
	[HideInInspector]
	public List<GameObject> UIObjects;

	private Tween moveTween;
	private Vector3 initialPosition;
	private Vector3 leftPos;
	private Vector3 rightPos;

	public float offScreenDistance = 12.8f;

	private void Awake()
	{
		UIObjects = new List<GameObject>();
		foreach (Transform child in UIObjectParent)
		{
			UIObjects.Add(child.gameObject);
		}
		initialPosition = transform.position;
		rightPos = new Vector3(initialPosition.x + offScreenDistance, initialPosition.y, initialPosition.z);
		leftPos = new Vector3(initialPosition.x - offScreenDistance, initialPosition.y, initialPosition.z);
		transform.position = rightPos;
	}

	public void UpdateObjects(Color environmentColor)
	{
		for (int i = 0; i < TintableObjects.Length; i++)
		{
			var o = TintableObjects[i];
			o.color = environmentColor;
		}
	}

	public void UpdateShadows(float shadowLength)
	{
		for (int i = 0; i < Shadows.Length; i++)
		{
			var o = Shadows[i];
			o.transform.localScale = new Vector3(o.transform.localScale.x, shadowLength, 1f);
		}
	}

	public void ResetSceneObjects()
	{
		for(int i = 0; i < SceneObjects.Length; i++)
		{
			SceneObjects[i].SetActive(false);
		}
	}

	public void ResetUIObjects()
	{
		for (int i = 0; i < UIObjects.Count; i++)
		{
			UIObjects[i].SetActive(true);
			UIObjects[i].transform.SetParent(UIObjectParent, false);
		}
	}

	public void AddUIObjects(Transform container)
	{
		for (int i = 0; i < UIObjects.Count; i++)
		{
			UIObjects[i].transform.SetParent(container, false);
		}
	}

	public void SceneEnter(float duration = 0.7f)
	{
		if (moveTween != null)
			moveTween.Complete();

		transform.position = rightPos;
		moveTween = transform.DOMove(initialPosition, duration);
	}

	public void SceneExit(float duration = 0.7f)
	{
		if (moveTween != null)
			moveTween.Complete();

		transform.position = initialPosition;
		moveTween = transform.DOMove(leftPos, duration);
	}
}
