/*
 * Exposes a single read-only platform value, Windows or SteamDeck.
 */
using UnityEngine;

public static class PlatformManager
{
    public enum Platform { Windows, SteamDeck }

    private static readonly Platform s_activePlatform;

    public static Platform ActivePlatform => s_activePlatform;
}
