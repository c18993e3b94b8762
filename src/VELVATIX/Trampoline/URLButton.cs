/*
 * Opens a link when pressed, either directly or by handing url to the object named "Parents Gate"
 * and pushing it with an OpenURL success action. When the gate is required, a press while the gate
 * is already active does nothing. Analytics are logged only when the gate is shown or the link
 * opens.
 */
using UnityEngine;

namespace VELVATIX.Trampoline
{
	public class URLButton : Button
	{
		public string url;
		public enum AnalyticsType
		{
			None,
			LargeFeature,
			SplitFeature,
			AppIcon,
		};

		public AnalyticsType analyticsType;
		public string appName;
		public bool requireParentsGate = true;
		/// <summary>
		/// These indices stay -1 unless assigned and are passed to analytics as they are.
		/// </summary>
		public int blockIndex = -1;
		public int panelIndex = -1;
		public int appIndex = -1;

		public override void Pressed()
		{
			if (requireParentsGate)
			{
				ParentsGate parentsGate;
				parentsGate = GameObject.Find("Parents Gate").GetComponent<ParentsGate>();

				if (ParentsGate.state == ParentsGate.State.Inactive)
				{
					LogAnalytics();
					parentsGate.url = url;
					parentsGate.successAction = ParentsGate.SuccessAction.OpenURL;
					parentsGate.Push();
				}
			}
			else
			{
				LogAnalytics();
				Application.OpenURL(url);
			}
		}

		private void LogAnalytics()
		{
			if (analyticsType == AnalyticsType.LargeFeature)
			{
				Analytics.LogLargeFeatureClicked(url, blockIndex);
			}
			else if (analyticsType == AnalyticsType.SplitFeature)
			{
				Analytics.LogSplitFeatureClicked(url, blockIndex, panelIndex);
			}
			else if (analyticsType == AnalyticsType.AppIcon)
			{
				Analytics.LogAppIconClicked(appName, url, blockIndex, panelIndex, appIndex);
			}
		}
	}
}
