namespace Demo.Service
{
    /// <summary>
    /// Service of the example plug-in, registered scoped by the loader.
    /// </summary>
    public interface IGreetService
    {
        /// <summary>
        /// Greets a name.
        /// </summary>
        string Greet(string name);
    }
}
