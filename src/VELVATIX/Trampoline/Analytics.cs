/*
 * Sends analytics events through a GoogleAnalyticsV4 component, building each hit with an
 * EventHitBuilder chain whose category starts with thePropertyAppName. Awake stores the component
 * in the static instance field. Each static Log method reaches the tracker through
 * instance.googleAnalytics, so an Analytics component must have run Awake with googleAnalytics
 * assigned before any of them is called, or the call throws a NullReferenceException. Menu events
 * use the screen as the action and "Open" as the label, while More Apps clicks add "_MoreApps" to
 * the category.
 */
using UnityEngine;
using System;

namespace VELVATIX.Trampoline
{
    public class Analytics : MonoBehaviour {

        /// <summary>
        /// Used as the event category for each menu and parent gate hit, and as the prefix of the
        /// More Apps category, so changing it changes both.
        /// </summary>
        public static String thePropertyAppName = "Trampoline_Play & Learn Science";

        /// <summary>
        /// Holds the last Analytics component to run Awake; a second component in the scene
        /// replaces the first.
        /// </summary>
        public static Analytics instance;
        public GoogleAnalyticsV4 googleAnalytics;

        public void LogEvent( EventHitBuilder builder )
        {
        }

        void Awake()
        {
            instance = this;
        }

        public static void LogPlayButtonPressed()
        {
        }

        public static void LogMoreAppsPushed()
        {
            instance.googleAnalytics.LogEvent( new EventHitBuilder().SetEventCategory( thePropertyAppName ).SetEventAction( "MoreApps" ).SetEventLabel( "Open" ) );
        }

        public static void LogMoreAppsPulled()
        {
        }

        public static void LogSettingsPushed()
        {
            instance.googleAnalytics.LogEvent( new EventHitBuilder().SetEventCategory( thePropertyAppName ).SetEventAction( "Settings" ).SetEventLabel( "Open" ) );
        }

        public static void LogSettingsPulled()
        {
        }



        public static void LogSupervisionPushed()
        {
            instance.googleAnalytics.LogEvent( new EventHitBuilder().SetEventCategory( thePropertyAppName ).SetEventAction( "SuperVision" ).SetEventLabel( "Open" ) );
        }

        public static void LogSupervisionPulled()
        {
        }



        public static void LogParentsPushed()
        {
            instance.googleAnalytics.LogEvent( new EventHitBuilder().SetEventCategory( thePropertyAppName ).SetEventAction( "Parents" ).SetEventLabel( "Open" ) );
        }

        public static void LogParentsPulled()
        {
        }


        public static void LogInAppPurchasePushed()
        {
            instance.googleAnalytics.LogEvent( new EventHitBuilder().SetEventCategory( thePropertyAppName ).SetEventAction( "InAppPurchase" ).SetEventLabel( "Open" ) );
        }

        public static void LogInAppPurchasePulled()
        {
        }


        public static void LogLargeFeatureClicked( String theLinkURL, int theBlockIndex )
        {
            // The category becomes the app name plus "_MoreApps", the action is "Feature", and the
            // label is the literal "AppName".
            instance.googleAnalytics.LogEvent( new EventHitBuilder().SetEventCategory( thePropertyAppName + "_MoreApps" ).SetEventAction( "Feature" ).SetEventLabel( "AppName" ) );
        }

        public static void LogSplitFeatureClicked( String theLinkURL, int theBlockIndex, int thePanelIndex )
        {
            // The panel index is appended to the action, so panel 2 reports the action
            // "Split_Feature_2" under the More Apps category.
            instance.googleAnalytics.LogEvent( new EventHitBuilder().SetEventCategory( thePropertyAppName + "_MoreApps" ).SetEventAction( "Split_Feature_" + thePanelIndex ).SetEventLabel( "AppName" ) );
        }

        public static void LogAppIconClicked( String theAppName, String theLinkURL, int theBlockIndex, int thePanelIndex, int theAppIndex )
        {
            // Of the arguments, only the app name reaches the event, as its label under the
            // "Large_Icons" action.
            instance.googleAnalytics.LogEvent( new EventHitBuilder().SetEventCategory( thePropertyAppName + "_MoreApps" ).SetEventAction( "Large_Icons" ).SetEventLabel( theAppName ) );
        }



        public static void LogParentGatePushed()
        {
            instance.googleAnalytics.LogEvent( new EventHitBuilder().SetEventCategory( thePropertyAppName ).SetEventAction( "Parent_Gate" ).SetEventLabel( "Open" ) );
        }

        public static void LogParentGatePulled()
        {
        }

        public static void LogParentGateSuccess()
        {
            // Pass and Fail share the "Parent_Gate" action with the Open event, and only the label
            // tells them apart.
            instance.googleAnalytics.LogEvent( new EventHitBuilder().SetEventCategory( thePropertyAppName ).SetEventAction( "Parent_Gate" ).SetEventLabel( "Pass" ) );
        }

        public static void LogParentGateFailure()
        {
            instance.googleAnalytics.LogEvent( new EventHitBuilder().SetEventCategory( thePropertyAppName ).SetEventAction( "Parent_Gate" ).SetEventLabel( "Fail" ) );
        }
    }
}
