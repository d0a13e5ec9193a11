/*
 * Shared base for module unlock bars. It holds the spawned pip elements, the prefab and layout
 * parent used to create them, and the description colours that subclasses switch between.
 */
using System.Linq;
using System.Collections.Generic;
using TMPro;
using Unity.Mathematics;
using UnityEngine;

public abstract class UnlockBarModulesAbstract: UIElement
{

    #region Fields

    /// <summary>
    /// The list order gives each pip's position; pips find their slot with IndexOf.
    /// </summary>
    public List<UIElement> Bits = new List<UIElement>();
    [SerializeField]
    protected GameObject bitPrefab;
    [SerializeField]
    protected Transform layoutGroup;

    [SerializeField]
    protected TextMeshProUGUI _description;
    [SerializeField]
    protected Color _colorDefault;
    [SerializeField]
    protected Color _colorFullyUnlocked;

    #endregion

    #region Bits

    protected void DestroyBits()
    {
        foreach (UIElement unlockBarBit in Bits.ToList())
        {
            Destroy(unlockBarBit.gameObject);
        }
        Bits.Clear();
    }

    #endregion
}
