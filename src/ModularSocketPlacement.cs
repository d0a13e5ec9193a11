namespace ModularSocketPlacement { }
