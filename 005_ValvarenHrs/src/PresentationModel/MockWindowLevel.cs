using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Valvaren.Hrs.PresentationModel
{
    /// <summary>
    /// Mock implementation of IWindowLevel, specifying the current window/level applied on an image
    /// </summary>
    public class MockWindowLevel : IWindowLevel, INotifyPropertyChanged
    {
        /// <summary>
        /// Window
        /// </summary>
        private double _window;

        /// <summary>
        /// Level
        /// </summary>
        private double _level;

        /// <summary>
        /// PropertyChanged Event
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Window value
        /// </summary>
        public double Window
        {
            get { return _window; }
            set
            {
                // The change check stops an equal value from raising PropertyChanged. NaN never
                // equals itself, so assigning NaN raises the event on every set.
                if (_window != value)
                {
                    _window = value;
                    // The name given must match the property name exactly, or listeners bound to
                    // Window will not see the change.
                    EventHelper.RaiseEvent(PropertyChanged, this, new PropertyChangedEventArgs("Window"));
                }
            }
        }

        /// <summary>
        /// Level value
        /// </summary>
        public double Level
        {
            get { return _level; }
            set
            {
                // Same rule as Window: only a real change raises the event.
                if (_level != value)
                {
                    _level = value;
                    EventHelper.RaiseEvent(PropertyChanged, this, new PropertyChangedEventArgs("Level"));
                }
            }
        }
    }
}
