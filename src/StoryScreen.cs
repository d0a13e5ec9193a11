using UnityEngine;

/// <summary>
/// Left screen half shown in story mode, beside the level selection; relies entirely on ScreenHalf
/// behaviour.
/// </summary>
public class StoryScreen : ScreenHalf
{
}
