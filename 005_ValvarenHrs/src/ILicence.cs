using System;

namespace Valvaren.Hrs
{
    /// <summary>
    /// Applications may have one or more licences that may readily be looked up to determine, say, 
    /// whether a given feature is available to the user.
    /// </summary>
    /// <remarks>
    /// Note that the term licence is used very deliberately here. There is no correspondence between licences 
    /// and SAL licences, although we could and maybe should have developed implementations of this interface that are 
    /// wrappers to SAL licences or any other mechanims that can be used to drive decisions about enabling / disabling 
    /// features of the Hrs application.
    /// </remarks>
    public interface ILicence
    {
        /// <summary>
        /// Type and EntityName together identify what the licence covers; LicenceType has only Base
        /// and ZeusMPR.
        /// </summary>
        LicenceType Type { get; }
        /// <summary>
        /// Name of the entity the licence applies to; a lookup that compares it by string is
        /// sensitive to spelling.
        /// </summary>
        string EntityName { get; }
    }
}
