// Stand-in for the Bmob cloud SDK's table row base: the row's columns are the public instance fields of the derived class; objectId is set by the server.
namespace cn.bmob.io
{
    public abstract class BmobTable
    {
        public string objectId;

        private readonly string _tableName;

        protected BmobTable()
        {
        }

        protected BmobTable(string tableName)
        {
            _tableName = tableName;
        }

        /// <summary>The table a new row goes into: the name given, else the class name.</summary>
        public string table
        {
            get { return _tableName ?? GetType().Name; }
        }
    }
}
