namespace SevenBattlesSTD { }
