using Valvaren.Hrs.DomainObjects;
using SAL;
using System.Runtime.CompilerServices;
using Valvaren.Hrs.Core;
using System.Windows;

namespace JalteNia
{
    /// <summary>
    /// Declares no members.
    /// </summary>
    public class ImageProviderHost
    {
    }
}
