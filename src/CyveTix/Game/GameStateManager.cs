/*
 * Drives a per-frame integer state machine: subclasses request a state, optionally after a delay,
 * and Update switches to it, fires OnGameStateChanged once, then calls the per-state and per-frame
 * hooks.
 */
using UnityEngine;

namespace CyveTix.Game
{ 
    public class GameStateManager : MonoBehaviour
    {
	    int prevState = 0;
	    int currState = 0;
	    int nextState = 0;

	    float waitTime = 0.0f;

        protected void SetGameState(int state) { nextState = state; }
        protected int GetGameState() { return currState; }
        protected int GetNextState() { return nextState; }

        protected void WaitGameState(int state, float time)
        {
            waitTime = time;
            nextState = state;
            // Using -1 forces a detected change even when re-entering the same state; OnGameState
            // receives -1 until the wait ends.
            currState = -1;
        }

        protected virtual void OnGameStateChanged(int state) { }
        protected virtual void OnGameState(int state) { }
        protected virtual void UpdateGame() { }

	    void Update()
	    {
            waitTime -= Time.deltaTime;
            if ((currState != nextState) && (waitTime <= 0.0f))
            {
                prevState = currState;
                currState = nextState;
                OnGameStateChanged(currState);
            }
		    OnGameState(currState);
            UpdateGame();
	    }
    }
}
