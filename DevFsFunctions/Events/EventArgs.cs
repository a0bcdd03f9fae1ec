namespace DevFsFunctions.Events
{
    /// <summary>
    /// Event arguments that carry one value of type T.
    /// </summary>
    public class EventArgs<T> : System.EventArgs
    {
        public EventArgs(T argument)
        {
            theArgument = argument;
        }

        public T theArgument { get; private set; }
    }
}
