/*
 * Phone or tablet, as UICamera judges by the screen's diagonal.
 */
namespace VELVATIX.Trampoline
{
	public enum ScreenType { Phone, Tablet }
}
