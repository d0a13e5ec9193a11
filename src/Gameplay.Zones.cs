namespace Gameplay.Zones { }
