/*
 * Maps the hardware model string from SystemInfo.deviceModel to a readable device name. A static
 * constructor fills a lookup table once, before first use. GetDeviceName tries an exact table
 * match, then falls back to family substring checks and finally to "Unknown".
 */
using UnityEngine;
using System.Collections.Generic;

public static class DeviceName {

	/// <summary>
	/// Keyed by model code; filled only in the static constructor and only read afterwards.
	/// </summary>
	private readonly static Dictionary<string, string> DeviceNamesByCode;
	
	static DeviceName() {
		// Dictionary.Add throws on a repeated key, so each code may appear only once here, though
		// several codes may share one name.
		DeviceNamesByCode = new Dictionary<string, string>();
		DeviceNamesByCode.Add("i386",       "Simulator");
		DeviceNamesByCode.Add("x86_64",     "Simulator");
		DeviceNamesByCode.Add("iPod1,1",    "iPod Touch"); 
		DeviceNamesByCode.Add("iPod2,1",    "iPod Touch");
		DeviceNamesByCode.Add("iPod3,1",    "iPod Touch");
		DeviceNamesByCode.Add("iPod4,1",    "iPod Touch");
		DeviceNamesByCode.Add("iPod7,1",    "iPod Touch");
		DeviceNamesByCode.Add("iPhone1,1",  "iPhone");
		DeviceNamesByCode.Add("iPhone1,2",  "iPhone");
		DeviceNamesByCode.Add("iPhone2,1",  "iPhone");
		DeviceNamesByCode.Add("iPad1,1",    "iPad");
		DeviceNamesByCode.Add("iPad2,1",    "iPad 2");
		DeviceNamesByCode.Add("iPad3,1",    "iPad"); 
		DeviceNamesByCode.Add("iPhone3,1",  "iPhone 4");
		DeviceNamesByCode.Add("iPhone3,3",  "iPhone 4");
		DeviceNamesByCode.Add("iPhone4,1",  "iPhone 4S");
		DeviceNamesByCode.Add("iPhone5,1",  "iPhone 5");
		DeviceNamesByCode.Add("iPhone5,2",  "iPhone 5");
		DeviceNamesByCode.Add("iPad3,4",    "iPad");
		DeviceNamesByCode.Add("iPad2,5",    "iPad Mini");
		DeviceNamesByCode.Add("iPhone5,3",  "iPhone 5c");
		DeviceNamesByCode.Add("iPhone5,4",  "iPhone 5c");
		DeviceNamesByCode.Add("iPhone6,1",  "iPhone 5s");
		DeviceNamesByCode.Add("iPhone6,2",  "iPhone 5s");
		DeviceNamesByCode.Add("iPhone7,1",  "iPhone 6 Plus");
		DeviceNamesByCode.Add("iPhone7,2",  "iPhone 6");
		DeviceNamesByCode.Add("iPhone8,1",  "iPhone 6S");
		DeviceNamesByCode.Add("iPhone8,2",  "iPhone 6S Plus");
		DeviceNamesByCode.Add("iPhone8,4",  "iPhone SE");
		DeviceNamesByCode.Add("iPhone9,1",  "iPhone 7");
		DeviceNamesByCode.Add("iPhone9,3",  "iPhone 7");
		DeviceNamesByCode.Add("iPhone9,2",  "iPhone 7 Plus");
		DeviceNamesByCode.Add("iPhone9,4",  "iPhone 7 Plus");
		DeviceNamesByCode.Add("iPhone10,1",  "iPhone 8");
		DeviceNamesByCode.Add("iPhone10,4",  "iPhone 8");
		DeviceNamesByCode.Add("iPhone10,2",  "iPhone 8 Plus");
		DeviceNamesByCode.Add("iPhone10,5",  "iPhone 8 Plus");
		DeviceNamesByCode.Add("iPhone10,3",  "iPhone X");
		DeviceNamesByCode.Add("iPhone10,6",  "iPhone X");
		DeviceNamesByCode.Add("iPad4,1",    "iPad Air"); 
		DeviceNamesByCode.Add("iPad4,2",    "iPad Air"); 
		DeviceNamesByCode.Add("iPad4,4",    "iPad Mini"); 
		DeviceNamesByCode.Add("iPad4,5",    "iPad Mini"); 
		DeviceNamesByCode.Add("iPad4,7",    "iPad Mini"); 
		DeviceNamesByCode.Add("iPad6,7",    "iPad Pro (12.9\")"); 
		DeviceNamesByCode.Add("iPad6,8",    "iPad Pro (12.9\")"); 
		DeviceNamesByCode.Add("iPad6,3",    "iPad Pro (9.7\")"); 
		DeviceNamesByCode.Add("iPad6,4",    "iPad Pro (9.7\")");
	}

	public static string GetDeviceName() {
		// Read on every call; nothing is cached.
		string deviceName = SystemInfo.deviceModel;
		string device = string.Empty;
		// Exact codes win over the substring checks, so a listed code gets its specific name while
		// an unlisted code of a known family gets that family's generic name.
		if (DeviceNamesByCode.ContainsKey(deviceName)) {
			device = DeviceNamesByCode[deviceName];
		}
		else if (deviceName.Contains("iPod")) {
			device = "iPod Touch";
		}
		else if (deviceName.Contains("iPad")) {
			device = "iPad";
		}
		else if (deviceName.Contains("iPhone")) {
			device = "iPhone";
		}
		else {
			device = "Unknown";
		}
		return device;
	}

}
