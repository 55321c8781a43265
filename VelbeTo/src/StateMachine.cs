/*
 * Runs states for an owner of type T. Update executes the global state and then the current one on
 * each call, and ChangeState exits the current state, records it as previous and enters the new
 * one. The Initialize methods set states directly, with no Enter or Exit calls.
 */
using System;

namespace VelbeTo
{
    public class StateMachine<T>
    {
        protected T owner;
        protected State<T> currentState;
        protected State<T> previousState;
        protected State<T> globalState;

        public StateMachine(T Owner)
	    {
                
            owner = Owner;
	    }

        public void InitializeCurrentState(State<T> intialCurrentState)
        {
            currentState = intialCurrentState;
        }
        public void InitializePreviousState(State<T> intialPreviousState)
        {
            previousState = intialPreviousState;
        }
        public void InitializeGlobalState(State<T> intialGlobalState)
        {
            globalState = intialGlobalState;
        }
        

        public void Update()
        {
            if (globalState != null)
            {
                globalState.Execute(owner);
            }

            if (currentState != null)
            {
                currentState.Execute(owner);
            }
        }

        /// <summary>
        /// A null target is ignored. Because each change records the state being left,
        /// RevertToPreviousState goes back, and calling it again returns to where it started.
        /// </summary>
        public void ChangeState(State<T> newState)
        {
            if (newState != null)
            {
                previousState = currentState;
                currentState.Exit(owner);
                currentState = newState;
                currentState.Enter(owner);
            }
        }

        public void RevertToPreviousState()
        {
            ChangeState(previousState);
        }


        public State<T> CurrentState
        {
            get { return currentState; }
        }
        public State<T> PreviousState
        {
            get { return previousState; }
        }
        public State<T> GlobalState
        {
            get { return globalState; }
        }

        public bool inInState(State<T> state)
        {
            // Compares runtime types, so any instance of the same state class counts as a match.
            if (currentState.GetType().Equals(state.GetType()))
                return true;
            else
                return false;                          
        }

    }
}
