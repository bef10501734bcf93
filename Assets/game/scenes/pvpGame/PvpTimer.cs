/*
 * Counts a number of seconds down by Time.deltaTime on each Refresh and reports the rounded
 * remainder through the callback; Complete becomes true once the count has reached zero.
 */
using System;
using DraneTro.Async;
using DraneTro.Unity;
using UnityEngine;

namespace Assets.game.scenes.pvpGame
{
    public class PvpTimer
    {
        private readonly Action<int> _onTimer;

        private bool _destroyed;
        private float _time;
        private bool _complete;
        
        public bool Complete => _complete;
        public float TimeValue => _time;

        
        public PvpTimer(Action<int> onTimer)
        {
            _onTimer = onTimer;
            
            // Reports 0 at once, before any Start, so the callback runs during construction.
            _onTimer(0);
            
            Future.DoWhile(Refresh);
        }

        public void Start(float seconds)
        {
            _time = seconds;
            _complete = false;
        }

        private bool Refresh()
        {
            if (_destroyed)
                return false;
            
            // Complete turns true only on the refresh after the time reaches zero or below. For
            // example, 0.01 minus a 0.016 frame reports 0, and Complete is set on the next
            // refresh.
            if (_time > 0)
            {
                _time -= Time.deltaTime;
                _onTimer(Mathf.RoundToInt(_time));
                _complete = false;
                
                return true;
            }
                
            _complete = true;
            return true;
        }

        public void Destroy()
        {
            _destroyed = true;
        }
    }
}
