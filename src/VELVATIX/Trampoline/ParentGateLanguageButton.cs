/*
 * When pressed, toggles the language of the linked parents gate.
 */
using UnityEngine;

namespace VELVATIX.Trampoline
{
	public class ParentGateLanguageButton : Button
	{
		public ParentsGate parentsGate;
		
		public override void Pressed ()
		{
			parentsGate.ToggleLanguage();
		}
		
	}
}
