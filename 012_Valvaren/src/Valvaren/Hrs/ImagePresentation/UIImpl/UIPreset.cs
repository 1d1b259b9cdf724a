/*
 * Pairs an integer id with a name, and bases equality and hashing on both fields, so two instances
 * with the same id and name match in collection lookups such as Contains.
 */
using System;


namespace Valvaren.Hrs.ImagePresentation.UIImpl
{
    /// <summary>
    /// Used within the WindowLevelDialog for an easier selection of system-wide presets
    /// </summary>
    class UIPreset : IEquatable<UIPreset> // IEquatable allows direct Contains comparision
    {
        private Int32 _id;
        private string _name;

        public UIPreset(Int32 id, string name)
        {
            _id = id;
            _name = name;
        }

        public int Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        public override int GetHashCode()
        {
            // XORs the name and id hashes, so a null name throws here; since both properties are
            // settable, changing either after insertion into a hashed collection changes this
            // value.
            return _name.GetHashCode() ^ _id.GetHashCode();
        }

        public virtual bool Equals(UIPreset other)
        {
            // A null other gives false; ids are compared first, then names by ordinal string
            // equality.
            return other != null && 
                this._id.Equals(other._id) &&
                this._name.Equals(other._name);
        }

        public override bool Equals(Object obj)
        {
            // A non-UIPreset argument becomes null through the cast and so compares unequal.
            return Equals(obj as UIPreset);
        }
    }
}
