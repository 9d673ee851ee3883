using System;

namespace ZALBEREN.Infrastructure.Common.Exceptions
{
    public static class ExceptionHelper
    {
        /// <summary>
        /// Logs the exception, with its stack trace, on the standard error stream under the
        /// policy name, e.g. "2024-05-01 10:00:00 [Presentation] System.Exception: ...".
        /// </summary>
        public static void ProcessException(Exception exception, string policy)
        {
            Console.Error.WriteLine("{0:yyyy-MM-dd HH:mm:ss} [{1}] {2}", DateTime.Now, policy, exception);
        }
    }
}
