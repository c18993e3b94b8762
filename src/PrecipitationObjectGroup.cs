/*
 * Shows exactly one of two linked objects: the rainy one when precipitation is on, otherwise the
 * sunny one.
 */
using UnityEngine;

public class PrecipitationObjectGroup : MonoBehaviour
{
	public GameObject sunnyObject;
	public GameObject rainyObject;

	public void SetPrecipitationState(bool precipitationIsOn)
	{
		if (precipitationIsOn)
		{
			sunnyObject.SetActive(false);
			rainyObject.SetActive(true);
		}

		else
		{
			sunnyObject.SetActive(true);
			rainyObject.SetActive(false);
		}
	}
}
