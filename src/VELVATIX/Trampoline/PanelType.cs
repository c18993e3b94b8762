/*
 * The layouts a More Apps panel can take; PanelSettings holds the settings of each.
 */
namespace VELVATIX.Trampoline
{
	public enum PanelType
	{
		None,
		FourColumn_OneRow,
		ThreeColumn_OneRow,
		ThreeColumn_TwoRows,
		FiveColumn_OneRow,
		FiveColumn_TwoRows,
		SevenColumn_OneRow,
		SevenColumn_TwoRows,
		Large_TwoColumns_TwoRows,
		Large_ThreeColumns_OneRow,
		Large_FourColumns_OneRow,
		Large_FourColumns_TwoRows,
		Large_FiveColumns_OneRow,
		Large_FiveColumns_TwoRows,
	}
}
