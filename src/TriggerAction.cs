/// <summary>
/// Trigger actions: Enable (0) and Disable (1).
/// </summary>
public enum TriggerAction
{
    Enable,
    Disable
}
