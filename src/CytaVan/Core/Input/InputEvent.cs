/*
 * Input event kinds, with None (0) first, then press, move, tap, swipe, zoom and drag.
 */
namespace CytaVan.Core.Input
{
	public enum InputEvent
	{
		None,
        Press,
		Move,
		Release,
		Tap,
		DoubleTap,
		Swipe,
        Zoom,
        Acceleration,
        Drag
	}
}
