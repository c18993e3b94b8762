/*
 * Builds a pill-shaped background from two end circles and a center box, or from a single circle.
 * In SetSizeAsBar the box width is width minus height, e.g. height 1 and width 4 give a 3-wide box
 * with the circles centered at ±1.5. SetSizeAsCircle hides the right circle and the box.
 */
using UnityEngine;

namespace VELVATIX.Trampoline
{
	public class BarButtonBackground : MonoBehaviour
	{
		public GameObject leftCircle;
		public GameObject rightCircle;
		public GameObject centerBox;
	
		// Use this for initialization
		void Start ()
		{
	
		}
		
		// Update is called once per frame
		void Update ()
		{
	
		}
		
		public void SetSizeAsBar(float theHeight, float theWidth)
		{
			leftCircle.transform.localScale = new Vector3(theHeight,theHeight,theHeight);
			rightCircle.transform.localScale = new Vector3(theHeight,theHeight,theHeight);
			
			float centerWidth = theWidth - theHeight;
			centerBox.transform.localScale = new Vector3(centerWidth,1,theHeight);
			
			leftCircle.transform.localPosition = new Vector3(-centerWidth/2,0,0);
			rightCircle.transform.localPosition = new Vector3(centerWidth/2,0,0);
		}
		
		public void SetSizeAsCircle(float theRadius)
		{
			rightCircle.SetActive(false);
			centerBox.SetActive(false);
			
			leftCircle.transform.localScale = new Vector3(theRadius,theRadius,theRadius);
			leftCircle.transform.localPosition = Vector3.zero;
			
		}		
	}
}
