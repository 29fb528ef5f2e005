/*
 * The presenter drives the panel through the ISearchView methods, and the click handlers pass the
 * user's actions back to Presenter, which must be set before any click. List state lives in
 * viewModel.Inner. Stage picks the part that is shown, switching to Results when a result is added
 * and back to Query on Reset.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Dalrifen.BookEngine;
using FenbeTor.Presentation;
using FenbeTor.Presentation.Interfaces;
using FenbeTor.ViewModels;

namespace FenbeTor.Views
{
    /// <summary>
    /// Searches the opened book and lists the results; a click on a result goes to it.
    /// </summary>
    public partial class SearchPanel : UserControl, ISearchView
    {
        private readonly SearchPanelViewModel viewModel = new SearchPanelViewModel();

        public SearchPanel()
        {
            this.InitializeComponent();
            this.DataContext = this.viewModel;
        }

        public SearchPresenter Presenter { get; set; }

        #region ISearchView

        public void Reset()
        {
            this.viewModel.Inner.Results.Clear();
            this.viewModel.Inner.Progress = 100;
            this.viewModel.Stage = SearchStage.Query;
        }

        public void ClearResults()
        {
            // Unlike Reset, this keeps the progress and the stage.
            this.viewModel.Inner.Results.Clear();
        }

        /// <summary>
        /// The result list measures the quotation of each result to fit its width.
        /// </summary>
        public void AddSearchResult(SearchResult result, int index)
        {
            // The presenter chooses the position: with two results listed, index 1 puts the new
            // one between them. ActualWidth is read once here and is 0 while the list has not been
            // laid out.
            this.viewModel.Inner.Results.Insert(index, new SearchResultViewModel
            {
                SearchResult = result,
                Host = this.resultList,
                ListItemWidth = this.resultList.ActualWidth
            });
            this.viewModel.Stage = SearchStage.Results;
        }

        public void ReportSearchProgress(double progress)
        {
            this.viewModel.Inner.Progress = progress;
        }

        /// <summary>
        /// An index of -1 selects nothing.
        /// </summary>
        public void SelectResult(int index)
        {
            // Any negative index gives no current result, while CurrentResultIndex keeps the
            // number as passed.
            this.viewModel.Inner.CurrentResult = index >= 0 ? this.viewModel.Inner.Results[index] : null;
            this.viewModel.Inner.CurrentResultIndex = index;
        }

        #endregion

        private void Find_Click(object sender, RoutedEventArgs e)
        {
            this.Presenter.StartSearch(this.viewModel.Inner.SearchText);
        }

        private void Stop_Click(object sender, RoutedEventArgs e)
        {
            this.Presenter.StopSearch();
        }

        private void HighlightAll_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is nullable; only true turns highlighting on, and an indeterminate state
            // counts as off.
            this.Presenter.HighlightAll = this.highlightAllBox.IsChecked == true;
        }

        private void ResultList_OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            var result = this.resultList.SelectedItem as SearchResultViewModel;
            // Clicks that leave nothing selected navigate nowhere.
            if (result != null)
            {
                this.Presenter.NavigateToResult(result.SearchResult);
            }
        }
    }
}
