/*
 * A minimal state machine. GameState subclasses supply Enter, Exit and Execute hooks.
 * GameStateManager holds one current state, calls Exit on the old one and then Enter on the new
 * one when it switches, and runs Execute on each Update.
 */
namespace Brasanix
{
    internal abstract class GameState
    {
        public abstract void Enter();
        public abstract void Exit();
        public abstract void Execute();
    }

    internal class GameStateManager
    {
        protected GameState state;

        public void ChangeState(GameState nextState)
        {
            // Switching to the state already held does nothing, so its Exit and Enter do not run
            // again. Passing null is allowed and leaves the manager with no state.
            if (state == nextState)
                return;

            if (state != null)
                state.Exit();

            state = nextState;

            if (state != null)
                state.Enter();
        }

        public void Update()
        {
            if (state != null)
                state.Execute();
        }
    }
}
