/*
 * Holds the location fields, station list and completion flags that JSONToData fills and other
 * code reads. hasFinishedPopulatingStations and whiteLogoURL are read-only aliases of
 * hasFinishedPopulatingData and imageURL.
 */
using UnityEngine;
using System;

namespace VELVATIX.Trampoline
{
	public class LocalizationData : MonoBehaviour 
	{
		#region Public Variables
		//Callsigns
		public bool hasFinishedPopulatingCallsigns;
		//Station Information
		public bool hasFinishedPopulatingStations { get { return hasFinishedPopulatingData; } }
        //Station Texture Download
        public bool hasDownloadedStationTexture;
        //Both
        public bool hasFinishedPopulatingData;
		public string country;
		public string state;
		public string zipcode;
		
		/// <summary>
		/// Serializable lets Unity show and save the stations list on this component.
		/// </summary>
		[Serializable]
		public class StationInfo
		{
			public string callSign;
			public string fullCommonName;
			public string whiteLogoURL { get { return imageURL; } }
			public string colorLogoURL;
			public string donateURL;
			public string tvssURL;
            public string callLetters;
            public string imageURL;
		}
		public System.Collections.Generic.List<StationInfo> stations;
		#endregion

        public GameObject stationLogoObject;
	}
}
