/*
 * Runs Perform synchronously, then yields once so the operation can be driven as a coroutine.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class BasicOperationCoroutine : BasicOperation
{
    public virtual IEnumerator PerformAsCoroutine()
    {
        Perform();
        yield return null;
    }
}
