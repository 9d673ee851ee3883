/*
 * Typed constants cast from raw integers, so code can assign TLS protocol values that the older
 * SecurityProtocolType enum has no named members for.
 */
namespace System.Net
{
    ///
    /// <summary>
    /// In 2.0, SecurityProtocolType.Tls12 is not natively available.
    /// </summary>
    /// 
    public static class SecurityProtocolTypeExtensions
    {
        // https://docs.microsoft.com/en-us/dotnet/framework/network-programming/tls

        public  const SecurityProtocolType Tls12 = (SecurityProtocolType) 0x00000C00;
        public const SecurityProtocolType Tls11 = (SecurityProtocolType) 0x00000300;
        public const SecurityProtocolType SystemDefault = (SecurityProtocolType) 0;
    }
}
