/*
 * Declares a marker attribute with no data, allowed once per property or parameter and not
 * inherited by overriding members.
 */
namespace Valvaren.Hrs.Framework.Persistence {
    using System;
    
    
    /// <summary>RequiredKnownType attribute.</summary>
    [AttributeUsage((AttributeTargets.Property | AttributeTargets.Parameter), Inherited=false, AllowMultiple=false)]
    public sealed class RequiredKnownTypeAttribute : Attribute {
        
        public RequiredKnownTypeAttribute() {
        }
    }
}
