/*
 * A component marked obsolete that holds only a reference to an HPConfig.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Obsolete("Can be removed")]
public class HPProjection: MonoBehaviour
{
    public HPConfig hPConfig;

}
