/*
 * Holds a flow direction for binding, left-to-right by default, and raises PropertyChanged
 * whenever LanguageFlowDirection is set.
 */
using System.ComponentModel;
using System.Windows;

namespace ZalmeTor.Source
{
    public class LanguageDirection : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the handler first keeps a concurrent unsubscribe from nulling it between the
            // check and the call.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        private FlowDirection direction = FlowDirection.LeftToRight;
        public FlowDirection LanguageFlowDirection
        {
            get
            {
                return direction;
            }
            set
            {
                // Notifies even when the new value equals the old one.
                direction = value;
                this.OnPropertyChanged("LanguageFlowDirection");
            }
        }
    }
}
