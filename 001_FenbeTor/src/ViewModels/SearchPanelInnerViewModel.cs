/*
 * Holds the search panel's bindable state: the query text and its options, progress, the summary,
 * and the result list with the current result. Every setter with a backing field raises
 * PropertyChanged for its own name and for any property derived from it, so bound views refresh
 * both. Progress drives IsInProgress, and SearchText drives IsSearchTextValid. Results is one
 * fixed collection, so callers change its contents and never swap the instance.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace FenbeTor.ViewModels
{
    public class SearchPanelInnerViewModel: INotifyPropertyChanged
    {
        private string searchText;
        private double progress;
        private bool isInProgress;
        private bool isResultsFocused;
        /// <summary>
        /// Created once and exposed read-only, so bindings stay attached to the same collection for
        /// the life of the view model.
        /// </summary>
        private readonly ObservableCollection<SearchResultViewModel> results = new ObservableCollection<SearchResultViewModel>();
        private string summary;
        private int currentResultIndex;

        public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<SearchResultViewModel> Results
        {
            get
            {
                return results;
            }
        }

        /// <summary>
        /// CurrentResult, CaseSensitive and WholeWordsOnly raise no PropertyChanged, so bound views
        /// see new values only when they read them again.
        /// </summary>
        public SearchResultViewModel CurrentResult { get; set; }

        public int CurrentResultIndex
        {
            get
            {
                return currentResultIndex;
            }
            set
            {
                currentResultIndex = value;
                RaisePropertyChanged("CurrentResultIndex");
            }
        }

        public string SearchText
        {
            get
            {
                return searchText;
            }
            set
            {
                searchText = value;
                RaisePropertyChanged("SearchText");
                // IsSearchTextValid is computed from SearchText, so it needs its own notification
                // here.
                RaisePropertyChanged("IsSearchTextValid");
            }
        }

        /// <summary>
        /// False for null, empty or whitespace-only text: "  " trims to String.Empty and gives
        /// false, while " a " gives true.
        /// </summary>
        public bool IsSearchTextValid
        {
            get
            {
                if (SearchText == null)
                {
                    return false;
                }
                else
                {
                    return SearchText.Trim() != String.Empty;
                }
            }
        }

        /// <summary>
        /// Read-only and derived: only the Progress setter updates its field.
        /// </summary>
        public bool IsInProgress
        {
            get
            {
                return isInProgress;
            }
        }

        public bool IsResultsFocused
        {
            get
            {
                return isResultsFocused;
            }
            set
            {
                isResultsFocused = value;
                RaisePropertyChanged("IsResultsFocused");
            }
        }

        public bool CaseSensitive { get; set; }

        public bool WholeWordsOnly { get; set; }

        public double Progress
        {
            get
            {
                return progress;
            }
            set
            {
                progress = value;
                // Any value below 100 counts as still running, so 42.5 gives true and 100 or more
                // gives false.
                isInProgress = (progress < 100);
                RaisePropertyChanged("Progress");
                RaisePropertyChanged("IsInProgress");
            }
        }

        public string Summary
        {
            get
            {
                return summary;
            }
            set
            {
                summary = value;
                RaisePropertyChanged("Summary");
            }
        }

        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
