/// <summary>
/// A game action that a trigger, tap or another action runs.
/// </summary>
public interface IAction
{
	void ActionLogic();
}
