/*
 * Module enums: jack colors, how jack colors are randomized or set, input versus output jacks,
 * drop slots, icon categories and rarity. ModuleRarity is the only one marked Serializable.
 */
using System;

public enum JackColor
{
    universal, red, green, blue, viral
}

public enum JackColorRandomization
{
    unset, fullyRandom, randomExclusive, ofSingleRandomColor, noRandomization
}

public enum JackColorSetMode
{
    referencedColor, randomExceptForReferencedColor
}

public enum JackType
{
    inputJack, outputJack
}

public enum ModuleDropSlot
{
    source, passthrough, output
}

public enum ModuleIcon
{
    passive,
    storage,
    energy,
    attack,
    defense,
    gravmanipulation,
    healing,
    factory,
    utility,
    threat,
    plasma,
    might,
    engine,
    modular
}

[Serializable]
public enum ModuleRarity
{
    common, uncommon, rare, unique
}
