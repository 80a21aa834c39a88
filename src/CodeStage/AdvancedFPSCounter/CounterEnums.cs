/*
 * Declares byte-sized enums for a counter's run mode and the screen corner a label anchors to.
 */
namespace CodeStage.AdvancedFPSCounter
{
	public enum AFPSCounterOperationMode : byte
	{
		Disabled = 0,
		Background = 1,
		Normal = 2
	}
}

namespace CodeStage.AdvancedFPSCounter.Labels
{
	public enum LabelAnchor : byte
	{
		UpperLeft = 0,
		UpperRight = 1,
		LowerLeft = 2,
		LowerRight = 3
	}
}
