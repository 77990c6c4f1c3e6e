// Stand-in for the Bmob cloud SDK's callback and the answers its calls hand to it.
using System;
using System.Collections.Generic;

namespace cn.bmob.io
{
    /// <summary>Gets the answer, or null and the exception when the call failed.</summary>
    public delegate void BmobCallback<T>(T resp, BmobException exception);

    public class BmobException : Exception
    {
        public BmobException(string message) : base(message)
        {
        }
    }

    public class CreateCallbackData
    {
        public string objectId;
    }

    public class UpdateCallbackData
    {
    }

    public class DeleteCallbackData
    {
    }

    public class SignupCallbackData
    {
    }

    public class QueryCallbackData<T>
    {
        public List<T> results = new List<T>();
    }
}
