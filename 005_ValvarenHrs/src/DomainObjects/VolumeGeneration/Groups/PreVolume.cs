using System.Collections.Generic;
using Valvaren.Hrs.Configuration;
using log4net;

namespace Valvaren.Hrs.DomainObjects.VolumeGeneration.Groups
{
	/// <summary>
	/// 	\ingroup Core_VolumeGeneration
	///
	/// 	Tries to decide if a group of images can form a volume.
	/// 	If it can, then it returns with a new volume and the images for that volume.
	/// </summary>
	public class PreVolume<TVolumeFactory> : IImageGroup
		where TVolumeFactory : IVolumeFactory, new()
	{
		private static readonly ILog _log = LogManager.GetLogger(typeof (PreVolume<TVolumeFactory>));

		/// <summary>
		/// Check this to see if this Image can be added to the PreVolume
		/// </summary>
		/// <param name="image"></param>
		/// <param name="sequence"></param>
		/// <returns></returns>
		public bool Accept(IImage image, ISequence sequence)
		{
			// A null image, an image from another sequence once the first has fixed it, or a
			// second image at a location already accepted is refused.
			var filter = image != null &&
										(_sequence == null || sequence == _sequence) &&
										(!_acceptedLocations.Contains(image.LocationAlongNormal));
			// Only a duplicate location is logged; null or wrong-sequence images are refused
			// silently.
			if (!filter && image != null && _acceptedLocations.Contains(image.LocationAlongNormal))
				_log.WarnFormat("Warning: PreVolume(): image {0} fails prevolume test. Volume already has another image at same location.", image.Id.SopInstanceUid);
			return filter;
		}

		/// <summary>
		/// Tell the prevolume about the existence of this image.
		/// The out parameter volume will be filled when this call creates the volume.
		/// </summary>
		/// <param name="image">an image to consider for adding</param>
		/// <param name="volume">either null or the volume that this image was added to</param>
		/// <param name="sequence">The sequence image belongs to</param>
		/// <returns>true if image was added</returns>
		public bool Add(IImage image, ISequence sequence, out IVolume3d volume)
		{
			volume = null;
			// Images before the volume exists are always counted as added; after that the result
			// comes from the volume.
			bool done = true;
			// The first image fixes the sequence that Accept checks every later image against.
			if (_first == null)
			{
				_first = image;
				_sequence = sequence;
			}
			else if (_second == null)
			{
				_second = image;
			}
			else if (_sequence.Study != null && _sequence.Study.Modality == Modalities.MG && _third == null)
			{
				// It is sometime useful to assume that a study composed of three views (Left, Medial, Right)
				// is a volume for purposes of placing cursor.
				_third = image;
			}
			else if (_volume == null)
			{
				// we are now adding the 3rd slice to our pre volume
				if (_third == null)
					_volume = new TVolumeFactory().Create(_first, _second, image, sequence);
				else
					_volume = new TVolumeFactory().Create(_first, _second, _third, image, sequence);

				// The volume is handed out only on the call that creates it; later calls leave the
				// out parameter null.
				volume = _volume;
			}
			else
				done = _volume.AddImage(image);
			// Recording the location only on success lets a rejected location be offered again.
			if (done)
			{
				_acceptedLocations.Add(image.LocationAlongNormal);
			}
			return done;
		}

		private HashSet<double> _acceptedLocations = new HashSet<double>();
		private IImage _first, _second, _third;
		private Volume3d _volume;
		private ISequence _sequence;
		private bool _bIsFirstMatchingImage = true;
		private bool _bIsFirstMisMatchingImage = true;
	}
}
