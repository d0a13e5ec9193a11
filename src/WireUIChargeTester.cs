/*
 * Caches the WireUICharge that RequireComponent guarantees on the same object, next to a
 * serialized charge value.
 */
using UnityEngine;

[RequireComponent(typeof(WireUICharge))]
public class WireUIChargeTester : MonoBehaviour
{
    private WireUICharge _wireUICharge;
    [SerializeField] private int _charge;

    private void Awake()
    {
        _wireUICharge = GetComponent<WireUICharge>();
    }
}
