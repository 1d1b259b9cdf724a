/*
 * Adapts a state of TSource to its base type TResult by copying the source's Value at construction
 * and again whenever the source raises PropertyChanged.
 */
using System.ComponentModel;

namespace Valvaren.Hrs.LinqTracking.Internal
{
    internal class TrackerConverter<TSource, TResult> : Algorithm<TResult>
        where TSource : TResult
    {
        IReadOnlyState<TSource> _source;

        public TrackerConverter(IReadOnlyState<TSource> source)
        {
            _source = source;

            _source.PropertyChanged += Source_PropertyChanged;
            Value = _source.Value;
        }

        private void Source_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Value = _source.Value;
        }
    }
}
