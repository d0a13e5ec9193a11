/*
 * A component whose Start and Update hooks are empty.
 */
using UnityEngine;

public class ActionElementMessage : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
