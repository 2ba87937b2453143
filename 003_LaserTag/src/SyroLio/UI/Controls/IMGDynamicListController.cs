/*
 * Supplies an MGDynamicList with its row count and with a row component for each index.
 */
using SyroLio.Core;

namespace SyroLio.UI.Controls
{ 
	public interface IMGDynamicListController
	{
		MGMonoBehaviour			GetListRow(MGDynamicList list, int rowIndex);
		int						GetListRowCount();
	}
}
