// Stands in for the native book engine: the request that joins an account.
using System;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// Not done yet: its own members throw NotSupportedException, and so do the request members
    /// it has from DRMRequestClass.
    /// </summary>
    public class DRMAccountJoinRequestClass : DRMRequestClass, IDRMAccountJoinRequest, DRMAccountJoinRequest
    {
        public void Init(string userID, string operatorURL, string titleBook = "")
        {
            throw new NotSupportedException();
        }

        public string FollowUpURL
        {
            get { throw new NotSupportedException(); }
        }
    }
}
