using System;
using C1.Win.Touch;

// Types the touch processors hand manipulations through. Written from their callers
// (TouchProcessor, TouchSession, TouchConfiguration).

/// <summary>
/// Receives the manipulations of a touch session.
/// </summary>
public interface ITouchDestination
{
    void StartManipulation(TouchManipulation manipulation);
    void ProcessManipulation(TouchManipulation manipulation);
}

/// <summary>
/// Finds the destination under a point of the control's client area (null for none).
/// </summary>
public delegate ITouchDestination HitTestDelegate(int x, int y);

/// <summary>
/// The manipulations a destination supports (the four low bits of the configuration).
/// </summary>
[Flags]
public enum Manipulations
{
    None = 0,
    TranslateX = 1,
    TranslateY = 2,
    Scale = 4,
    Rotate = 8,
    All = 15
}
