/*
 * Runs a sticker book scene. Start loads the set whose Section matches the static CurrentSection,
 * or the first set if none match, and builds one UI button per sprite. Buttons spawn world-space
 * stickers by click or by an upward drag. Update then picks up, drags and drops stickers with the
 * mouse, and removes a sticker dropped below stickerDestroyHeight while the drawer is open. Two
 * dictionaries tie each live sticker to its button and count stickers per button against
 * MaxStickersPerButton. On back, the camera view is saved as a PNG in persistent data, which
 * LoadImage reads back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class StickerBookManager : MonoBehaviour
{
	/// <summary>
	/// Set in Awake so StickerButton can reach this manager; if several instances wake, the last
	/// one wins.
	/// </summary>
	public static StickerBookManager Instance;

	/// <summary>
	/// Static, so its value survives scene loads; Start reads it to choose which set to load.
	/// </summary>
	public static MainMenuManager.SubMenuSection CurrentSection = MainMenuManager.SubMenuSection.Space;

	public StickerBookSet[] StickerSets;

	public UniversalUIDrawer UIDrawer;

	public RectTransform StickerButtonContainer;
	public RectTransform StickerButtonTemplate;

	private GameObject background;

	public DrawingTool Drawing;
	[SerializeField] private Image defaultDrawingColor;

	public GameObject[] HideFromScreenshot;

	public Camera Camera;
	public Transform StickerContainer;
	public SpriteRenderer StickerTemplate;
	public Sprite AwardSticker;
	public Vector2 StickerPlacementVariation;

	[Range(1, 10)]
	public int MaxStickersPerButton = 2;

	/// <summary>
	/// Maps each live sticker to the button that made it. CreateSticker adds entries, and
	/// destroySticker removes them once the shrink finishes.
	/// </summary>
	private Dictionary<SpriteRenderer, Button> stickerButtons = new Dictionary<SpriteRenderer, Button>();
	/// <summary>
	/// Live sticker count per button. An entry is created on first use and decremented, never
	/// removed, when a sticker is destroyed.
	/// </summary>
	private Dictionary<Button, int> stickerCounts = new Dictionary<Button, int>();

	private SpriteRenderer currentSticker;
	private Vector3 cursorOffset = Vector3.zero;
	/// <summary>
	/// Pre-incremented on each spawn or pickup, so the newest or most recently grabbed sticker
	/// draws above all others.
	/// </summary>
	private int maxOrder = 1;

	// Stickers dropped below this height are removed
	public float stickerDestroyHeight = -1.64f;

	private Button currentStickerButton
	{
		get
		{
			if (currentSticker != null)
			{
				return stickerButtons[currentSticker];
			}

			return null;
		}
	}

	private void Awake()
	{
		Instance = this;
	}

	private void Start()
	{
		StickerBookSet set = StickerSets[0];
		foreach (StickerBookSet testSet in StickerSets)
		{
			if (testSet.Section == CurrentSection)
			{
				set = testSet;
				break;
			}
		}
		LoadSet(set);
		PersistentUI.OnBackPressed += onBack;
		Drawing.SetPenColor(defaultDrawingColor.color);
		UIDrawer.subButtons[0].GetComponent<BigPressyButton>().PressDown();
	}

	private void Update()
	{
		// Release is handled before pickup and drag, so a sticker let go this frame is not moved
		// again by the drag step below.
		if (Input.GetMouseButtonUp(0) && currentSticker != null)
		{
			// OnDrop
			if (currentSticker.transform.position.y < stickerDestroyHeight && UIDrawer.IsOpen)
			{
				// currentSticker is cleared just after this, but the coroutine keeps its own
				// reference to the sticker.
				StartCoroutine(destroySticker(currentSticker));
			}
			else
			{
				// While held, a sticker uses StickerTemplate's sorting layer; it returns to
				// Default once placed.
				currentSticker.sortingLayerName = "Default";
			}
			currentSticker = null;
		}

		// Pick up stickers by clicking on them
		Vector3 mousePosWorld = Camera.ScreenToWorldPoint(Input.mousePosition);
		mousePosWorld.z = 0f;
		if (currentSticker == null && Input.GetMouseButtonDown(0) && !UIDrawer.AreButtonsOpen)
		{
			
			// Of all colliders under the cursor, the one whose transform position is nearest wins.
			// For example, centres 0.3 and 0.8 units away pick the first.
			Collider2D[] pointerOver = Physics2D.OverlapPointAll(mousePosWorld);
			Collider2D closest = null;
			float distance = float.MaxValue;
			for (int i = 0; i < pointerOver.Length; i++)
			{
				var current = pointerOver[i];
				var testDistance = Vector3.Distance(current.transform.position, mousePosWorld);
				if (testDistance < distance)
				{
					distance = testDistance;
					closest = current;
				}
			}

			if (closest != null)
			{
				currentSticker = closest.GetComponent<SpriteRenderer>();
				currentSticker.sortingLayerName = StickerTemplate.sortingLayerName;
				// Keeps the grab point under the cursor. Grabbing 0.5 units left of centre gives
				// an offset of (0.5, 0), so the sticker does not jump to centre.
				cursorOffset = currentSticker.transform.position - mousePosWorld;
				currentSticker.sortingOrder = ++maxOrder;
			}
		}

		// Drag stickers that are being moved
		if (currentSticker != null)
		{
			currentSticker.transform.position = mousePosWorld + cursorOffset;
		}
	}

	// Drawing
	public void PenDown()
	{
		// Resets the tool, then applies the first point at once at the press position.
		Drawing.Reset();
		PenMove();
	}

	public void PenMove()
	{
		Vector3 mousePosWorld = Camera.ScreenToWorldPoint(Input.mousePosition);
		mousePosWorld.z = 0;

		// Pen and eraser are checked separately; the selection methods below enable only one at a
		// time.
		if (Drawing.IsPenEnabled)
		{
			Drawing.MovePen(mousePosWorld);
		}

		if (Drawing.IsEraserEnabled)
		{
			Drawing.MoveEraser(mousePosWorld);
		}
	}

	public void ToggleDrawing()
	{
		// Opening the drawer reselects the default colour and presses the first sub-button, and
		// closing it turns the pen off. The eraser ends up off either way.
		if (UIDrawer.AreButtonsOpen)
		{
			SelectColor(defaultDrawingColor);
			UIDrawer.subButtons[0].GetComponent<BigPressyButton>().PressDown();
			Drawing.SetPenEnabled(true);
		} else {
			Drawing.SetPenEnabled(false);
		}
		Drawing.SetEraserEnabled(false);
	}

	public void SelectColor(Image image)
	{
		Drawing.SetPenEnabled(true);
		Drawing.SetEraserEnabled(false);
		Drawing.SetPenColor(image.color);
		Drawing.Hide();

		// Resets every sub-button except the parent of the chosen colour image, which stays
		// pressed.
		for (int i = 0; i < UIDrawer.subButtons.Length; i++)
		{
			if(UIDrawer.subButtons[i].transform == image.transform.parent)
			{
				continue;
			}

			UIDrawer.subButtons[i].GetComponent<BigPressyButton>().ResetButton(false);
		}
	}

	public void SelectEraser()
	{
		Drawing.SetPenEnabled(false);
		Drawing.SetEraserEnabled(true);
		Drawing.Hide();

		// Resets all but the last sub-button, leaving the last one as it is.
		for (int i = 0; i < UIDrawer.subButtons.Length - 1; i++)
		{
			UIDrawer.subButtons[i].GetComponent<BigPressyButton>().ResetButton(false);
		}
	}

	private IEnumerator destroySticker(SpriteRenderer sticker)
	{
		var stickerButton = stickerButtons[sticker];

		// The count drops at once and the button image is shown again, so the button can spawn
		// again before the shrink finishes.
		stickerCounts[stickerButton]--;

		// Return the sticker to its button
		RectTransform buttonRect = stickerButton.GetComponent<RectTransform>();
		Image buttonImage = stickerButton.transform.GetChild(0).GetComponent<Image>();
		buttonImage.enabled = true;

		// Animate button change shape - needs to be fast so that the container tells it to hide before it finishes
		StartCoroutine(changeSize(buttonRect, buttonRect.sizeDelta, StickerButtonTemplate.sizeDelta));

		// Sticker animate down
		yield return StartCoroutine(scale(sticker.transform, sticker.transform.localScale, Vector3.zero));

		// No longer in use
		stickerButtons.Remove(sticker);

		// Teardown
		Destroy(sticker.gameObject);
	}

	public void LoadSet(StickerBookSet set)
	{
		// Destroy takes effect at the end of the frame, so old buttons still count as children
		// until then.
		for (int i = StickerButtonContainer.childCount - 1; i >= 0; i--)
		{
			Destroy(StickerButtonContainer.GetChild(i).gameObject);
		}

		background = Instantiate(set.Background);
		Camera.backgroundColor = set.BackgroundColor;

		// Clone the template
		StickerButtonTemplate.gameObject.SetActive(true);

		// An extra button with AwardSticker comes first when the PlayerPrefs key "<Section>_Award"
		// is above zero.
		if (PlayerPrefs.GetInt(set.Section.ToString() + "_Award", 0) > 0)
		{
			var award = Instantiate(StickerButtonTemplate, StickerButtonContainer);
			award.GetChild(0).GetComponent<Image>().sprite = AwardSticker;
		}

		for (int i = 0; i < set.Stickers.Count; i++)
		{
			var sticker = set.Stickers[i];
			var instantiated = Instantiate(StickerButtonTemplate, StickerButtonContainer);
			instantiated.GetChild(0).GetComponent<Image>().sprite = sticker;
		}

		// The template is active only while cloning, so the clones start active while the template
		// itself stays hidden.
		StickerButtonTemplate.gameObject.SetActive(false);
	}

	public void OnClickedSticker(Button stickerButton)
	{
		// Random offset within a rectangle
		Vector3 placementOffset = Vector3.zero;
		// CreateSticker uses this offset as an absolute world position. A variation of (1, 0.5)
		// gives x in [-1, 1] and y in [-0.5, 0.5].
		placementOffset.x = Random.Range(-StickerPlacementVariation.x, StickerPlacementVariation.x);
		placementOffset.y = Random.Range(-StickerPlacementVariation.y, StickerPlacementVariation.y);
		SpriteRenderer newSticker = CreateSticker(stickerButton, placementOffset);
		// Null when the button's cap has been reached.
		if (newSticker != null)
		{
			newSticker.sortingLayerName = "Default";
		}
	}

	public bool OnDraggedSticker(PointerEventData pointer)
	{
		// Only mostly upward drags make a sticker. A delta of (2, 5) qualifies, while (5, 2) or
		// (0, -3) return false, so StickerButton forwards the drag to its parents.
		Button stickerButton = pointer.pointerPress.GetComponent<Button>();

		// Drag with upward motion
		if (pointer.delta.y > 0)
		{
			// Detect whether the drag was mostly vertical
			if (Mathf.Abs(pointer.delta.x) < Mathf.Abs(pointer.delta.y))
			{
				// It is in this direction, so override the camera drag and instead make your own sticker
				Vector3 cursorPosition = Camera.ScreenToWorldPoint(pointer.position);
				cursorPosition.z = 0;

				// Setting currentSticker makes Update drag the new sticker straight away, with a
				// zero offset.
				currentSticker = CreateSticker(stickerButton, cursorPosition);

				// Indicate that this event was used, so the drag event is not sent to the scroll view
				pointer.Use();
				return true;
			}
		}

		return false;
	}

	public SpriteRenderer CreateSticker(Button stickerButton, Vector3 startLocation)
	{
		// Track the number of stickers made from this button
		if (!stickerCounts.ContainsKey(stickerButton))
		{
			stickerCounts.Add(stickerButton, 0);
		}

		// Past the cap nothing is made and null is returned.
		if (stickerCounts[stickerButton] < MaxStickersPerButton)
		{
			SpriteRenderer sticker = Instantiate(StickerTemplate, StickerContainer);
			sticker.gameObject.SetActive(true);
			sticker.sortingOrder = ++maxOrder; // But always on top of a new drag
			stickerButtons.Add(sticker, stickerButton);

			// Take the sprite from the button
			Image buttonImage = stickerButton.transform.GetChild(0).GetComponent<Image>();
			sticker.sprite = buttonImage.sprite;

			// Needs a collider for hit testing
			var collider = sticker.gameObject.AddComponent<BoxCollider2D>();
			// The sprite's bounds are in local units, so the collider matches the sprite at any
			// scale.
			collider.size = sticker.sprite.bounds.size;

			sticker.transform.position = startLocation;

			// Remember the new sticker
			stickerCounts[stickerButton]++;

			// At the cap, the button hides its image and shrinks to zero width at its current
			// height. destroySticker later grows it back to the template size.
			if (stickerCounts[stickerButton] == MaxStickersPerButton)
			{
				buttonImage.enabled = false;

				RectTransform buttonRect = stickerButton.GetComponent<RectTransform>();
				StartCoroutine(changeSize(buttonRect, buttonRect.sizeDelta, Vector3.up * buttonRect.sizeDelta.y));
			}

			// A zero offset centres a sticker made under a drag on the cursor.
			cursorOffset = Vector3.zero;

			return sticker;
		}

		return null;
	}

	private IEnumerator scale(Transform obj, Vector3 start, Vector3 end, float time = 0.1f)
	{
		yield return Timer.Create(time, (t) => { obj.transform.localScale = Vector3.Lerp(start, end, t); });
	}

	private IEnumerator changeSize(RectTransform obj, Vector2 start, Vector2 end, float time = 0.3f)
	{
		yield return Timer.Create(time, (t) =>
		{
			var size = Vector2.Lerp(start, end, t);
			obj.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, size.x);
			obj.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, size.y);
		});
	}

	private void onBack()
	{
		// Unsubscribes first, so a second back press cannot start another save.
		PersistentUI.OnBackPressed -= onBack;
		StartCoroutine(SaveImage());
	}

	public IEnumerator SaveImage()
	{
		foreach (var g in HideFromScreenshot)
		{
			g.SetActive(false);
		}
		if (PersistentUI.Instance != null)
		{
			PersistentUI.Instance.gameObject.SetActive(false);
		}
		// Waiting for the end of the frame lets ReadPixels read a frame rendered without the
		// hidden objects.
		yield return new WaitForEndOfFrame();

		// The texture is screen-sized, but only the camera's pixelRect is read into it, starting
		// at its bottom-left corner.
		Texture2D tex = new Texture2D(Screen.width, Screen.height);
		tex.ReadPixels(Camera.pixelRect, 0, 0);
		System.IO.File.WriteAllBytes(GetImagePath(), tex.EncodeToPNG());
		Destroy(tex);

		foreach (var g in HideFromScreenshot)
		{
			g.SetActive(true);
		}
		if (PersistentUI.Instance != null)
		{
			PersistentUI.Instance.gameObject.SetActive(true);
		}
	}

	public static string GetImagePath()
	{
		return Application.persistentDataPath + "/stickerbook.png";
	}

	public static Texture2D LoadImage()
	{
		if (System.IO.File.Exists(GetImagePath()))
		{
			byte[] bytes = System.IO.File.ReadAllBytes(GetImagePath());
			// A 1x1 placeholder; Texture2D.LoadImage resizes it to the PNG's dimensions.
			Texture2D tex = new Texture2D(1, 1);
			tex.LoadImage(bytes);
			tex.Apply();
			return tex;
		}
		return null;
	}
}
