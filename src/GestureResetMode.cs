/// <summary>
/// Gesture reset options: Default, NextFrame, or waiting for EndOfTouchSequence.
/// </summary>
public enum GestureResetMode
{
    Default,
    NextFrame,
    EndOfTouchSequence
};
