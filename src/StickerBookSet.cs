/*
 * Holds one section's sticker sprites, background prefab and camera background colour.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu()]
public class StickerBookSet : ScriptableObject
{
	public MainMenuManager.SubMenuSection Section;
	public List<Sprite> Stickers;
	public GameObject Background;
	public Color BackgroundColor;
}
