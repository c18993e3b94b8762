/*
 * Downloads images for the more-apps view and the station logo and hands each texture to the view
 * that asked for it. Update watches two readiness flags and queues each source's requests once. It
 * then starts coroutine downloads from a first-in first-out queue while fewer than two are
 * running. A finished download frees its slot before its texture is applied, and failures are only
 * logged, so a failed image leaves its target untouched.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

namespace VELVATIX.Trampoline
{
	public class TextureDownloader : MonoBehaviour
	{
		public MoreAppsData moreAppsData;
		public LocalizationData localizationData;

		/// <summary>
		/// One pending download. When the texture is placed, only the target field that matches
		/// type is read; the other target fields stay null.
		/// </summary>
		public class TextureQueueInfo
		{
			public enum Type { LargeFeature, AppIcon, AppBadge, MoreAppsButtonIcon, MoreAppsButtonBadge, SplitFeatureLeft, SplitFeatureRight, StationLogo }
			public Type type;
			public LargeFeatureView largeFeatureView;
			public AppIconView appIconView;
			public MoreAppsButton moreAppsButton;
			public SplitFeatureView splitFeatureView;
			public GameObject gameObject;
			public string imageURL;
		}

		/// <summary>
		/// When true, each more-apps view image URL gets a random cachebust query added at enqueue
		/// time; the station logo and the more-apps button images never get one.
		/// </summary>
		private bool useCacheBusting = false;

		private Queue<TextureQueueInfo> textureQueue = new Queue<TextureQueueInfo>();
		/// <summary>
		/// Upper bound on downloads in flight. numberOfCurrentTextureDownloads rises when one
		/// starts and falls when its request returns, whether it succeeded or failed.
		/// </summary>
		private int maxNumberOfConcurrentTextureDownloads = 2;
		private int numberOfCurrentTextureDownloads = 0;

		/// <summary>
		/// Latches so each source is queued at most once, even though Update keeps seeing its ready
		/// flag true.
		/// </summary>
		private bool hasStartedAddingMoreAppsTextures = false;
		private bool hasStartedAddingLocalizationTextures = false;

		void Update () 
		{			
			if ( !hasStartedAddingLocalizationTextures && localizationData.hasFinishedPopulatingStations ) 
			{
				hasStartedAddingLocalizationTextures = true;
				AddLocalizationTexturesToQueue();

			}

			if( !hasStartedAddingMoreAppsTextures && moreAppsData.hasFinishedGeneratingView )
			{
				hasStartedAddingMoreAppsTextures = true;
				AddMoreAppsTexturesToQueue();
			}

			if (textureQueue.Count > 0)
			{
				// Free slots, capped at the queue length. With 1 running and 5 queued, one more
				// starts this frame; with 0 running and 1 queued, only one starts.
				int spaceInDownloadQueue = maxNumberOfConcurrentTextureDownloads - numberOfCurrentTextureDownloads;

				if(spaceInDownloadQueue > textureQueue.Count)
				{
					spaceInDownloadQueue = textureQueue.Count;
				}

				while (spaceInDownloadQueue > 0)
				{
					spaceInDownloadQueue--;
					TextureQueueInfo textureInfoToDownload = textureQueue.Dequeue();
					numberOfCurrentTextureDownloads++;
					
					StartCoroutine(DownloadAndPlaceTexture(textureInfoToDownload));
				}
			}
		}

		IEnumerator DownloadAndPlaceTexture(TextureQueueInfo theTextureInfo)
		{	
			if (theTextureInfo.type != TextureQueueInfo.Type.StationLogo) {
				theTextureInfo.imageURL = theTextureInfo.imageURL;
			}

			// The coroutine suspends on the WWW request and resumes when it completes or fails.
			WWW textureWWW = new WWW(theTextureInfo.imageURL);
			yield return textureWWW;

			// Decremented before the error check, so a failed download still frees its slot for
			// the next Update.
			numberOfCurrentTextureDownloads--;

			if(string.IsNullOrEmpty(textureWWW.error))
			{
				Texture2D theTexture = textureWWW.texture;
				theTexture.filterMode = FilterMode.Bilinear;

				switch (theTextureInfo.type)
				{
					case TextureQueueInfo.Type.MoreAppsButtonIcon:
						theTextureInfo.moreAppsButton.SetIconTexture(theTexture);
						// Set only when the button icon arrives; a failed icon download leaves
						// this flag false.
						moreAppsData.hasFinishedPopulatingMoreAppsButtonTexture = true;
						break;
					case TextureQueueInfo.Type.MoreAppsButtonBadge:
						theTextureInfo.moreAppsButton.SetBadgeTexture(theTexture);
						break;
					case TextureQueueInfo.Type.LargeFeature:
						theTextureInfo.largeFeatureView.SetFeatureTexture(theTexture);
						break;
					case TextureQueueInfo.Type.AppIcon:
						theTextureInfo.appIconView.SetIconTexture(theTexture);
						break;
					case TextureQueueInfo.Type.AppBadge:
						theTextureInfo.appIconView.SetBadgeTexture(theTexture);
						break;
					case TextureQueueInfo.Type.SplitFeatureLeft:
						theTextureInfo.splitFeatureView.SetLeftTexture(theTexture);
						break;
					case TextureQueueInfo.Type.SplitFeatureRight:
						theTextureInfo.splitFeatureView.SetRightTexture(theTexture);
						break;
					case TextureQueueInfo.Type.StationLogo:
						// Logs the logo's pixel width and height before assigning it to the
						// object's renderer material.
						Debug.Log(theTexture.width);
						Debug.Log(theTexture.height);
						theTextureInfo.gameObject.GetComponent<Renderer>().material.mainTexture = theTexture;
						break;
				}
			}
			else
			{
				Debug.LogError(textureWWW.error);
			}
		}

		void AddLocalizationTexturesToQueue() 
		{
			TextureQueueInfo stationLogoTextureQueueInfo = new TextureQueueInfo();
			stationLogoTextureQueueInfo.type = TextureQueueInfo.Type.StationLogo;
			stationLogoTextureQueueInfo.gameObject = localizationData.stationLogoObject;
			// The logo URL comes from index 1 of stations, so that list must hold at least two
			// entries once hasFinishedPopulatingStations turns true.
			stationLogoTextureQueueInfo.imageURL = localizationData.stations[1].whiteLogoURL;
			textureQueue.Enqueue(stationLogoTextureQueueInfo);
		}

		void AddMoreAppsTexturesToQueue()
		{
			TextureQueueInfo moreAppsButtonIconTextureQueueInfo = new TextureQueueInfo();
			moreAppsButtonIconTextureQueueInfo.type = TextureQueueInfo.Type.MoreAppsButtonIcon;
			moreAppsButtonIconTextureQueueInfo.moreAppsButton = moreAppsData.moreAppsButton;
			moreAppsButtonIconTextureQueueInfo.imageURL = moreAppsData.moreAppsButtonImageURL;
			textureQueue.Enqueue(moreAppsButtonIconTextureQueueInfo);	

			// The badge is queued only when its URL is neither null nor empty, while the icon is
			// always queued.
			if( moreAppsData.moreAppsButtonBadgeURL != null && moreAppsData.moreAppsButtonBadgeURL != "" )
			{
				TextureQueueInfo moreAppsButtonBadgeTextureQueueInfo = new TextureQueueInfo();
				moreAppsButtonBadgeTextureQueueInfo.type = TextureQueueInfo.Type.MoreAppsButtonBadge;
				moreAppsButtonBadgeTextureQueueInfo.moreAppsButton = moreAppsData.moreAppsButton;
				moreAppsButtonBadgeTextureQueueInfo.imageURL =  moreAppsData.moreAppsButtonBadgeURL;
				textureQueue.Enqueue(moreAppsButtonBadgeTextureQueueInfo);
			}
			
			// Requests are queued in viewBlocks order after the button images and are dequeued
			// first in, first out. Block types not listed here queue nothing.
			foreach(MoreAppsViewBlock viewBlock in moreAppsData.viewBlocks)
			{
				switch(viewBlock.type)
				{
					case MoreAppsViewBlock.Type.LargeFeature:
						AddLargeFeatureBlockToQueue(viewBlock);
						break;
					// Three panel types share one handler, which queues an icon per app plus a
					// badge when one is given.
					case MoreAppsViewBlock.Type.PanelSingleRow: 
						AddPanelBlockToQueue(viewBlock);
						break;
					case MoreAppsViewBlock.Type.PanelPreferTwoRows: 
						AddPanelBlockToQueue(viewBlock);
						break;
					case MoreAppsViewBlock.Type.PanelLargeIcons: 
						AddPanelBlockToQueue(viewBlock);
						break;
					case MoreAppsViewBlock.Type.SplitFeature: 
						AddSplitFeatureBlockToQueue(viewBlock);
						break;
					default: 
						break;
				}
			}
		}

		void AddLargeFeatureBlockToQueue(MoreAppsViewBlock theViewBlock)
		{
			TextureQueueInfo featureTextureQueueInfo = new TextureQueueInfo();
			featureTextureQueueInfo.type = TextureQueueInfo.Type.LargeFeature;
			featureTextureQueueInfo.largeFeatureView = theViewBlock.largeFeatureView;
			featureTextureQueueInfo.imageURL = theViewBlock.featureImageURL;

			if (useCacheBusting) {
				// Random.Range with int arguments excludes its upper bound, so the value runs from
				// 0 to 9999999.
				featureTextureQueueInfo.imageURL += "?cachebust=" + Random.Range (0, 10000000);
			}

			textureQueue.Enqueue(featureTextureQueueInfo);
		}

		void AddSplitFeatureBlockToQueue(MoreAppsViewBlock theViewBlock)
		{
			TextureQueueInfo leftTextureQueueInfo = new TextureQueueInfo();
			leftTextureQueueInfo.type = TextureQueueInfo.Type.SplitFeatureLeft;
			leftTextureQueueInfo.splitFeatureView = theViewBlock.splitFeatureView;
			leftTextureQueueInfo.imageURL = theViewBlock.splitLeftImageURL;

			TextureQueueInfo rightTextureQueueInfo = new TextureQueueInfo();
			rightTextureQueueInfo.type = TextureQueueInfo.Type.SplitFeatureRight;
			rightTextureQueueInfo.splitFeatureView = theViewBlock.splitFeatureView;
			rightTextureQueueInfo.imageURL = theViewBlock.splitRightImageURL;

			if (useCacheBusting) {
				leftTextureQueueInfo.imageURL += "?cachebust=" + Random.Range (0, 10000000);
				rightTextureQueueInfo.imageURL += "?cachebust=" + Random.Range (0, 10000000);
			}

			// Left is enqueued before right, so with two free slots both halves start downloading
			// in the same frame.
			textureQueue.Enqueue(leftTextureQueueInfo);
			textureQueue.Enqueue(rightTextureQueueInfo);
		}

		void AddPanelBlockToQueue(MoreAppsViewBlock theViewBlock)
		{
			foreach( MoreAppsViewBlock.AppListItemInfo appListItemInfo in theViewBlock.appList)
			{
				TextureQueueInfo appIconTextureQueueInfo = new TextureQueueInfo();
				appIconTextureQueueInfo.type = TextureQueueInfo.Type.AppIcon;
				appIconTextureQueueInfo.appIconView = appListItemInfo.appIconView;
				appIconTextureQueueInfo.imageURL = appListItemInfo.iconURL;
	
				if (useCacheBusting) {
					appIconTextureQueueInfo.imageURL += "?cachebust=" + Random.Range (0, 10000000);
				}

				textureQueue.Enqueue(appIconTextureQueueInfo);
				
				if( appListItemInfo.badgeURL != null && appListItemInfo.badgeURL != "" )
				{
					TextureQueueInfo appBadgeTextureQueueInfo = new TextureQueueInfo();
					appBadgeTextureQueueInfo.type = TextureQueueInfo.Type.AppBadge;
					appBadgeTextureQueueInfo.appIconView = appListItemInfo.appIconView;
					appBadgeTextureQueueInfo.imageURL = appListItemInfo.badgeURL;
					
					if (useCacheBusting) {
						appBadgeTextureQueueInfo.imageURL += "?cachebust=" + Random.Range (0, 10000000);
					}

					textureQueue.Enqueue(appBadgeTextureQueueInfo);
				}
			}
		}
	}
}
