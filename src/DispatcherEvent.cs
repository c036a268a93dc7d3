/*
 * Holds a score in a single, lazily created instance; every assignment to Score, even of an
 * unchanged value, raises the score event with the new value.
 */
using UnityEngine;
using System;


public class DispatcherEvent {

    public event Action<int> score;

    private int _score;
    public int Score
    {
        get
        {
            return _score;
        }
        set
        {
            _score = value;
            if(score != null)
            {
                this.score(value);
            }
        }
    }

    private static DispatcherEvent _instance = null;
    public static DispatcherEvent Instance {
        get
        {
            if(_instance == null)
            {
                _instance = new DispatcherEvent();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Private, so Instance is the only way to get one.
    /// </summary>
    private DispatcherEvent() {}
}
