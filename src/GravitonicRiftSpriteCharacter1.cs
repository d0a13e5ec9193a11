/*
 * At start, shows the hurt body sprite of the current run's first squad character.
 */
using UnityEngine;
using UnityEngine.UI;

public class GravitonicRiftSpriteCharacter1 : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;

    public void Start()
    {
       spriteRenderer.sprite =(RunManager.instance.currentRun.playerSquad.Characters()[0] as PlayerCharacter).PlayerCharacterConfiguration.SpriteBodyHurt; 
    }
}
