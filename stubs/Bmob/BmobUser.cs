// Stand-in for the Bmob cloud SDK's user, a row of the server's user table.
namespace cn.bmob.io
{
    public class BmobUser : BmobTable
    {
        public const string TABLE = "_User";

        public string username;
        public string password;

        public BmobUser() : base(TABLE)
        {
        }
    }
}
