/*
 * Scrolls a sky texture each frame by adding uvAnimationRate times the frame time to its offset.
 */
using UnityEngine;

public class CampSky : Basic
{
    public Vector2 uvAnimationRate = new Vector2( 1.0f, 0.0f );
    public string textureName = "_BaseMap";

    Vector2 uvOffset = Vector2.zero;

    void LateUpdate()
    {
        uvOffset += (uvAnimationRate * Time.deltaTime);
        // Reading material gives this renderer its own material instance.
        GetComponent<MeshRenderer>().material.SetTextureOffset( textureName, uvOffset );
    }
}
