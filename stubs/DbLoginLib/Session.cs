// Stand-in for DbLoginLib, the client of the product's sign-in service.
namespace DbLoginLib
{
    public static class Session
    {
        // Login_Standard: user name and password checked by the sign-in service.
        public enum LoginTypes { Login_Standard, Login_NT, Login_LDAP }
    }
}
