/*
 * Callback contract for reporting markup progress as a range, position and label.
 */
namespace AutomaticPartsID
{
	public interface IUpdateEvents
	{
		void UpdateCreateMarkupProgress(int minPos, int maxPos, int currPos, string labelText);

	}
}
