/*
 * Builds a key view state from a main MPR view context and several others, keeping detached copies
 * of each context keyed by orientation name. The per-orientation pan, rotation, viewpoint and zoom
 * dictionaries are rebuilt from those copies. When deserialized with originator "MprCompare", the
 * base properties are also restored from the stored main view context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Valvaren.Hrs.Common.Cache;
using Valvaren.Hrs.Common.Model;
using Valvaren.Hrs.Common.PointOfInterest;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Mpr.Tools;
using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.PresentationModel3d.Events;

namespace Valvaren.Hrs.Mpr.Model
{
    /// <summary>
    /// The contract name and namespace must match the stored data for it to deserialize.
    /// ExtensionData preserves any unknown members across a round trip.
    /// </summary>
    [DataContract(Name = "MprCompareClinicalCollection.KeyViewState", Namespace = "http://www.mig.synolin.com/Valvaren.Hrs/2009/08")]
    public class LegacyKeyViewStateMpr : KeyViewStateMpr, IExtensibleDataObject
    {
        /// <summary>
        /// Keyed by PrimaryOrientation.ToString(); _mainViewId picks the main entry.
        /// </summary>
        [DataMember(Name = "ViewContexts")]
        private Dictionary<string, IViewContextMpr> _viewContexts;
        [DataMember(Name = "MainViewId")]
        private string _mainViewId;
        [DataMember(Name = "OriginatorId")]
        private string _originatorId = "";
        // Warning: note clone function below


        public LegacyKeyViewStateMpr(IViewContextMpr mainView, IViewContextMpr[] otherViews)
            : base("1",
            mainView.PrimaryOrientation.Value,
            mainView.SlabThicknessMm.Value,
            null,
            null,
            null,
            mainView.Orientation.Value,
            mainView.PointOfInterest.Value,
            null,
            mainView.ProjectionMode.Value,
            mainView.Lut.Value)
        {
            if (mainView == null)
            {
                throw new ArgumentNullException("mainView");
            }
            if (otherViews == null)
            {
                throw new ArgumentNullException("otherViews");
            }

            // Also written to the persisted field, so a reloaded state keeps the same originator
            // and skips the "MprCompare" restore path.
            _originatorId = "1";

            _viewContexts = new Dictionary<string, IViewContextMpr>();
            // The main view is added last. Dictionary.Add throws ArgumentException if two views
            // share a primary orientation, including an other view matching the main one.
            foreach (var view in otherViews.Concat(new[] { mainView }))
            {
                string viewId = view.PrimaryOrientation.Value.ToString();
                _viewContexts.Add(viewId, CloneSourceViewContext(view));
            }
            _mainViewId = mainView.PrimaryOrientation.Value.ToString();

            // Fills the dictionaries the base constructor received as null.
            InitializeViewState();
        }


        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            // Runs after all data members are read, and copies the persisted originator into the
            // unserialized base property.
            OriginatorId = _originatorId;

            if (OriginatorId == "MprCompare")
            {
                // For this originator the base properties are taken from the main view context;
                // otherwise they stay as deserialized.
                IViewContextMpr viewContext = _viewContexts[_mainViewId];
                MprOrientation = viewContext.PrimaryOrientation.Value;
                SlabThicknessMm = viewContext.SlabThicknessMm.Value;
                PatientOrientation = viewContext.Orientation.Value;
                PointOfInterest = viewContext.PointOfInterest.Value;
                ProjectionMode = viewContext.ProjectionMode.Value;
                Lut = viewContext.Lut.Value;

                InitializeViewState();
            }
        }

        /// <summary>
        /// Replaces, rather than merges, all four dictionaries. Each stored context contributes one
        /// entry per orientation.
        /// </summary>
        private void InitializeViewState()
        {
            ImageRotation = new Dictionary<Orientation, double>();
            ImagePan = new Dictionary<Orientation, Vector3>();
            Viewpoint = new Dictionary<Orientation, Vector3>();
            Zoom = new Dictionary<Orientation, Zoom>();
            foreach (var viewContext in _viewContexts.Values)
            {
                Orientation orientation = viewContext.PrimaryOrientation.Value;
                ImageRotation.Add(orientation, viewContext.ImageRotation.Value);
                ImagePan.Add(orientation, viewContext.ImagePan.Value);
                Viewpoint.Add(orientation, viewContext.Viewpoint.Value);
                Zoom.Add(orientation, viewContext.Zoom.Value);
            }
        }

        /// <summary>
        /// Detaches the copy from its sequence and volume, then copies each view setting explicitly
        /// so the stored context carries them without source data.
        /// </summary>
        private static IViewContextMpr CloneSourceViewContext(IViewContextMpr src)
        {
            IViewContextMpr dst = (IViewContextMpr)src.GetDetachedViewContext();
            dst.Sequence.Value = null;
            dst.SequenceDescription = string.Empty;
            dst.Volume3d.Value = null;
            dst.ImagePan.Value = src.ImagePan.Value;
            dst.ImageRotation.Value = src.ImageRotation.Value;
            dst.Orientation.Value = src.Orientation.Value;
            dst.PointOfInterest.Value = src.PointOfInterest.Value;
            dst.ProjectionMode.Value = src.ProjectionMode.Value;
            dst.SlabThicknessMm.Value = src.SlabThicknessMm.Value;
            dst.Viewpoint.Value = src.Viewpoint.Value;
            dst.Lut.Value = src.Lut.Value;
            dst.Zoom.Value = src.Zoom.Value;
            dst.PrimaryOrientation.Value = src.PrimaryOrientation.Value;
            return dst;
        }

        public ExtensionDataObject ExtensionData { get; set; }
    }
}
