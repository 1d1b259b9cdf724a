/*
 * Declares a disposable, observable derived state with multiple resolutions that renders into a
 * caller-supplied WriteableBitmap at a chosen resolution and returns a status code.
 */
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Primitives;
using System.ComponentModel;
using System;
using System.Windows.Media.Imaging;

namespace Valvaren.Hrs.Framework.Underlay
{
    public interface IUnderlay : IDerivedState, IMultiResolutionState, IState, INotifyPropertyChanged, IDisposable
    {
        StatusCode Render(WriteableBitmap underlayBitmap, Resolution resolution);
    }
}
