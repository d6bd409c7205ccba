using System;

/// <summary>
/// The player's progression through the game; it is saved with the game.
/// </summary>
[Serializable]
public class GameProgression
{
}
