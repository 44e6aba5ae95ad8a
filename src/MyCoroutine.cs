/*
 * Runs coroutines for plain classes (such as the setup state) on one hidden object that lives
 * across scenes.
 */
using System.Collections;
using UnityEngine;

public class MyCoroutine : MonoBehaviour
{
    public static MyCoroutine runner;

    public static Coroutine Start(IEnumerator routine)
    {
        if (runner == null)
        {
            runner = new GameObject("MyCoroutine").AddComponent<MyCoroutine>();
            DontDestroyOnLoad(runner.gameObject);
        }

        return runner.StartCoroutine(routine);
    }
}
