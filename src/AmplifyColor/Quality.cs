namespace AmplifyColor
{
	/// <summary>
	/// This shares the name Quality with CytaVan.Quality. Qualify it where both namespaces are
	/// imported.
	/// </summary>
	public enum Quality
	{ 
		Mobile = 0,
		Standard = 1
	};
}
