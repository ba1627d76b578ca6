/*
 * Holds the store's open flag and its fixed section order (Crystals, Clothing, Magic), which the
 * controller indexes to cycle tabs with wrap-around.
 */
using System.Collections.Generic;

public class GameStoreModel
{
	#region Fields

	private bool _isOpen;

	private List<StoreSection> _sections;

	#endregion

	#region Constructor

	public GameStoreModel()
	{
		_sections = new List<StoreSection>()
		{
			StoreSection.Crystals,
			StoreSection.Clothing,
			StoreSection.Magic
		};
	}

	#endregion

	#region Properties

	public bool IsOpen
	{
		get { return _isOpen; }

		set { _isOpen = value; }
	}

	public List<StoreSection> Sections
	{
		get { return _sections; }
	}

	#endregion
}
