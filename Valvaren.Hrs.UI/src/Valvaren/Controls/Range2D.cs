using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Valvaren.Hrs;

namespace Valvaren.Controls
{
    /// <summary>
    /// A grid of cells for picking rows by columns (Valvaren.Controls, not recovered): the cell
    /// clicked gives the value (First rows, Second columns), reported by ValueChanged. In
    /// ExtendedMode the grid offers more rows and columns.
    /// </summary>
    public class Range2D : UniformGrid
    {
        const int NormalSize = 4;
        const int ExtendedSize = 6;

        bool _extendedMode;
        Pair<int> _value;

        public Range2D()
        {
            Fill();
        }

        public bool ExtendedMode
        {
            get { return _extendedMode; }
            set { _extendedMode = value; Fill(); }
        }

        public event RoutedPropertyChangedEventHandler<Pair<int>> ValueChanged;

        void Fill()
        {
            int size = _extendedMode ? ExtendedSize : NormalSize;
            Children.Clear();
            Rows = size;
            Columns = size;
            for (int row = 1; row <= size; ++row)
            {
                for (int column = 1; column <= size; ++column)
                {
                    var cell = new Button { Tag = new Pair<int>(row, column), Width = 16, Height = 16, Margin = new Thickness(1) };
                    cell.PreviewMouseUp += CellMouseUp;
                    Children.Add(cell);
                }
            }
        }

        void CellMouseUp(object sender, MouseButtonEventArgs e)
        {
            var old = _value;
            _value = (Pair<int>)((FrameworkElement)sender).Tag;
            e.Handled = true;
            var handler = ValueChanged;
            if (handler != null)
            {
                handler(this, new RoutedPropertyChangedEventArgs<Pair<int>>(old, _value));
            }
        }
    }
}
