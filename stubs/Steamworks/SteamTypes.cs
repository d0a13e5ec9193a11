// Stand-in for Steamworks.NET: the value types, results and flags that the game passes to and receives from Steam.
namespace Steamworks
{
    public enum EResult
    {
        k_EResultOK = 1,
        k_EResultInvalidParam = 8,
    }

    public enum EOverlayToStoreFlag
    {
        k_EOverlayToStoreFlag_None = 0,
    }

    public struct AppId_t
    {
        public uint m_AppId;

        public AppId_t(uint value)
        {
            m_AppId = value;
        }

        public static explicit operator uint(AppId_t appId)
        {
            return appId.m_AppId;
        }
    }

    /// <summary>A game id built from an app id: the app id in the low 24 bits, the type (0, an app) above.</summary>
    public struct CGameID
    {
        public ulong m_GameID;

        public CGameID(AppId_t appId)
        {
            m_GameID = appId.m_AppId & 0xFFFFFFu;
        }

        public static explicit operator ulong(CGameID gameID)
        {
            return gameID.m_GameID;
        }
    }

    public struct UserStatsReceived_t
    {
        public ulong m_nGameID;
        public EResult m_eResult;
    }

    public struct UserStatsStored_t
    {
        public ulong m_nGameID;
        public EResult m_eResult;
    }
}
