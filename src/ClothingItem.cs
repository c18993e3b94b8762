/*
 * A Gear Up clothing item: where it is worn, its picture and animation name, and the weather it
 * suits.
 */
using UnityEngine;

[CreateAssetMenu]
public class ClothingItem : ScriptableObject {
	public enum ItemType { HEAD, BODY, FEET }
	public ItemType type;
	public Sprite itemSprite;
	public string itemName;
	public bool cold;
	public bool hot;
	public bool rain;
}
