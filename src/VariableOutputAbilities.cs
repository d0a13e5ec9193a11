namespace VariableOutputAbilities { }
