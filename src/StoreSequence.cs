/*
 * Acts like `LevelSequenceHappening` and adds no members.
 */
using UnityEngine;

public class StoreSequence : LevelSequenceHappening 
{

}
