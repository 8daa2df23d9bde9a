using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.ixvoto.gameplay.ui
{
    /// <summary>
    /// Offers the keyboard to its handlers each frame, highest priority first, until one of them
    /// reports it handled the input.
    /// </summary>
    public class InputProcessor : MonoBehaviour
    {
        private struct KeyboardHandler
        {
            public int Priority;
            public Func<bool> Handler;
        }

        private readonly List<KeyboardHandler> keyboardHandlers = new List<KeyboardHandler>();

        public void AddKeyboardHandler(int priority, Func<bool> handler)
        {
            // Inserted after every handler of the same or higher priority, so earlier ones of a
            // priority go first.
            int index = keyboardHandlers.FindIndex(h => h.Priority < priority);
            if (index < 0)
            {
                index = keyboardHandlers.Count;
            }

            keyboardHandlers.Insert(index, new KeyboardHandler { Priority = priority, Handler = handler });
        }

        public void RemoveKeyboardHandler(Func<bool> handler)
        {
            keyboardHandlers.RemoveAll(h => h.Handler == handler);
        }

        private void Update()
        {
            // A copy, so a handler may add or remove handlers while it runs.
            foreach (KeyboardHandler keyboardHandler in keyboardHandlers.ToArray())
            {
                if (keyboardHandler.Handler())
                {
                    return;
                }
            }
        }
    }
}
