namespace Priretro.Netcore.Utils.Exceptions
{
    /// <summary>
    /// Turns an exception into an Exception command for the runtime of the failing command.
    /// </summary>
    public static class ExceptionSerializer
    {
        public static Command SerializeException(Exception exception, Command command)
        {
            return new Command(command.RuntimeName, CommandType.Exception, exception.GetType().Name,
                exception.Message, exception.StackTrace ?? "", command.ToString());
        }
    }
}
