/// <summary>
/// Attribute structs for remote configuration: filter arrays of keys, types and schema ids, app
/// level, score and version, and a user expansion flag.
/// </summary>
public struct RemoteConfigFilterAttributes
{
    public string[] key;
    public string[] type;
    public string[] schemaId;
}

public struct appAttributes
{
    public int level;
    public int score;
    public string appVersion;
}

public struct userAttributes
{
    public bool expansionFlag;
}
