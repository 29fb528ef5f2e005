/*
 * Holds scroll bar state for binding, filled by SetScroll and exposed through IScrollable.
 * SetScroll sets all range values together and then announces each one, while Enabled and Visible
 * notify only on an actual change. InProgress reports whether the user is dragging the assigned
 * Thumb.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls.Primitives;
using FenbeTor.Presentation.Interfaces;

namespace FenbeTor.ViewModels
{
    internal sealed class ScrollBarViewModel : IScrollable, INotifyPropertyChanged
    {

        #region Constructors
        public ScrollBarViewModel()
        {
            
        }
        #endregion

        #region Public Properties

        public double ViewportSize
        {
            get; private set;
        }

        public double Minimum
        {
            get; private set;
        }

        /// <summary>
        /// Value has a public setter that raises no notification; only SetScroll announces a new
        /// Value.
        /// </summary>
        public double Value
        {
            get; set;
        }

        public double Maximum
        {
            get; private set;
        }
        public double SmallChange
        {
            get; private set;
        }
        public double LargeChange
        {
            get; private set;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public bool Enabled
        {
            get { return enabled; }
            set
            {
                if(enabled == value)
                {
                   return; 
                }

                enabled = value;
                RaisePropertyChanged("Enabled");
            }
        }

        bool visible;
        public bool Visible
        {
            get { return visible; }
            set
            {
                if(visible == value)
                {
                    return;
                }

                visible = value;
                RaisePropertyChanged("Visible");
            }
        }

        public bool InProgress
        {
            // False when no Thumb has been assigned; otherwise mirrors the thumb's IsDragging.
            get { return Thumb != null && Thumb.IsDragging; }
            
        }

        public Thumb Thumb { get; set; }
        #endregion

        #region Public Methods

        public void SetScroll(double min, double max, double value, double extent)
        {
            ViewportSize = extent;
            Minimum = min;
            Value = value;
            // Any nonzero max gets 0.001 added, so 250 becomes 250.001 and -5 becomes -4.999,
            // while a max of 0 stays 0.
            Maximum = Math.Abs(max - 0) > double.Epsilon ? max + 0.001 : max;
            // Page steps equal the visible extent and line steps a tenth of it; for example,
            // extent 40 gives LargeChange 40 and SmallChange 4.
            LargeChange = extent;
            SmallChange = 0.1 * extent;
            // Notifications follow all the assignments, so a listener reacting to any one of them
            // reads the full new range.
            RaisePropertyChanged("ViewportSize");
            RaisePropertyChanged("Value");
            RaisePropertyChanged("Minimum");
            RaisePropertyChanged("Maximum");
            RaisePropertyChanged("LargeChange");
            RaisePropertyChanged("SmallChange");
        }
        #endregion

        #region Private Methods
        private void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region Private Data
        private bool enabled = false;
        #endregion
    }
}
