/*
 * Declares one method, taking a file path, that each implementer must supply.
 */
namespace WellFired.Shared
{
	public interface IOpen
	{	
		void OpenFolderToDisplayFile(string filePath);
	}
}
