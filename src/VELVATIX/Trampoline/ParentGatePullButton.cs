/*
 * When pressed, pulls the linked parents gate after a 0.05 second delay run as a coroutine.
 */
using UnityEngine;
using System.Collections;

namespace VELVATIX.Trampoline
{
	public class ParentGatePullButton : Button
	{
		public ParentsGate parentsGate;
		
		
		public override void Pressed ()
		{
			StartCoroutine(DelayedPull());
		}
		
		IEnumerator DelayedPull()
		{
			yield return new WaitForSeconds(0.05f);
			parentsGate.Pull();
		}
	}
}
