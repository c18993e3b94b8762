/*
 * Button subclass carrying a display object and a pressed texture, overriding Pressed.
 */
using UnityEngine;

namespace VELVATIX.Trampoline
{
	public class StationListItem : Button
	{
		public GameObject displayObject;
		public Texture2D pressedTexture;
		private bool hasBeenPressed = false;
		
		public override void Pressed()
		{
		}
	}
}
