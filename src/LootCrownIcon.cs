/*
 * Tints a crown image with the inspector-set colour for a loot grade. RefreshColor maps the grade
 * through GetColor and writes the result to the image.
 */
using UnityEngine;
using UnityEngine.UI;

public class LootCrownIcon : MonoBehaviour
{
    [SerializeField]
    private Image _iconImage;

    [SerializeField]
    private Color _colorSpecial;
    [SerializeField]
    private Color _colorGold;
    [SerializeField]
    private Color _colorSilver;
    [SerializeField]
    private Color _colorBronze;

    private Color GetColor(LootGrade lootGrade)
    {
        // Any grade not listed maps to Color.clear, which makes the icon fully transparent.
        return lootGrade switch
        {
            LootGrade.special => _colorSpecial,
            LootGrade.gold => _colorGold,
            LootGrade.silver => _colorSilver,
            LootGrade.bronze => _colorBronze,
            _ => Color.clear,
        };
    }
    public void RefreshColor(LootGrade lootGrade)
    {
        _iconImage.color = GetColor(lootGrade);
    }
}
