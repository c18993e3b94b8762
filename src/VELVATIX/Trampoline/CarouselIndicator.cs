/*
 * Swaps the renderer material on meshObject between onMaterial and offMaterial to mark whether its
 * panel is current.
 */
using UnityEngine;

namespace VELVATIX.Trampoline
{
	public class CarouselIndicator : MonoBehaviour
	{
		public GameObject meshObject;
		public Material onMaterial;
		public Material offMaterial;

		public void HighlightOn()
		{
			meshObject.GetComponent<Renderer>().material = onMaterial;
		}

		public void HighlightOff()
		{
			meshObject.GetComponent<Renderer>().material = offMaterial;
		}
	}
}
