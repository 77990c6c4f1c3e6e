// Stand-in for the Bmob cloud SDK's query: the conditions a Find matches rows against.
using System.Collections.Generic;

namespace cn.bmob.io
{
    public class BmobQuery
    {
        internal readonly List<KeyValuePair<string, object>> _equalTo = new List<KeyValuePair<string, object>>();

        /// <summary>Keeps the rows whose column equals the value.</summary>
        public BmobQuery WhereEqualTo(string column, object value)
        {
            _equalTo.Add(new KeyValuePair<string, object>(column, value));
            return this;
        }
    }
}
