/*
 * Shows the object for one season at a time and passes the precipitation flag to every attached
 * precipitation group. ChangeSeason first hides all four season objects, then enables the one that
 * matches the season. Any value without its own case falls back to the neutral object.
 */
using UnityEngine;

public class SeasonObjectGroup : MonoBehaviour
{
	public GameObject summerObject;
	public GameObject neutralObject;
	public GameObject winterObject;
	public GameObject iceObject;

	public PrecipitationObjectGroup[] precipitationObjects;

	public void ChangeSeason(WeatherSeason season)
	{
		//clear any currently active seasons and precips
		summerObject.SetActive(false);
		neutralObject.SetActive(false);
		winterObject.SetActive(false);
		iceObject.SetActive(false);

		switch (season)
		{
			case WeatherSeason.SUMMER:
				summerObject.SetActive(true);
				break;
			
			case WeatherSeason.NEUTRAL:
				neutralObject.SetActive(true);
				break;
			
			case WeatherSeason.WINTER:
				winterObject.SetActive(true);
				break;

			case WeatherSeason.ICE:
				iceObject.SetActive(true);
				break;
			
			default:
				neutralObject.SetActive(true);
				break;
		}

	}

	public void ChangePrecipitation(bool precipitationIsOn)
	{
		for (int i = 0; i < precipitationObjects.Length; i++)
		{
			precipitationObjects[i].SetPrecipitationState(precipitationIsOn);
		}
	}
}
