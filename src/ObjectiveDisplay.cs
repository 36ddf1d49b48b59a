/*
 * A MonoBehaviour whose Start and Update hooks are both empty.
 */
using UnityEngine;

public class ObjectiveDisplay : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
