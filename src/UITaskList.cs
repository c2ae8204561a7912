/*
 * A component whose Start and Update hooks do nothing.
 */
using UnityEngine;
using UnityEngine.Events;
using TMPro;

public class UITaskList : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {
    }
}
