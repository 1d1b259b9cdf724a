/*
 * Pairs an id string with a location that is stored as a boxed ValueType.
 */
using System;
using System.Windows;
using PMRoot=Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.DisplayProtocolSynchronizer
{
    internal class ScrollToPointTarget
    {
        public string _forID;
        public ValueType _patientSpaceLocation;
    }
}
