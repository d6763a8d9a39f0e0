/*
 * Loads the scene at build index 1 three seconds after this component starts.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using UnityEngine;

[Serializable]
public class LoadNext : MonoBehaviour
{
    public LoadNext()
    {
    }

    /// <summary>
    /// Returning IEnumerator makes Unity run Start as a coroutine.
    /// </summary>
    public IEnumerator Start()
    {
        yield return new WaitForSeconds(3f);
        Application.LoadLevel(1);
    }

    public void Update()
    {
    }

    public void Main()
    {
    }
}
