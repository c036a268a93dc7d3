/*
 * Declares screen and dialog operations: pooling UI objects, starting screens with an overlay flag
 * or a named loading screen, and showing or dismissing dialogs.
 */
using System;
using UnityEngine;

namespace garlavio
{
    public interface ISceneManager
    {
        void AddToUIPool(GameObject obj);

        void StartScreen(string name, bool overlay = true);

        void StartScreen(string name, string loadingScreenName);

        void ShowDialog(DialogParams options);

        void DismissDialog(string name, object result = null, Action callback = null);
    }
}
