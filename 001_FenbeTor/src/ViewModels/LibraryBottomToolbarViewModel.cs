/*
 * Drives the library's bottom toolbar. It opens settings, about and URL dialogs through IDialogs,
 * runs the sign-in popup through IActivation, and shows cloud sync state. The account-type list
 * maps a vendor method key to a display name, and AccountTypeIndex holds the selected key. The
 * list starts with the default vendor and "other", and SetVendorIdList rebuilds it after a vendor
 * list request, which is sent at construction and each time the popup opens. Choosing "other"
 * shows the provider panel, and activation then sends the typed Provider instead of the selected
 * key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using FenbeTor.Controls;
using FenbeTor.Extensions;
using FenbeTor.Localization;
using FenbeTor.Logic;
using FenbeTor.Presentation;
using FenbeTor.Presentation.Interfaces;

namespace FenbeTor.ViewModels
{
	internal sealed class LibraryBottomToolbarViewModel : ICloudServiceView, IActivationView, INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		IDialogs dialogs;
		IActivation activation;

		RelayCommand showSettingsCommand;
		RelayCommand activateCommand;
		RelayCommand deactivateCommand;
		RelayCommand togglePopupCommand;
		RelayCommand showAboutCommand;
		RelayCommand navigateToUrlCommand;
		RelayCommand syncCommand;

		string accountUserName;
		bool isActivated = false;
		bool isPopupOpen = false;
		bool isProviderPanelVisible = false;
		string accountTypeIndex;

		/// <summary>
		/// Translated once in the constructor. The method is the dictionary key, and
		/// SetVendorIdList puts it first in every rebuilt list.
		/// </summary>
		readonly string DefaultVendorIDMethod;
		readonly string DefaultVendorIDName;
		IDictionary<string, string> accountTypes;

		DateTime lastSyncDate;
		CloudSyncState syncState;

		public LibraryBottomToolbarViewModel( IDialogs dialogs, IActivation activation )
		{
			this.dialogs = dialogs;
			this.activation = activation;

			DefaultVendorIDMethod = Localizer.GetTranslation( "vendor_id_method" );
			DefaultVendorIDName = Localizer.GetTranslation( "vendor_id_name" );

			// Placeholder list shown until the vendor list arrives. The "other" entry maps its
			// translated text to itself.
			accountTypes = new Dictionary<string, string>()
			{
				{ DefaultVendorIDMethod, DefaultVendorIDName },
				{ Localizer.GetTranslation( "other" ), Localizer.GetTranslation( "other" ) }
			};

			// Have the Core fetch the list of Vendor IDs
			this.activation.RequestVendorIdListAsync();

			// Assigned through the property so the provider-panel flag and its notifications are
			// set up from the start.
			AccountTypeIndex = DefaultVendorIDMethod;

			VendorUri = new Uri( Localizer.GetTranslation( "vendor_site_uri" ) );
			VendorUriText = Localizer.GetTranslation( "vendor_site_name" );
		}

		#region Commands
		public ICommand ShowSettingsCommand
		{
			get
			{
				if ( showSettingsCommand == null )
				{
					showSettingsCommand = new RelayCommand( a => dialogs.FileAssociationDialog() );
				}
				return showSettingsCommand;
			}
		}

		public ICommand DeactivateCommand
		{
			get
			{
				if ( deactivateCommand == null )
				{
					deactivateCommand = new RelayCommand( a => activation.Deactivate() );
				}
				return deactivateCommand;
			}
		}

		public ICommand ActivateCommand
		{
			get
			{
				if ( activateCommand == null )
				{
					// The parameter must be the PasswordBox. The popup closes first. The password
					// from GetPassword is disposed by the using block right after Activate, and
					// the box is cleared afterwards.
					activateCommand = new RelayCommand( passwordBox =>
					{
						IsPopupOpen = false;
						using ( var password = ((PasswordBox) passwordBox).GetPassword() )
						{
							activation.Activate( UserName, password, AccountTypeIndex == Localizer.GetTranslation( "other" ) ? Provider : AccountTypeIndex );
						}
						((PasswordBox) passwordBox).Clear();
					} );
				}
				return activateCommand;
			}
		}

		public ICommand TogglePopupCommand
		{
			get
			{
				if ( togglePopupCommand == null )
				{
					togglePopupCommand = new RelayCommand( a => IsPopupOpen = !IsPopupOpen );
				}
				return togglePopupCommand;
			}
		}

		public ICommand ShowAboutCommand
		{
			get
			{
				if ( showAboutCommand == null )
				{
					showAboutCommand = new RelayCommand( a => dialogs.AboutDialog() );
				}
				return showAboutCommand;
			}
		}

		public ICommand NavigateToUrlCommand
		{
			get
			{
				if ( navigateToUrlCommand == null )
				{
					navigateToUrlCommand = new RelayCommand( url => dialogs.OpenUrl( (string)url, true ) );
				}
				return navigateToUrlCommand;
			}
		}

		public ICommand SyncCommand
		{
			get
			{
				if ( syncCommand == null )
				{
					// LibraryPresenter must be assigned before this runs. CanExecute is false
					// while SyncState is InProgress, so repeated sync requests are refused.
					syncCommand = new RelayCommand( a => LibraryPresenter.SyncWithCloud( false ), a => SyncState != CloudSyncState.InProgress );
				}
				return syncCommand;
			}
		}
		#endregion

		public bool IsPopupOpen
		{
			get { return isPopupOpen; }
			set
			{
				isPopupOpen = value;
				// Every opening asks for the vendor list again, so the popup's list can pick up
				// vendors added since the last request.
				if ( isPopupOpen )
				{
					activation.RequestVendorIdListAsync();
				}
				RaisePropertyChanged( "IsPopupOpen" );
			}
		}

		public string AccountUserName
		{
			get
			{
				return accountUserName;
			}
			set
			{
				accountUserName = value;
				RaisePropertyChanged( "AccountUserName" );
			}
		}

		public bool IsActivated
		{
			get { return isActivated; }
			set
			{
				// Setting the same value raises nothing. Changing to not activated also clears
				// AccountUserName, which raises its own notification.
				if ( isActivated == value )
				{
					return;
				}
				isActivated = value;
				if ( !isActivated )
				{
					AccountUserName = null;
				}
				RaisePropertyChanged( "IsActivated" );
			}
		}

		public void Focus()
		{
			IsPopupOpen = true;
		}

		public string UserName { get; set; }

		public string AccountTypeIndex
		{
			get { return accountTypeIndex; }
			set
			{
				accountTypeIndex = value;
				var OtherTypeString = Localizer.GetTranslation( "other" );
				// The panel is visible only when the "other" key is selected. The last two
				// notifications are raised here because both properties derive from this field.
				isProviderPanelVisible = accountTypeIndex == OtherTypeString;

				RaisePropertyChanged( "AccountTypeIndex" );
				RaisePropertyChanged( "IsSignupMessageVisible" );
				RaisePropertyChanged( "IsProviderPanelVisible" );
			}
		}

		public bool IsVendorListShown
		{
			// Read live from activation on each get. These two values are always opposites, so
			// exactly one vendor UI is shown.
			get { return !activation.UseSingleVendor; }
		}

		public bool IsSingleVendorShown
		{
			get { return activation.UseSingleVendor; }
		}

		public string DefaultVendorName
		{
			get { return DefaultVendorIDName; }
		}

		public Uri VendorUri { get; internal set; }
		public string VendorUriText { get; internal set; }

		public ILibrary LibraryPresenter { get; internal set; }

		public string Provider { get; set; }

		public bool IsSignupMessageVisible { get { return !isProviderPanelVisible; } }

		public bool IsProviderPanelVisible { get { return isProviderPanelVisible; } }

		public CloudSyncState SyncState
		{
			get
			{
				return syncState;
			}

			set
			{
				if ( syncState == value )
				{
					return;
				}

				syncState = value;
				RaisePropertyChanged( "SyncState" );
				// Makes WPF query CanExecute again, so SyncCommand's enabled state follows the new
				// sync state.
				CommandManager.InvalidateRequerySuggested();
			}
		}

		public DateTime LastSyncDate
		{
			get { return lastSyncDate; }
			set
			{
				if ( lastSyncDate == value )
				{
					return;
				}
				lastSyncDate = value;
				RaisePropertyChanged( "LastSyncDate" );
			}
		}

		// This list is what is shown in the activation dialog's list
		public IDictionary<string, string> AccountTypes
		{
			get
			{
				return accountTypes;
			}

			private set
			{
				accountTypes = value;
				RaisePropertyChanged( "AccountTypes" );
			}
		}

		// This list is from the core
		public void SetVendorIdList( IList<VendorInfo> vendorIdList )
		{
			// The default entry comes first, then each vendor except one using the default method,
			// then "other" last. With duplicate methods the later name wins: vendors (A, "Alpha")
			// then (A, "Alt") leave A mapped to "Alt". A null list leaves only the default and
			// "other".
			var newAccountTypes = new Dictionary<string, string>();
			newAccountTypes[DefaultVendorIDMethod] = DefaultVendorIDName;
			if ( vendorIdList != null )
			{
				foreach ( var vendor in vendorIdList )
				{
					if ( vendor.Method != DefaultVendorIDMethod )
					{
						newAccountTypes[vendor.Method] = vendor.Name;
					}
				}
			}

			var OtherTypeStr = Localizer.GetTranslation( "other" );
			newAccountTypes[OtherTypeStr] = OtherTypeStr;

			// The list is replaced with a new dictionary so bindings see a new object.
			// AccountTypeIndex is then re-raised so the selector finds its selected key again in
			// the new list.
			AccountTypes = newAccountTypes;
			RaisePropertyChanged( "AccountTypeIndex" );
		}

		void RaisePropertyChanged( string propertyName )
		{
			if ( PropertyChanged != null )
			{
				PropertyChanged( this, new PropertyChangedEventArgs( propertyName ) );
			}
		}
	}
}
