/*
 * Holds the store popup's open flag and the fixed section order that the controller's arrows step
 * through; Sections returns the same list instance each time.
 */
using System.Collections.Generic;
using CytaVan.Core;


public class MenuStoreModel
{
    private bool _isOpen;

    private List<StoreSection> _sections = new List<StoreSection>() { StoreSection.Magic, StoreSection.Clothing, StoreSection.Crystals, StoreSection.Chapters};

    public bool IsOpen
    {
        get
        {
            return _isOpen;
        }
        set
        {
            _isOpen = value;
        }
    }

    public List<StoreSection> Sections
    {
        get
        {
            return _sections;
        }
    }
}
