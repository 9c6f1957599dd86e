// Stands in for native plug-in callbacks, which reach the game on a later frame, not inside the call.
using System;
using System.Collections.Generic;
using UnityEngine;

static class Later
{
    static Runner runner;

    public static void Run(Action action)
    {
        if (!runner)
        {
            var go = new GameObject("plugin_answers");
            UnityEngine.Object.DontDestroyOnLoad(go);
            runner = go.AddComponent<Runner>();
        }
        runner.due.Add(action);
    }

    class Runner : MonoBehaviour
    {
        internal readonly List<Action> due = new();
        void Update()
        {
            Action[] now = due.ToArray();
            due.Clear();
            foreach (Action a in now) a();
        }
    }
}
