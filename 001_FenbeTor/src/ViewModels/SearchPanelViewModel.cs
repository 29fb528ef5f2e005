/*
 * Wraps the inner search state and tracks which stage the search panel is at. Setting Stage to
 * Results also focuses the results list through the inner view model.
 */
using System.ComponentModel;

namespace FenbeTor.ViewModels
{
    public class SearchPanelViewModel: INotifyPropertyChanged
    {
        private SearchStage stage;
        /// <summary>
        /// Created once and exposed through Inner, so bindings to Inner's members keep working
        /// across stage changes.
        /// </summary>
        private readonly SearchPanelInnerViewModel innerViewModel = new SearchPanelInnerViewModel();

        public event PropertyChangedEventHandler PropertyChanged;

        public SearchPanelInnerViewModel Inner
        {
            get
            {
                return innerViewModel;
            }
        }

        public SearchStage Stage
        {
            get
            {
                return stage;
            }
            set
            {
                stage = value;
                RaisePropertyChanged("Stage");

                if (stage == SearchStage.Results)
                {
                    // This sets the inner flag to true and raises its notification each time Stage
                    // becomes Results, and nothing here clears it on other stages.
                    innerViewModel.IsResultsFocused = true;
                }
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
