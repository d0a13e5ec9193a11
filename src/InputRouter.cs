/*
 * Connects Input System actions to the game's InputActionButton and InputActionVector2 wrappers,
 * using pairs set in the inspector. While the router is enabled, each action's performed event
 * calls the paired wrapper's Perform. Disabling removes the same handlers, so a disabled router
 * forwards nothing.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class InputRouter : MonoBehaviour
{
    [SerializeField] private List<InputActionButtonPair> _inputActionButtonPairs = new List<InputActionButtonPair>();
    [SerializeField] private List<InputActionVector2Pair> _inputActionVector2Pairs = new List<InputActionVector2Pair>();

    [System.Serializable]
    private class InputActionButtonPair
    {
        public InputActionReference InputActionReference;
        public InputActionButton InputActionButton;
    }

    [System.Serializable]
    private class InputActionVector2Pair
    {
        public InputActionReference InputActionReference;
        public InputActionVector2 InputActionVector2;
    }
    
    private void OnEnable()
    {
        foreach (var inputActionButtonPair in _inputActionButtonPairs)
        {
            inputActionButtonPair.InputActionReference.action.performed += inputActionButtonPair.InputActionButton.Perform;
        }
        
        foreach (var inputActionVector2Pair in _inputActionVector2Pairs)
        {
            inputActionVector2Pair.InputActionReference.action.performed += inputActionVector2Pair.InputActionVector2.Perform;
        }
    }

    /// <summary>
    /// Removes the exact delegates added in OnEnable; otherwise re-enabling would add them again
    /// and each performed event would reach Perform twice.
    /// </summary>
    private void OnDisable()
    {
        foreach (var inputActionVector2Pair in _inputActionVector2Pairs)
        {
            inputActionVector2Pair.InputActionReference.action.performed -= inputActionVector2Pair.InputActionVector2.Perform;
        }
        
        foreach (var inputActionButtonPair in _inputActionButtonPairs)
        {
            inputActionButtonPair.InputActionReference.action.performed -= inputActionButtonPair.InputActionButton.Perform;
        }
    }
}
