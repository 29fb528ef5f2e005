// Stands in for the native book engine: the request that joins an account.
using System;

namespace Dalrifen.BookEngine
{
    /// <summary>
    /// Answers the page of the operator where the user confirms the join: the operator URL with
    /// the user's id.
    /// </summary>
    public class DRMAccountJoinRequestClass : DRMRequestClass, IDRMAccountJoinRequest, DRMAccountJoinRequest
    {
        private string userId;
        private string operatorUrl;

        public void Init(string userID, string operatorURL, string titleBook = "")
        {
            this.userId = userID ?? string.Empty;
            this.operatorUrl = operatorURL ?? string.Empty;
        }

        public string FollowUpURL { get; private set; } = string.Empty;

        internal override Errors Run()
        {
            return EngineState.WhenActivated(() =>
            {
                if (this.operatorUrl.Length == 0)
                    return Errors.ADEPT_NO_OPERATOR_URL;
                FollowUpURL = this.operatorUrl + (this.operatorUrl.Contains("?") ? "&" : "?") + "join=" + Uri.EscapeDataString(this.userId);
                return Errors.NO_ERRORS;
            });
        }
    }
}
