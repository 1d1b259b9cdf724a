using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.Policies
{
    /// <summary>
    /// A policy a clinical logic gives by PolicyId (IClinicalLogic.GetPolicy); the caller casts it
    /// to the policy interface it needs and applies it.
    /// </summary>
    public interface IPolicy
    {
    }

    /// <summary>
    /// Copies the values of a view to the views of a group when they initialize.
    /// </summary>
    public interface ICopyToGroupPolicy : IPolicy
    {
        void Apply(IViewContext sourceViewContext, IViewContextSocketGroup targetGroup);
    }

    /// <summary>
    /// Copies 2D presentation values (flip, rotation, zoom, point of interest, LUT) to the views of
    /// a group when they initialize.
    /// </summary>
    public interface ICopy2DPresentationValuesPolicy : IPolicy
    {
        void Apply(bool flipHorizontal, bool flipVertical, double viewRotationInDegrees, Zoom zoomFactorAndType, Vector3 pointOfInterestInPatientSpace, Lut lut, IViewContextSocketGroup targetGroup);
    }

    /// <summary>
    /// Copies a display protocol's LUT to the views of a group when they initialize.
    /// </summary>
    public interface ICopyLegacyDisplayProtocolValuesPolicy : IPolicy
    {
        void Apply(Lut lut, IViewContextSocketGroup targetGroup);
    }

    /// <summary>
    /// Resets the views of a group when they initialize.
    /// </summary>
    public interface IResetGroupPolicy : IPolicy
    {
        void Apply(IViewContextSocketGroup targetGroup);
    }

    /// <summary>
    /// Resets the views of every group of a clinical logic when they initialize.
    /// </summary>
    public interface IResetClinicalLogic : IPolicy
    {
        void Apply();
    }
}
