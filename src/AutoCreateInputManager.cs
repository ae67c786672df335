/*
 * Adds an InputManager to this object and loads its configuration, but only when no InputManager
 * instance exists yet.
 */
using UnityEngine;
using TeamUtility.IO;

public class AutoCreateInputManager : MonoBehaviour
{
    void Start()
    {
        if (InputManager.Instance == null)
        {
            InputManager im = gameObject.AddComponent<InputManager>();
            InputManager.Load();
        }
    }

    void Update()
    {

    }
}
