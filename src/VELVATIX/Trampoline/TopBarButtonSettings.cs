using UnityEngine;
using System.Collections.Generic;
using VELVATIX.Trampoline;

namespace VELVATIX.Trampoline
{
	/// <summary>
	/// This script manages the type and text settings of the UI buttons in the top bar UI.
	/// </summary>
	public class TopBarButtonSettings 
	{
		/// <summary>
		/// The type of button.
		/// </summary>
		public TopBarButtonType type;
		/// <summary>
		/// If true, the UI uses a circle meshes
		/// </summary>
		public bool isCircle;
		/// <summary>
		/// The text appears on the button
		/// </summary>
		public string barText;
		/// <summary>
		/// The width.
		/// </summary>
		public float width;
		public Icon icon;
		/// <summary>
		/// The settings for each button type, created on first use.
		/// </summary>
		public static Dictionary<TopBarButtonType, TopBarButtonSettings> settingsDictionary;
		public enum Icon
		{
			Supervision,
			Info,
			Gear,
			Plus,
		}


		public static TopBarButtonSettings GetSettingsByType(TopBarButtonType theType)
		{
			if (settingsDictionary == null)
			{
				CreateSettingsDictionary();
			}

			return settingsDictionary[theType];
		}

		private static void CreateSettingsDictionary()
		{
			settingsDictionary = new Dictionary<TopBarButtonType, TopBarButtonSettings>();

			
			int length = System.Enum.GetNames(typeof(TopBarButtonType)).Length;

			for (int i = 0; i < length; i++)
			{

				TopBarButtonSettings settings = new TopBarButtonSettings();

				switch ((TopBarButtonType)i)
				{

				case TopBarButtonType.SuperVision_Circle:
					settings.isCircle = true;
					settings.width = 1;
					settings.icon = Icon.Supervision;
					break;

				case TopBarButtonType.Parents_Bar:
					settings.width = 4;
					settings.barText = "Parents";
					settings.icon = Icon.Info;
					break;

				case TopBarButtonType.Parents_Circle:
					settings.isCircle = true;
					settings.icon = Icon.Info;
					break;

				case TopBarButtonType.Settings_Bar:
					settings.width = 4.25f;
					settings.barText = "Settings";
					settings.icon = Icon.Gear;
					break;

				case TopBarButtonType.Settings_Circle:
					settings.isCircle = true;
					settings.icon = Icon.Gear;
					break;

					case TopBarButtonType.InAppPurchase_Bar:
					settings.width = 4.1f;
					settings.barText = "Add-Ons";
					settings.icon = Icon.Plus;
					break;

				default:
					break;
				}
				
				settingsDictionary.Add((TopBarButtonType) i, settings);
			}
		}
	}
}
