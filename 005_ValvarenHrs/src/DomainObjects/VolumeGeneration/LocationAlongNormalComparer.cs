using System;
using System.Collections.Generic;

namespace Valvaren.Hrs.DomainObjects.VolumeGeneration
{
    public class LocationAlongNormalComparer
    {
        private List<double> _imageLocations = new List<double>();
        private ClosestValueComparer _comparer = new ClosestValueComparer();

        public void AddLocation(double location)
        {
            _imageLocations.Add(location);
        }

        /// <summary>
        /// Note the stability (or lack of) for AddLocation and InsertLocation calls.
        /// Inserting will cause re-sorting, but in a stable manner so the indexes
        /// will all still agree with IVolume images. However adding new locations afterwards..
        /// (which will not cause resorting..and instead of us sorting here
        /// it assumes it is sorted already, so the results may be off.)
        /// </summary>
        /// <param name="location"></param>
        /// <returns></returns>
        public int InsertLocation(double location) 
        {
            // ClosestIndex relies on ClosestValue, which is the last value the comparer saw during
            // a binary search, so it is only meaningful right after NoOtherImageAtLocation has run
            // for this same location.
            int closestIndex = ClosestIndex();
            if(ClosestValue < location)
            {
                closestIndex++;
            }
            _imageLocations.Insert(closestIndex, location);
            return closestIndex;
        }

        public bool NoOtherImageAtLocation(double location)
        {
            // Locations within DoubleEpsilon of an existing one count as a match, so
            // near-duplicates are reported as already taken.
            int index =_imageLocations.BinarySearch(location, _comparer);
            return (index < 0);
        }

        public int ClosestIndex()
        {
            return _imageLocations.BinarySearch(_comparer.ClosestValue);
        }

        public double ClosestValue
        {
            get 
            {
                return _comparer.ClosestValue;
            }
        }

        public int Count
        {
            get
            {
                return _imageLocations.Count;
            }
        }


        private class ClosestValueComparer : IComparer<double>
        {
            public int Compare(double x, double y)
            {
                // Every comparison overwrites this, so after a search it holds the last list
                // element probed, which is next to where the searched value would go.
                ClosestValue = x;
                if(Helpers.IsEqual(x, y, Helpers.DoubleEpsilon))
                {
                    return 0;
                }
                return x.CompareTo(y);
            }

            public double ClosestValue { get; set; }
        }

    }
}
