/*
 * Pairs a writing script, such as Latin or Korean, with a TextMeshPro font asset.
 */
using System;
using TMPro;

public enum FontScript
{
    Latin,
    Japanese,
    Cyrillic,
    Korean,
    SimplifiedChinese,
    TraditionalChinese
}

[Serializable]
public struct FontSet
{
    public FontScript script;
    public TMP_FontAsset font;
}
