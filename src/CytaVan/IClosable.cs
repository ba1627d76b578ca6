namespace CytaVan
{
	/// <summary>
	/// A panel that the back button can close.
	/// </summary>
	public interface IClosable
	{
		void Close();
	}
}
