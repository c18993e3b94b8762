/*
 * Scene-level menu controller, reachable through the static Instance that Awake sets. It tracks
 * which learning section is current and maps each section to its activity list. It shows and hides
 * the parents canvas and returns to the main menu, sending analytics events when an analytics
 * manager exists. The canvas swap happens in two steps: OpenParentsMenu enables the parents canvas
 * and OnOpenComplete disables the main one. On the way back, CloseParentsMenu re-enables the main
 * canvas and OnCloseComplete disables the parents canvas.
 */
using UnityEngine;
using DG.Tweening;

public class MainMenuManager : MonoBehaviour {

	//Declaring enums
	public enum MainMenuSection{MAINMENU, PARENTS};
	/// <summary>
	/// Space has no activity list and no case in the switches below.
	/// </summary>
	public enum SubMenuSection{RAMPANDROLL, SHADOWPLAY, GEARUP, WEATHERCONTROL, WATERWAYS, Space};

	//Make MainMenuManager into single instances
	public static MainMenuManager Instance;

	//MainMenu Section
	public MainMenuSection currentSection;

	//SubMenu Sections
	public SubMenuSection currentSubMenu;

	//Reference to activity lists
	public MenuActivityList rampAndRollActivities;
	public MenuActivityList shadowPlayActivities;
	public MenuActivityList weatherControlActivities;
	public MenuActivityList gearUpActivities;
	public MenuActivityList waterwaysActivities;

	private MenuActivityList currentActivityList;
	private int currentGameIndex;

    //References to UI elements
    public Canvas mainMenuCanvas;
	public Canvas parentsMenuCanvas;
	public ParentSectionManager parentsSection;
	public PersistentUI persistentUI;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
		//Disabling Parents Screen
		parentsMenuCanvas.enabled = false;
	}

	/// <summary>
	/// Returns the list for the given section. Sections without a case, such as Space, fall through
	/// to the ramp-and-roll list.
	/// </summary>
	public MenuActivityList GetActivitySetData(SubMenuSection section)
	{
		//Loading Activity Type
		switch(section)
		{
			case SubMenuSection.RAMPANDROLL:

				return rampAndRollActivities;

			case SubMenuSection.SHADOWPLAY:

				return shadowPlayActivities;

			case SubMenuSection.WEATHERCONTROL:

				return weatherControlActivities;

			case SubMenuSection.GEARUP:

				return gearUpActivities;

			case SubMenuSection.WATERWAYS:

				return waterwaysActivities;
		}

		return rampAndRollActivities;
	}

	/// <summary>
	/// Records the chosen section, its list and a game index. Passing Space matches no case, so the
	/// previous currentSubMenu and its list are kept.
	/// </summary>
	public void LoadSubCategory(SubMenuSection section, int gameIndex)
	{
		switch(section)
		{
			case SubMenuSection.RAMPANDROLL:

				currentSubMenu = SubMenuSection.RAMPANDROLL;
				break;

			case SubMenuSection.SHADOWPLAY:

				currentSubMenu = SubMenuSection.SHADOWPLAY;
				break;

			case SubMenuSection.WEATHERCONTROL:

				currentSubMenu = SubMenuSection.WEATHERCONTROL;
				break;

			case SubMenuSection.GEARUP:

				currentSubMenu = SubMenuSection.GEARUP;
				break;

			case SubMenuSection.WATERWAYS:

				currentSubMenu = SubMenuSection.WATERWAYS;
				break;
		}

		currentActivityList = GetActivitySetData(currentSubMenu);

		currentGameIndex = gameIndex;
	}

	public void OpenParentsMenu()
	{
		currentSection = MainMenuSection.PARENTS;

		// The enum's position is passed on as an int, so RAMPANDROLL is 0 and Space is 5.
		// Reordering the enum changes what the parents section receives.
		int subMenuInt = (int)currentSubMenu;

		parentsMenuCanvas.enabled = true;
		parentsSection.ShowParentSection(subMenuInt);
		
		if(AnalyticsEventManager.Instance != null)
		{
			string sectionName = AnalyticsEventManager.Instance.GetSectionName(currentSubMenu);
			AnalyticsEventManager.Instance.SendEvent("Learning Section","Parents Button",sectionName,0);
		}
	}

	public void OnOpenComplete()
	{
		mainMenuCanvas.enabled = false;
	}

	public void CloseParentsMenu()
	{
		// Hands the current section to the sticker book before returning to the main menu.
		StickerBookManager.CurrentSection = currentSubMenu;
		currentSection = MainMenuSection.MAINMENU;
		mainMenuCanvas.enabled = true;
		parentsSection.HideParentSection();
	}

	public void OnCloseComplete()
	{
		parentsMenuCanvas.enabled = false;
	}

	public void GoToStickerBook()
	{
		if(AnalyticsEventManager.Instance != null)
		{
			string sectionName = AnalyticsEventManager.Instance.GetSectionName(currentSubMenu);
			AnalyticsEventManager.Instance.SendEvent("Sticker Book",sectionName,null,0);
		}

		// The scene change goes through PersistentUI, which fades out and loads the scene
		// asynchronously.
		PersistentUI.Instance.LoadLevel("StickerBook");
	}
}
