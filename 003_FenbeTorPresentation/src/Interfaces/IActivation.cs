using System.Collections.Generic;
using System.Security;
using FenbeTor.Logic;

namespace FenbeTor.Presentation.Interfaces
{
	/// <summary>
	/// Interface for support of activation view. 
	/// </summary>
	public interface IActivation
	{
		/// <summary>
		/// Flag of current device activation state.
		/// </summary>
		bool IsActivated
		{
			// Read-only; activation state changes only through Activate, Deactivate or
			// TryActivate.
			get;
		}

        /// <summary>
        /// Flag for use single vendor mode
        /// </summary>
        bool UseSingleVendor { get; }

		/// <summary>
		/// Try to activate current device without user interaction.
		/// </summary>
        void TryActivate();

		/// <summary>
		/// Activate current device using conception of authorization provider.
		/// </summary>
		/// <param name="userName">User name.</param>
		/// <param name="password">User password.</param>
		/// <param name="provider">Name of authorization provider.</param>
		void Activate( string userName, SecureString password, string provider );

		/// <summary>
		/// Deactivate current device. 
		/// </summary>
		void Deactivate();

		/// <summary>
		/// Report activation status.
		/// </summary>
		void UpdateActivationInformation();

		/// <summary>
		/// Update account information, like user name and activation status. 
		/// </summary>
		void UpdateAccountInformation();

        /// <summary>
        /// Initiates account joining process.
        /// </summary>
        /// <param name="userId">Our user ID.</param>
        /// <param name="operatorUrl">Operator url.</param>
        bool InitiateJoinAccount(string userId, string operatorUrl);

        /// <summary>
        /// Request a vendor id list.
        /// </summary>
        void RequestVendorIdListAsync();
	}

	/// <summary>
	/// Interface for managing activation view.
	/// </summary>
	public interface IActivationView
	{
		/// <summary>
		/// User name.
		/// </summary>
		string AccountUserName
		{
			// Write-only, so the view only displays what the presenter pushes.
			set;
		}

		/// <summary>
		/// Activation flag.
		/// </summary>
		bool IsActivated
		{
			set;
		}

		/// <summary>
		/// Focus on the view.
		/// </summary>
		void Focus();

        /// <summary>
        /// Set a vendor information list.
        /// </summary>
        /// <param name="list">List.</param>
        void SetVendorIdList(IList<VendorInfo> list);
	}
}
