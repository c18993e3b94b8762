/*
 * Fills the log book from the ramp-and-roll log data held by GameManager. For each entry it loads
 * the saved screenshot from persistent storage and shows the rolled object's icon, the target
 * position and the book height. It then clones the hidden entry template into the container.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using System.IO;
using System.Linq;
using UnityEngine.UI;

public class RampAndRollLogBook : MonoBehaviour 
{
	public GameObject logEntryTemplate;
	public Transform logEntryContainer;
	public RollObjectList objects;
	public Image spriteImage;
	public RawImage screenshot;
	public Text targetVal;
	public Text heightVal;
	private rrLog logData;
	
	void Start () 
	{		
		logData = GameManager.instance.rrLogData;
		print(logData);
		print(logData.entries.Count);
		// The template is hidden before cloning, so each clone starts inactive until it is
		// activated below.
		logEntryTemplate.SetActive(false);
        for (int i = 0; i < logData.entries.Count; i++)
        {
			// LoadImage resizes the texture to the image file's own dimensions, so 540x256 is only
			// the starting size.
			Texture2D tempPic = new Texture2D(540,256,TextureFormat.RGB24,false);
			// The entry's screenshot field is a file name relative to the app's persistent data
			// folder.
			string filePath = System.IO.Path.Combine(Application.persistentDataPath,logData.entries[i].screenshot);
			byte[] bytes = System.IO.File.ReadAllBytes(filePath);
			tempPic.LoadImage(bytes);
			screenshot.texture = tempPic;

			// objectIndex selects the icon from the RollObjectList by position.
			spriteImage.sprite = objects.rollObjects[logData.entries[i].objectIndex].icon;
			spriteImage.SetNativeSize();
			// The shared display fields are overwritten on every pass, so after the loop they hold
			// the last entry's values.
			targetVal.text = logData.entries[i].targetPosition.ToString();
			heightVal.text = logData.entries[i].bookHeight.ToString();
				GameObject temp = Instantiate(logEntryTemplate);
				temp.transform.SetParent(logEntryContainer,false);
	 			temp.SetActive(true);
		}
    }

	private void Load()
	{

	}

}

/// <summary>
/// One logged attempt: the chosen object, the object and target positions, the book height and the
/// screenshot file name.
/// </summary>
[System.Serializable]
public class rrLogEntry
{
	public int objectIndex;
	public Vector2 objectPosition;
	public Vector2 targetPosition;
	public int bookHeight;
	public string screenshot;
}

[System.Serializable]
public class rrLog
{
	//array of entries
	public List<rrLogEntry>entries = new List<rrLogEntry>();
}
