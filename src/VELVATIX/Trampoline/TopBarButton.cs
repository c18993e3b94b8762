/*
 * A top-bar control drawn either as a bar or as a single icon circle. The bar has a left circle
 * holding an icon, a stretched center box, a right circle and a text label. Pressed acts only
 * while the controller is Idle and asks it to push the view matching type; only Supervision_Bar
 * pushes the supervision view. SetSizeAsBar and SetSizeAsCircle lay out the pieces and the
 * BoxCollider from a height, with the button's origin at its left edge.
 */
using UnityEngine;

namespace VELVATIX.Trampoline
{
	public class TopBarButton : Button
	{
		public TextMesh textMesh;
		
		public GameObject iconCircle;
		
		public GameObject leftCircle;
		public GameObject rightCircle;
		public GameObject centerBox;
		
		public Texture2D supervisionIcon;
		public Texture2D gearIcon;
		public Texture2D infoIcon;
		public Texture2D plusIcon;
		
		public TopBarButtonController buttonController;
		
		public TopBarButtonType type;
		
		public override void Pressed ()
		{
			if(buttonController.state == TopBarButtonController.State.Idle)
			{
				if(type == TopBarButtonType.Supervision_Bar)
				{
					buttonController.PushSupervisionView();	
				}
				
				if(type == TopBarButtonType.Settings_Bar || type == TopBarButtonType.Settings_Circle)
				{
					buttonController.PushSettingsView();	
				}
				
				if(type == TopBarButtonType.Parents_Bar || type == TopBarButtonType.Parents_Circle)
				{
					buttonController.PushParentsView();	
				}
				
				if(type == TopBarButtonType.InAppPurchase_Bar || type == TopBarButtonType.InAppPurchase_Circle)
				{
					buttonController.PushInAppPurchaseView();
				}
			}	
		}

		public void SetText(string theText)
		{
			textMesh.text = theText;
		}
		
		/// <summary>
		/// Icon values not matched here leave the current texture unchanged.
		/// </summary>
		public void SetIcon(TopBarButtonSettings.Icon theIcon)
		{
			switch(theIcon)
			{
				case TopBarButtonSettings.Icon.Supervision:
					iconCircle.GetComponent<Renderer>().material.mainTexture = supervisionIcon;
					break;
				case TopBarButtonSettings.Icon.Gear:
					iconCircle.GetComponent<Renderer>().material.mainTexture = gearIcon;
					break;
				case TopBarButtonSettings.Icon.Info:
					iconCircle.GetComponent<Renderer>().material.mainTexture = infoIcon;
					break;
				case TopBarButtonSettings.Icon.Plus:
					iconCircle.GetComponent<Renderer>().material.mainTexture = plusIcon;
					break;
			}
		}
		
		public void SetSizeAsBar(float theHeight, float theWidth)
		{
			leftCircle.transform.localScale = new Vector3(theHeight,theHeight,theHeight);
			rightCircle.transform.localScale = new Vector3(theHeight,theHeight,theHeight);
			iconCircle.transform.localScale = new Vector3(theHeight,theHeight,theHeight);
			
			// For height 1 and width 4 the box is 3 wide and centered at x = 2, the left and icon
			// circles sit at 0.5 and the right circle at 3.5.
			float centerWidth = theWidth - theHeight;
			centerBox.transform.localScale = new Vector3(centerWidth,1,theHeight);
			centerBox.transform.localPosition = new Vector3(centerWidth/2+theHeight/2,0,0.1f);
		
			leftCircle.transform.localPosition = new Vector3(theHeight/2,0,0);
			iconCircle.transform.localPosition = new Vector3(theHeight/2,0,0);
			rightCircle.transform.localPosition = new Vector3(theWidth - theHeight/2,0,0);
			
			// Adjust the text position
			Vector3 textPosition = textMesh.transform.localPosition;
			
			textPosition.x = theHeight;
			
			textMesh.transform.localPosition = textPosition;
			
			// Multiplies the existing size, so calling SetSizeAsBar more than once compounds the
			// text size.
			textMesh.characterSize *= theHeight;
			
			
			
			// Adjust the button
			
			BoxCollider boxCollider = this.gameObject.GetComponent<BoxCollider>();
			
			Vector3 newColliderSize = Vector3.one;
			// The collider is 0.4 wider and half again as tall as the drawn bar, centered at
			// width/2 to match the left-edge origin. For example, width 4 and height 1 give 4.4 by
			// 1.5 centered at x = 2.
			newColliderSize.x = theWidth + 0.4f;
			newColliderSize.y = theHeight * 1.5f;
			newColliderSize.z = 0.1f;
			
			boxCollider.size = newColliderSize;
			boxCollider.center = new Vector3(theWidth/2,0,0);
		}
		
		public void SetSizeAsCircle(float theHeight)
		{
			// Hides the bar parts and the label, leaving the left circle with the icon over it,
			// both centered at height/2.
			rightCircle.SetActive(false);
			centerBox.SetActive(false);
			textMesh.gameObject.SetActive(false);
		
			leftCircle.transform.localScale = new Vector3(theHeight,theHeight,theHeight);
			leftCircle.transform.localPosition = new Vector3(theHeight/2,0,0);
			
			iconCircle.transform.localScale = new Vector3(theHeight,theHeight,theHeight);
			iconCircle.transform.localPosition = new Vector3(theHeight/2,0,0);
			
			BoxCollider boxCollider = this.gameObject.GetComponent<BoxCollider>();
			
			Vector3 newColliderSize = Vector3.one;
			newColliderSize.x = theHeight + 0.4f;
			newColliderSize.y = theHeight * 1.5f;
			newColliderSize.z = 0.1f;
			
			boxCollider.size = newColliderSize;
			boxCollider.center = new Vector3(theHeight/2,0,0);
			
			
		}
	}
}
