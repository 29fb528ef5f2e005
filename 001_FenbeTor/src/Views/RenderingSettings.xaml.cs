/*
 * A settings panel that binds to itself and passes fit-mode and font-size choices on to a
 * BookReaderPresenter. Setting Fit or BookFontSize updates the radio buttons or slider.
 * SetFitCommand and slider changes call the presenter.
 */
namespace FenbeTor.Views
{
	using System;
	using System.Collections.Generic;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using FenbeTor.Presentation;
	using FenbeTor.ViewModels;

	/// <summary>
	///     Interaction logic for RenderingSettings.xaml
	/// </summary>
	public partial class RenderingSettings : UserControl
	{
		private readonly Dictionary<FitTypes, RadioButton> controls;
		private RelayCommand setFitCommand;

		public RenderingSettings()
		{
			this.InitializeComponent();
			// Clearing and restoring DataContext on load makes WPF re-evaluate every binding, so
			// IsPdf and IsEpub are read again once the presenter is set.
			this.Loaded += (sender, e) =>
			{
				var copy = this.DataContext;
				this.DataContext = null;
				this.DataContext = copy;
			};
			this.DataContext = this;
			this.controls = new Dictionary<FitTypes, RadioButton>();
			this.controls.Add(FitTypes.None, this.fitActual);
			this.controls.Add(FitTypes.OnePage, this.fitPage);
			this.controls.Add(FitTypes.TwoPages, this.fit2Pages);
			this.controls.Add(FitTypes.Width, this.fitWidth);
		}

		public FitTypes Fit
		{
			set
			{
				RadioButton control;
				// Only the four keys added in the constructor are mapped; any other value leaves
				// control null.
				this.controls.TryGetValue(value, out control);
				control.IsChecked = true;
			}
		}

		public double BookFontSize
		{
			set
			{
				// Setting the slider raises FontSize_OnValueChanged, which forwards the size.
				this.FontSizeSlider.Value = value;
			}
		}

		public BookReaderPresenter BookReaderPresenter { private get; set; }

		public bool IsPdf
		{
			get
			{
				return this.BookReaderPresenter.IsPdf;
			}
		}

		public bool IsEpub
		{
			get
			{
				return this.BookReaderPresenter.IsEpub;
			}
		}

		public ICommand SetFitCommand
		{
			get
			{
				return this.setFitCommand ?? (this.setFitCommand = new RelayCommand(fit =>
					{
						if (fit == null)
						{
							return;
						}

						// The parameter must be a FitTypes member name, e.g. "Width" gives
						// FitTypes.Width.
						var type = (FitTypes) Enum.Parse(typeof(FitTypes), (string) fit);
						this.BookReaderPresenter.SetFit(type);
					}));
			}
		}

		private void FontSize_OnValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
		{
			// Slider changes made before BookReaderPresenter is assigned are not forwarded.
			if (this.BookReaderPresenter != null)
			{
				this.BookReaderPresenter.ChangeFontSize(e.NewValue);
			}
		}
	}
}
