// Stand-in for DbLoginLib, the client of the product's sign-in service.
namespace DbLoginLib
{
    public static class Util
    {
        public delegate void UpdateStatus(string status);
        public delegate void ChangeEnvironment(string environment);
        public delegate void ChangeLanguage(string language);
    }
}
