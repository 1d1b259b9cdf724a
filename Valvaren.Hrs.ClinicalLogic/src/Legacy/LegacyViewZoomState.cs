using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Valvaren.Hrs.ClinicalLogic.Legacy
{
    /// <summary>
    /// Object that holds the zoom state of a view
    /// </summary>
    [DataContract(Name = "ViewZoomState", Namespace = "http://www.mig.synolin.com/Valvaren.Hrs/2009/08")]
    public class LegacyViewZoomState : IExtensibleDataObject
    {
        /// <summary>
        /// The private setters are used only by the serializer, which is why the warnings about
        /// uncalled code are suppressed. The member names "Zoom", "Id" and "ViewOrientation" must
        /// match what older saved states contain.
        /// </summary>
        [DataMember(Name = "Zoom")]        
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public IPrimaryState<Zoom> ZoomState { get; private set; }

        [DataMember(Name = "Id")]        
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public Guid Id { get; private set; }

        [DataMember(Name = "ViewOrientation")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public Orientation ViewOrientation { get; private set; }


        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>The extension data.</value>
        public ExtensionDataObject ExtensionData { get; set; }

    }
}
