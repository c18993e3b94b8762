using UnityEngine;

namespace Water2DTool {
	[RequireComponent(typeof (PlatformerCharacter2D))]
	public class Platformer2DUserControl : MonoBehaviour
	{
		PlatformerCharacter2D m_Character;
		bool m_Jump;


		void Awake()
		{
			m_Character = GetComponent<PlatformerCharacter2D>();
		}


		void Update()
		{
			if (!m_Jump)
			{
				// Read the jump input in Update so button presses aren't missed.
				m_Jump = Input.GetKeyDown(KeyCode.Space);
			}
		}


		void FixedUpdate()
		{
			// Read the inputs.
			float h = Input.GetAxis("Horizontal");
			// Pass all parameters to the character control script.
			m_Character.Move(h, false, m_Jump);
			m_Jump = false;
		}
	}
}
