/*
 * Holds a serializable value pair of a rectangle and a tab index, describing where something is
 * placed. It has value equality over both fields. Its fields are set only by the constructor.
 * ExtensionData carries unknown contract data for round-tripping and takes no part in equality or
 * hashing.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Windows;


namespace Valvaren.Hrs.PresentationModel
{
   [DataContract( Name="PlacementDescription",
                  Namespace="http://www.schemas.example/Valvaren.Hrs/2009/08")]
   public struct PlacementDescription : IExtensibleDataObject, IEquatable<PlacementDescription>
   {
      [DataMember( Name="Placement" )]
      private Rect _placement;
      [DataMember( Name="TabIdx" )]
      private Int64 _tabIdx;

      private ExtensionDataObject _extensionDataObject;

      /// <summary>
      /// Clears the extension data explicitly, because a struct constructor must assign every
      /// field.
      /// </summary>
      public PlacementDescription( Rect placement, Int64 tabIndex )
      {
         _placement  = placement;
         _tabIdx     = tabIndex;
         _extensionDataObject = null;
      }

      public Rect Placement
      {
          get
          {
              return _placement;
          }
      }
      public Int64 TabIdx
      {
          get
          {
              return _tabIdx;
          }
      }

      #region Implementation of IExtensibleDataObject

      /// <summary>
      /// Gets or sets the structure that contains extra data.
      /// </summary>
      /// <returns>
      /// An <see cref="T:System.Runtime.Serialization.ExtensionDataObject"/> that contains data that is not recognized as belonging to the data contract.
      /// </returns>
      public ExtensionDataObject ExtensionData
      {
         get
         {
            return _extensionDataObject;
         }
         set
         {
            _extensionDataObject = value;
         }
      }

      #endregion

      #region Equality members

      public override bool Equals( Object obj )
      {
         return obj is PlacementDescription && Equals( (PlacementDescription)obj );
      }

      /// <summary>
      /// Compares the rectangle and the tab index only; two values that differ only in
      /// ExtensionData are equal.
      /// </summary>
      public bool Equals( PlacementDescription other )
      {
         return _placement.Equals( other._placement ) &&
                _tabIdx.Equals( other._tabIdx );
      }

      public override int GetHashCode()
      {
        // Weights each field hash by a different prime, so swapping equal hash codes between
        // fields changes the result. The int arithmetic is unchecked by default, so large hashes
        // wrap instead of throwing.
        return 13 +
               (17 * _placement.GetHashCode()) + (19 * _tabIdx.GetHashCode());
      }

      /// <summary>
      /// Delegates to Equals, so == and != agree with the value comparison above.
      /// </summary>
      public static bool operator ==( PlacementDescription first, PlacementDescription second )
      {
         return first.Equals( second );
      }
      public static bool operator !=( PlacementDescription first, PlacementDescription second )
      {
         return !first.Equals( second );
      }

      #endregion
   }
}
