/*
 * The buttons the top bar can hold; TopBarButtonSettings holds the settings of each.
 */
namespace VELVATIX.Trampoline
{
	public enum TopBarButtonType
	{
		SuperVision_Circle,
		Supervision_Bar,
		Parents_Bar,
		Parents_Circle,
		Settings_Bar,
		Settings_Circle,
		InAppPurchase_Bar,
		InAppPurchase_Circle,
	}
}
