/*
 * The screen shapes UICamera tells apart, widest first; ScreenSettings holds the settings of each.
 */
namespace VELVATIX.Trampoline
{
	public enum AspectRatio
	{
		Two_One,
		Sixteen_Nine,
		Sixteen_Ten,
		Three_Two,
		Four_Three,
		Square,
		Three_Four,
		Two_Three,
		Ten_Sixteen,
		Nine_Sixteen,
		One_Two,
	}
}
