/// <summary>
/// An action that can put its object back into its starting state.
/// </summary>
public interface IResetableAction
{
	void ResetLogic();
}
