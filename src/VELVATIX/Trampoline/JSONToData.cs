/*
 * Parses JSON text into two shared data components: station lists for LocalizationData, and view
 * blocks and colors for MoreAppsData. The more-apps path reads the root colors first, then walks
 * the "blocks" array and sends each block by its type to a parser that fills it and appends it to
 * viewBlocks. The two attribute helpers catch lookup errors and set a broken flag, and that flag
 * decides whether the more-apps data is marked finished. Each localization method replaces the
 * station list and then raises a completion flag that other code can poll.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using System;

namespace VELVATIX.Trampoline
{
	public class JSONToData : MonoBehaviour 
	{
		#region InspectorVariables
		public MoreAppsData moreAppsData;
		public LocalizationData localizationData;
		
		#endregion
		
		
		#region Variables
		/// <summary>
		/// Set by either attribute helper on any lookup exception and not reset anywhere in this
		/// class, so one failure keeps every later more-apps parse from marking the data finished.
		/// </summary>
		private bool moreAppsDataIsBroken = false;
		#endregion
		
		
		#region public Methods
	    /// <summary>
	    /// Builds one StationInfo per entry of "stations", taking only the first element of each
	    /// inner array as the call letters; empty inner arrays are skipped.
	    /// </summary>
	    public void CreateLocalizationDataFromJSONString(string theJSONString)
	{
		localizationData.stations = new System.Collections.Generic.List<LocalizationData.StationInfo>();
		
		JSONNode node = JSON.Parse(theJSONString);
        localizationData.country = (string)node["country"];
        localizationData.state = (string)node["state"];
        localizationData.zipcode = (string)node["zipcode"];

        Debug.Log(node["stations"]);
        
		IEnumerable<JSONNode> arrayChildren = node["stations"].Children;
		
		
		foreach(JSONNode child in arrayChildren)
		{
			JSONArray childArray = child.AsArray;
			if(childArray.Count > 0)
			{
				LocalizationData.StationInfo tempStationInfo = new LocalizationData.StationInfo();
				tempStationInfo.callLetters =  childArray[0].Value;
                // Call letters are upper-cased for the image file name, so "abcd" becomes
                // "ABCD.png".
                tempStationInfo.imageURL = "http://images.stations.example/station-images/apps/" + tempStationInfo.callLetters.ToUpper() + ".png";
				localizationData.stations.Add(tempStationInfo);
			}
		}
		// Set last, so a poller only sees the flag after the list and the location fields are
		// filled.
		localizationData.hasFinishedPopulatingData = true;
	}
		
        /// <summary>
        /// Same walk as the method above, but it stores the first element as callSign, builds no
        /// image URL and raises the call-sign flag instead.
        /// </summary>
        public void CreateLocalizationDataFromAutoJSONString(string theJSONString)
        {
            localizationData.stations = new System.Collections.Generic.List<LocalizationData.StationInfo>();

            JSONNode node = JSON.Parse(theJSONString);
            localizationData.country = (string)node["country"];
            localizationData.state = (string)node["state"];
            localizationData.zipcode = (string)node["zipcode"];

            IEnumerable<JSONNode> arrayChildren = node["stations"].Children;
            foreach (JSONNode child in arrayChildren)
            {
                JSONArray childArray = child.AsArray;
                if (childArray.Count > 0)
                {
                    LocalizationData.StationInfo tempStationInfo = new LocalizationData.StationInfo();
                    tempStationInfo.callSign = childArray[0].Value;
                    localizationData.stations.Add(tempStationInfo);
                }
            }
            localizationData.hasFinishedPopulatingCallsigns = true;
        }

        /// <summary>
        /// Fills only the station call signs; country, state and zipcode keep whatever values they
        /// held before.
        /// </summary>
        public void CreateLocalizationDataFromZipcodeJSONString(string theJSONString)
        {
            localizationData.stations = new System.Collections.Generic.List<LocalizationData.StationInfo>();

            JSONNode node = JSON.Parse(theJSONString);

            IEnumerable<JSONNode> arrayChildren = node["stations"].Children;
            foreach (JSONNode child in arrayChildren)
            {
                JSONArray childArray = child.AsArray;
                if (childArray.Count > 0)
                {
                    LocalizationData.StationInfo tempStationInfo = new LocalizationData.StationInfo();
                    tempStationInfo.callSign = childArray[0].Value;
                    localizationData.stations.Add(tempStationInfo);
                }
            }
            localizationData.hasFinishedPopulatingCallsigns = true;

            Debug.Log(localizationData.stations);
        }

        public void parseStationManagerDataFromJSONString(string theJSONString)
        {
            try
            {
                JSONNode node = JSON.Parse(theJSONString);
            }
            catch { Debug.Log("String is not JSON"); }
        }

		/// <summary>
		/// The list is replaced before parsing, so text that is not JSON, or a result with no
		/// "blocks" array, leaves the method with an empty list and no finished flag.
		/// </summary>
		public void CreateMoreAppsDataFromJSONString(string theJSONString)
		{  
			//Instantiate an array to store all instances of our ViewBlock class
			moreAppsData.viewBlocks = new System.Collections.Generic.List<MoreAppsViewBlock>();
			
			JSONNode node;
            try
            {
                //Parse the string and store JSONNodes in our node container class
                node = JSON.Parse(theJSONString);
            }
            catch { Debug.Log("String is not JSON"); return; }
			
			//Global More Apps Button Data
			moreAppsData.moreAppsButtonImageURL = AttributeFromJSONNode(node, "more_apps_icon_image");
			moreAppsData.moreAppsButtonBadgeURL = AttributeFromJSONNode(node, "more_apps_badge_image");
			
			// An exception from the hex conversion, such as a color string shorter than six
			// characters, is not caught here and ends the method before any block is parsed.
			moreAppsData.headerColor = HexToColor.ColorFromHexString( AttributeFromJSONNode(node, "header_color") );
			moreAppsData.backgroundColor = HexToColor.ColorFromHexString( AttributeFromJSONNode(node, "background_color") );
			moreAppsData.panelTitleColor = HexToColor.ColorFromHexString( AttributeFromJSONNode(node, "panel_title_color") );
			
			//Blocks Data
			JSONArray dataRoot = ArrayAttributeFromJSONNode(node, "blocks");
            //stop here if the blocks dont exist
            if (dataRoot == null) { return; }

			//we need to call a method for each type of block we create
			foreach(JSONNode block in dataRoot)
			{
				string blockType = AttributeFromJSONNode(block, "type");
				
				MoreAppsViewBlock tempData = new MoreAppsViewBlock();
				tempData.SetTypeFromString(blockType);
				
				// A block whose type falls to the default case gets no parser and is never added
				// to viewBlocks.
				switch(tempData.type)
				{
					case MoreAppsViewBlock.Type.LargeFeature:
						ParseMoreAppsFeatureBlock(block, tempData);
						
						break;
					case MoreAppsViewBlock.Type.SplitFeature:
						ParseMoreAppsSplitFeatureBlock(block, tempData);
						
						break;
					// All three panel layouts share one parser; the stored type is the only thing
					// that sets them apart here.
					case MoreAppsViewBlock.Type.PanelSingleRow:
						ParseMoreAppsListBlock(block, tempData);
						
						break;
					case MoreAppsViewBlock.Type.PanelPreferTwoRows:
						ParseMoreAppsListBlock(block, tempData);
						
						break;
					case MoreAppsViewBlock.Type.PanelLargeIcons:
						ParseMoreAppsListBlock(block, tempData);
						
						break;
					default:
						break;
				}
			}
			
			if(!moreAppsDataIsBroken) { moreAppsData.hasFinishedPopulatingData = true; }
			
			// Indexes are assigned after all blocks are added, so they follow list positions
			// rather than JSON positions: for blocks [LargeFeature, unknown, SplitFeature], the
			// two kept blocks get 0 and 1.
			for(int i = 0; i < moreAppsData.viewBlocks.Count; i++)
			{
				moreAppsData.viewBlocks[i].index = i;	
			}
		}
		#endregion

		
		#region Parsing Methods
		/// <summary>
		/// Reads the image, link, button text and button color of a large feature block and appends
		/// it; a bad button color throws out of the whole parse.
		/// </summary>
		private void ParseMoreAppsFeatureBlock(JSONNode theNode, MoreAppsViewBlock theViewBlock)
		{
			theViewBlock.featureImageURL = AttributeFromJSONNode(theNode, "image");
			theViewBlock.featureLinkURL = AttributeFromJSONNode(theNode, "link");
			
			theViewBlock.featureButtonText = AttributeFromJSONNode(theNode, "button_text");
			theViewBlock.featureButtonColor = HexToColor.ColorFromHexString( AttributeFromJSONNode(theNode, "button_color") );

			moreAppsData.viewBlocks.Add(theViewBlock);
		}
		
		private void ParseMoreAppsSplitFeatureBlock(JSONNode theNode, MoreAppsViewBlock theViewBlock)
		{
			theViewBlock.splitLeftImageURL = AttributeFromJSONNode(theNode, "left_image");
			theViewBlock.splitLeftLinkURL = AttributeFromJSONNode(theNode, "left_link");
			
			theViewBlock.splitRightImageURL = AttributeFromJSONNode(theNode, "right_image");
			theViewBlock.splitRightLinkURL = AttributeFromJSONNode(theNode, "right_link");
			
			moreAppsData.viewBlocks.Add(theViewBlock);
		}
		
		/// <summary>
		/// Copies the header and description, then builds one AppListItemInfo per entry of "apps";
		/// without that array the method returns before adding the block, so the block is left out
		/// of viewBlocks.
		/// </summary>
		private void ParseMoreAppsListBlock(JSONNode theNode, MoreAppsViewBlock theViewBlock)
		{
			theViewBlock.headerText = AttributeFromJSONNode(theNode, "header_text");
			theViewBlock.descriptionText = AttributeFromJSONNode(theNode, "description");
			
			theViewBlock.appList = new System.Collections.Generic.List<MoreAppsViewBlock.AppListItemInfo>();
			
			JSONArray appArray = ArrayAttributeFromJSONNode(theNode, "apps");
            if (appArray == null) { return; }
			
			foreach(JSONNode appNode in appArray)
			{
				MoreAppsViewBlock.AppListItemInfo tempInfo = new MoreAppsViewBlock.AppListItemInfo();
				
				tempInfo.name = AttributeFromJSONNode(appNode, "name");
				tempInfo.iconURL = AttributeFromJSONNode(appNode, "image");
				tempInfo.linkURL = AttributeFromJSONNode(appNode, "link");
				tempInfo.badgeURL = AttributeFromJSONNode(appNode, "badge");
				tempInfo.description = AttributeFromJSONNode(appNode, "description");
				
				theViewBlock.appList.Add(tempInfo);
			}
			
			// Relies on panelTitleColor having been read from the root before the blocks are
			// parsed.
			theViewBlock.panelTitleColor = moreAppsData.panelTitleColor;
			moreAppsData.viewBlocks.Add(theViewBlock);
		}
		
		/// <summary>
		/// Returns string.Empty when the lookup throws and marks the data broken; otherwise it
		/// returns whatever the node's string cast gives.
		/// </summary>
		private string AttributeFromJSONNode(JSONNode theNode, string theAttribute)
		{
			
			string stringValue = string.Empty;
			
			try
			{
				stringValue = (string)theNode[theAttribute];
			}
			catch
			{
				Debug.Log("More Apps is Broken");
				moreAppsDataIsBroken = true;
			}
			
			return stringValue;
		}
		
		/// <summary>
		/// Same pattern for arrays: it returns null on an exception, so callers stop at their null
		/// checks.
		/// </summary>
		private JSONArray ArrayAttributeFromJSONNode(JSONNode theNode, string theAttribute)
		{
			JSONArray myArray = null;
			
			try
			{
				myArray = theNode[theAttribute].AsArray;
			}
			catch
			{
				myArray = null;
				moreAppsDataIsBroken = true;
			}
			
			return myArray;
		}
		#endregion
	}
}
