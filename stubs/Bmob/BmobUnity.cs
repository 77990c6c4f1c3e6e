// Stand-in for the Bmob cloud SDK's client component: the calls the game makes, answered by the in-memory server (BmobServer) on a later frame, as a network answer would come.
using System;
using cn.bmob.io;
using UnityEngine;

namespace cn.bmob.api
{
    public class BmobUnity : MonoBehaviour
    {
        public string ApplicationId;
        public string RestKey;

        public void Create(BmobTable data, BmobCallback<CreateCallbackData> callback)
        {
            Answer(callback, () =>
            {
                return new CreateCallbackData { objectId = BmobServer.Insert(data.table, null, BmobServer.ToRow(data)) };
            });
        }

        public void Get<T>(string tableName, string objectId, BmobCallback<T> callback) where T : BmobTable, new()
        {
            Answer(callback, () => BmobServer.FromRow<T>(BmobServer.Read(tableName, objectId)));
        }

        public void Update(string tableName, string objectId, BmobTable data, BmobCallback<UpdateCallbackData> callback)
        {
            Answer(callback, () =>
            {
                BmobServer.Change(tableName, objectId, BmobServer.ToRow(data));
                return new UpdateCallbackData();
            });
        }

        public void Delete(string tableName, string objectId, BmobCallback<DeleteCallbackData> callback)
        {
            Answer(callback, () =>
            {
                BmobServer.Remove(tableName, objectId);
                return new DeleteCallbackData();
            });
        }

        public void Find<T>(string tableName, BmobQuery query, BmobCallback<QueryCallbackData<T>> callback) where T : BmobTable, new()
        {
            Answer(callback, () =>
            {
                QueryCallbackData<T> data = new QueryCallbackData<T>();
                foreach (Newtonsoft.Json.Linq.JObject row in BmobServer.Match(tableName, query._equalTo))
                {
                    data.results.Add(BmobServer.FromRow<T>(row));
                }
                return data;
            });
        }

        /// <summary>Registers a user; a taken user name fails.</summary>
        public void Signup(BmobUser user, BmobCallback<SignupCallbackData> callback)
        {
            Answer(callback, () =>
            {
                if (BmobServer.FindUser(user.username, null) != null)
                {
                    throw new BmobException("username '" + user.username + "' already taken.");
                }
                BmobServer.Insert(BmobUser.TABLE, null, BmobServer.ToRow(user));
                return new SignupCallbackData();
            });
        }

        /// <summary>Signs a registered user in; an unknown name or a wrong password fails.</summary>
        public void Login(string username, string password, BmobCallback<BmobUser> callback)
        {
            Answer(callback, () =>
            {
                Newtonsoft.Json.Linq.JObject row = BmobServer.FindUser(username, password);
                if (row == null)
                {
                    throw new BmobException("username or password incorrect.");
                }
                BmobUser user = BmobServer.FromRow<BmobUser>(row);
                user.password = null;
                return user;
            });
        }

        /// <summary>
        /// The server does the work when the request is made; its answer reaches the callback on a
        /// later frame, unless this component is gone by then. A BmobException becomes the failure.
        /// </summary>
        private void Answer<T>(BmobCallback<T> callback, Func<T> request) where T : class
        {
            T resp = null;
            BmobException failure = null;
            try
            {
                resp = request();
            }
            catch (BmobException e)
            {
                failure = e;
            }
            NativeBridge.Later(() =>
            {
                if (this == null || callback == null)
                {
                    return;
                }
                callback(resp, failure);
            });
        }
    }
}
