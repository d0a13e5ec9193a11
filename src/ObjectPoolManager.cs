/*
 * Builds a reusable pool of wire charge objects at startup instead of instantiating one each time.
 */
using UnityEngine;
using UnityEngine.Pool;

public class ObjectPoolManager : BasicManager<ObjectPoolManager>
{
    public ObjectPool<GameObject> WireChargePool { get; private set; }
    [SerializeField] private GameObject _wireChargePrefab;

    public override void Awake()
    {
        base.Awake();
        // New objects are parented to this manager; getting activates, releasing deactivates,
        // collection check is on, default capacity 12, and objects released past 48 kept are
        // destroyed.
        WireChargePool = new ObjectPool<GameObject>(
            () => Instantiate(_wireChargePrefab, transform),
            wireChargeObject => { wireChargeObject.SetActive(true); },
            wireChargeObject => { wireChargeObject.SetActive(false); },
            wireChargeObject => { Destroy(wireChargeObject); },
            true, 12, 48);
    }
}
