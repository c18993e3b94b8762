/*
 * Lays out an app icon tile. SetIconSize places the icon, name text, description text, shadow,
 * badge and collider from one size, and the texture setters fill the icon and the badge. The badge
 * stays hidden from Awake until SetBadgeTexture supplies a texture. AddDescription or
 * RemoveDescription keeps one name mesh by destroying the others. SetName writes to whichever mesh
 * useDescription points at, so AddDescription must come before SetName when descriptions are used.
 */
using UnityEngine;

namespace VELVATIX.Trampoline
{
	public class AppIconView : MonoBehaviour
	{
		public GameObject iconObject;
		public GameObject shadowObject;
		public GameObject badgeObject;

		public TextMesh nameTextMesh;
		public TextMesh boldNameTextMesh;
		public TextMesh descriptionTextMesh;

		/// <summary>
		/// Set only by AddDescription. While it is false, SetName writes to nameTextMesh, which
		/// AddDescription destroys.
		/// </summary>
		private bool useDescription;		
		public float nameXPosition;
		public float descriptionYPosition;

		void Awake()
		{
			badgeObject.SetActive(false);
		}
		
		public void SetIconTexture(Texture2D theTexture)
		{
			iconObject.GetComponent<Renderer>().material.mainTexture = theTexture;
		}
	
		public void SetBadgeTexture(Texture2D theTexture)
		{
			badgeObject.SetActive(true);
			badgeObject.GetComponent<Renderer>().material.mainTexture = theTexture;
		}
		
		public void SetIconSize(float theSize)
		{
			iconObject.transform.localScale = new Vector3(theSize,theSize,theSize);
			
			nameTextMesh.gameObject.transform.localPosition = new Vector3(nameXPosition,-theSize-0.2f,0);
			boldNameTextMesh.gameObject.transform.localPosition = new Vector3(nameXPosition,-theSize-0.2f,0);
			descriptionTextMesh.gameObject.transform.localPosition = new Vector3(nameXPosition,-theSize+descriptionYPosition,0);
			
			shadowObject.transform.localPosition = new Vector3(0,-(theSize/2),1);
			// Multiplies the existing scale, so calling SetIconSize twice compounds the shadow
			// size.
			shadowObject.transform.localScale *= theSize;
			
			float badgeSize = theSize*0.45f;
			
			badgeObject.transform.localScale = new Vector3(badgeSize,badgeSize,badgeSize);
			
			Vector3 badgePosition = Vector3.zero;
			
			// For a size of 1.2 the badge sits at x = -0.6 + 0.1 = -0.5 and y = -0.1, with z = -1
			// against the icon's 0.
			badgePosition.x = -(theSize/2.0f) + (theSize/12.0f);
			badgePosition.y = -(theSize/12.0f);
			badgePosition.z = -1;
			
			badgeObject.transform.localPosition = badgePosition;
			
			BoxCollider boxCollider = this.gameObject.GetComponent<BoxCollider>();
			
			Vector3 newColliderSize = boxCollider.size;
			newColliderSize.x = theSize;
			newColliderSize.y = theSize;
			boxCollider.size = newColliderSize;
			
			Vector3 newColliderCenter = boxCollider.center;
			
			newColliderCenter.y = -(theSize/2);
			boxCollider.center = newColliderCenter;
			
		}
		
		public void SetNameTextSize(float theSize)
		{
			nameTextMesh.characterSize = theSize;
			boldNameTextMesh.characterSize = theSize;
		}
		
		public void SetDescriptionTextSize(float theSize)
		{
			descriptionTextMesh.characterSize = theSize;
		}
		
		public void RemoveDescription()
		{
			Destroy(descriptionTextMesh.gameObject);
			
			Destroy(boldNameTextMesh.gameObject);
		}
		
		public void AddDescription()
		{
			useDescription = true;
			Destroy(nameTextMesh.gameObject);
		}
		
		public void SetName(string theText)
		{
			if(useDescription)
			{
				boldNameTextMesh.text = theText;
			}
			else
			{
				nameTextMesh.text = theText;
			}
		}
	}
}
