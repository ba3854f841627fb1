/*
 * Generic selection manager over a struct enum type. It gives the entry count, the selected value
 * and its index, with zeroBased defaulting to false.
 */
using System;

namespace Xsa.Presentation.SaveRecall
{
	public interface ISaveRecallSelectionViewDataManager<SelectionEnum> where SelectionEnum : struct, IConvertible, IComparable
	{
		int NumberOfEntries { get; }
		SelectionEnum SelectedValue { get; }
		int GetSelectionIndex(bool zeroBased = false);

		void RefreshOnReentry();
		void Initialize();		
	}
}
