// Stand-in for the helper that talks to a Flash movie through ExternalInterface
// (Flash.External.ExternalInterfaceProxy), which can't be had here. The control stand-in plays no
// movie, so Call reaches nothing and returns null; RaiseExternalInterfaceCall raises the event a
// movie's call into the host would. Not the helper's code.
namespace Flash.External
{
    /// <summary>A call from the movie: the function's name and its arguments.</summary>
    public class ExternalInterfaceCall
    {
        public ExternalInterfaceCall(string functionName, object[] arguments)
        {
            FunctionName = functionName;
            Arguments = arguments;
        }

        public string FunctionName { get; private set; }
        public object[] Arguments { get; private set; }
    }

    public class ExternalInterfaceCallEventArgs : System.EventArgs
    {
        public ExternalInterfaceCallEventArgs(ExternalInterfaceCall functionCall)
        {
            FunctionCall = functionCall;
        }

        public ExternalInterfaceCall FunctionCall { get; private set; }
    }

    public delegate object ExternalInterfaceCallEventHandler(object sender, ExternalInterfaceCallEventArgs e);

    public class ExternalInterfaceProxy
    {
        readonly AxShockwaveFlashObjects.AxShockwaveFlash _flash;

        public ExternalInterfaceProxy(AxShockwaveFlashObjects.AxShockwaveFlash flash)
        {
            _flash = flash;
        }

        /// <summary>Raised when the movie calls a host function.</summary>
        public event ExternalInterfaceCallEventHandler ExternalInterfaceCall;

        /// <summary>Calls a function of the movie; with no movie playing nothing answers.</summary>
        public object Call(string functionName, params object[] arguments)
        {
            return null;
        }

        /// <summary>Raises ExternalInterfaceCall as the movie calling functionName would.</summary>
        public object RaiseExternalInterfaceCall(string functionName, params object[] arguments)
        {
            var handler = ExternalInterfaceCall;
            return handler == null ? null : handler(_flash, new ExternalInterfaceCallEventArgs(new ExternalInterfaceCall(functionName, arguments)));
        }
    }
}
