namespace VelbeTo
{
    /// <summary>
    /// A Declarative State engine.
    /// </summary>
    /// <typeparam name="T">The Controller Entity</typeparam>
    public abstract class State<T>
    {
        /// <summary>
        /// The action to perform when you first start off.
        /// </summary>
        /// <param name="owner"></param>
        public abstract void Enter(T owner);

        /// <summary>
        /// The action to perform throughout the state
        /// </summary>
        /// <param name="owner">The object in question</param>
        public abstract void Execute(T owner);

        /// <summary>
        /// The action to perform when you are about to exit
        /// </summary>
        /// <param name="owner">The object in question</param>
        public abstract void Exit(T owner);
    }
}
