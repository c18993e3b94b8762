/*
 * Moves the object once at Start to x = -(UICamera.aspectRatioRaw times the current
 * orthographicSize), e.g. 1.5 and 5 give -7.5. OnlyRight and BottomRight mirror that to +7.5, and
 * BottomRight also sets y to -orthographicSize.
 */
using UnityEngine;

namespace VELVATIX.Trampoline
{
	public class Anchor : MonoBehaviour
	{
		public enum Type { OnlyLeft, OnlyRight, BottomRight }
		public Type type;
	
		// Use this for initialization
		void Start ()
		{
			Vector3 thePosition = transform.position;

			thePosition.x = -UICamera.aspectRatioRaw * ScreenSettings.currentSettings.orthographicSize;

			// Handle right and bottom anchors
			if(type == Type.OnlyRight)
			{
				thePosition.x = -thePosition.x;
			}
			else if(type == Type.BottomRight)
			{
				thePosition.x = -thePosition.x;
				thePosition.y = -ScreenSettings.currentSettings.orthographicSize;
			}

			transform.position = thePosition;
	
		}
		
	}
}
