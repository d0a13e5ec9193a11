namespace Combat.Graviton { }
