using System;

namespace Zalvaren.Dratalio.Mobile.App.Helper
{
    /// <summary>
    /// Writes a caught exception to the debug output and the error console.
    /// </summary>
    public static class LogException
    {
        public static void Log(Exception ex)
        {
            System.Diagnostics.Debug.WriteLine(ex.ToString());
            Console.Error.WriteLine(ex.ToString());
        }
    }
}
