/*
 * Typed constants cast from raw integers, so code can pass TLS versions that the older
 * SslProtocols enum has no named members for.
 */
using System.Security.Authentication;

namespace System.Security.Authentication
{
    ///
    /// <summary>
    /// In 2.0, SslProtocols.Tls12 is not natively available.
    /// </summary>
    /// 
    public static class SslProtocolsExtensions
    {
        // https://docs.microsoft.com/en-us/dotnet/api/system.security.authentication.sslprotocols?view=netframework-4.8
        public const SslProtocols Tls12 = (SslProtocols) 0x00000C00;
        public const SslProtocols Tls11 = (SslProtocols) 0x00000300;
    }
}
