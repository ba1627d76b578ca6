/// <summary>
/// Tabs of the store.
/// </summary>
public enum StoreSection
{
	Chapters,
	Clothing,
	Crystals,
	Magic
}
