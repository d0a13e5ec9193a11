/*
 * A camp scene object that exposes a representation config set in the inspector.
 */
using UnityEngine;

public class CampCell : Basic, IRepresentable
{
    [SerializeField]
    protected RepresentationConfig representationConfig;
    public RepresentationConfig RepresentationConfig { get { return representationConfig; } }
}
