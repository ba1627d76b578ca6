/*
 * Input strategy contract: Activate and Deactivate, an Update step, and enable, disable and query
 * toggles for each InputEvent.
 */
using CytaVan.Core.Input;

public interface IInputControllerStrategy
{
	void Activate();

	void Deactivate();

	void Update();

	void EnableEvent(InputEvent inputEvent);

	void DisableEvent(InputEvent inputEvent);

	bool IsEventEnabled(InputEvent inputEvent);
}
