namespace Demo.Service
{
    /// <summary>
    /// Implements IGreetService.
    /// </summary>
    public class GreetService : IGreetService
    {
        /// <summary>
        /// Greets a name.
        /// </summary>
        public string Greet(string name)
        {
            return "Hello, " + name + "!";
        }
    }
}
