using System;
using System.Collections.Generic;
using System.Windows.Threading;
using msclr._detail;
using msclr.com;
using Valvaren.Hrs.CliUtils;
using Valvaren.Hrs.Configuration;

namespace Valvaren.Hrs.DomainObjects
{
    /// <summary>
    /// Sequence: its construction over the sequence of the DO server, the events of
    /// its sink (images added, status changed), and what it reads for segmentation.
    /// </summary>
    public sealed partial class Sequence
    {
        /// <summary>Event ids of the sequence's entries; the index names the first image concerned.</summary>
        private const long ImagesAddedEvent = 1L;
        private const long StatusChangedEvent = 2L;
        private const long ImagesClearedEvent = 4L;

        static Sequence()
        {
            _AddImages = (self, imagesInfo) => self.AddImages(imagesInfo);
            _UpdateInformation = (self, status) => self.UpdateInformation(status);
            InitSegmentationDictionaries();
        }

        internal unsafe Sequence(Guid guid, SequenceHandle sequence, Study study)
        {
            _constructing = true;
            _guid = guid;
            _sequence = sequence;
            _study = study;
            _dispatcher = Dispatcher.CurrentDispatcher;
            _volumeCreator = VolumeCreator.GetVolumeCreator();
            _needsVolumeGeneration = true;
            int status;
            string bodyPart;
            sequence.op_MemberSelection()->GetInformation(out _seriesDescription, out _seriesNumber, out bodyPart, out status);
            _status = (SequenceStatus)status;
            sequence.op_MemberSelection()->GetMammography(out _mgProjectionLabel, out _mgRelativeLateralityLabel, out _mgLaterality, out _isDbt);
            List<IImage> images = new List<IImage>();
            foreach (KeyValuePair<uint, IImage> image in ReadImages(0))
            {
                images.Add(image.Value);
            }
            ProcessImages(true, images);
            _eventListener = new EventSubscription();
            _eventListener.StartListening(this, new SequenceComPtr(sequence.op_MemberSelection()));
            _constructing = false;
        }

        /// <summary>The images of the server sequence from index on, with their index.</summary>
        private unsafe List<KeyValuePair<uint, IImage>> ReadImages(uint first)
        {
            List<KeyValuePair<uint, IImage>> images = new List<KeyValuePair<uint, IImage>>();
            uint count;
            _sequence.op_MemberSelection()->GetImageCount(out count);
            for (uint i = first; i < count; i++)
            {
                DO.IMcKDOImage* image;
                if (_sequence.op_MemberSelection()->GetImage(i, &image) >= 0)
                {
                    images.Add(new KeyValuePair<uint, IImage>(i, ((Study)_study).ImageFrom(image)));
                }
            }
            return images;
        }

        internal void Advised()
        {
        }

        /// <summary>
        /// Entries come from the server's thread: new images are read there and added on the
        /// dispatcher; a status change is read and applied on the dispatcher.
        /// </summary>
        internal unsafe void ProcessEvents(uint count, _SMcKDOSequenceEventInfo* args)
        {
            for (uint i = 0; i < count; i++)
            {
                _SMcKDOSequenceEventInfo* entry = (_SMcKDOSequenceEventInfo*)((byte*)args + i * sizeof(_SMcKDOSequenceEventInfo));
                if (entry->Id == ImagesAddedEvent || entry->Id == ImagesClearedEvent)
                {
                    _dispatcher.BeginInvoke(DispatcherPriority.Normal, _AddImages, this, ReadImages(entry->Id == ImagesClearedEvent ? 0u : entry->Index));
                }
                else if (entry->Id == StatusChangedEvent)
                {
                    string description, bodyPart;
                    long? number;
                    int status;
                    _sequence.op_MemberSelection()->GetInformation(out description, out number, out bodyPart, out status);
                    _dispatcher.BeginInvoke(DispatcherPriority.Normal, _UpdateInformation, this, (SequenceStatus)status);
                }
            }
        }

        private void AddImages(List<KeyValuePair<uint, IImage>> imagesInfo)
        {
            List<IImage> images = new List<IImage>();
            foreach (KeyValuePair<uint, IImage> image in imagesInfo)
            {
                if (!_images.Contains(image.Value))
                {
                    images.Add(image.Value);
                }
            }
            ProcessImages(false, images);
        }

        /// <summary>
        /// The anatomical region from the body part of the series, and the segmentation steps the
        /// settings give for it: the first item naming the body part (or ALL) among its values.
        /// </summary>
        private unsafe void GetSegmentationProcessingParameters()
        {
            string description, bodyPart;
            long? number;
            int status;
            _sequence.op_MemberSelection()->GetInformation(out description, out number, out bodyPart, out status);
            _anatomicalRegion = MapDicomBodyPartToAnatomicalRegion(bodyPart);
            _segmentationProcessingItem = new SegmentationProcessingItem(new string[0], new string[0], new string[0]);
            IEnumerable<SegmentationProcessingItem> items = ApplicationSettings.Instance.SegmentationProcessingSteps;
            foreach (SegmentationProcessingItem item in items ?? new SegmentationProcessingItem[0])
            {
                if (item.DicomValues.Contains("ALL") || (bodyPart != null && item.DicomValues.Contains(bodyPart)))
                {
                    _segmentationProcessingItem = item;
                    break;
                }
            }
        }

        /// <summary>The bounds holding every image's MG anatomy; false when no image has one.</summary>
        public bool TryGetWorstCaseMGAnatomy(out Bounds2 anatomy)
        {
            bool found = false;
            double left = 0, top = 0, right = 0, bottom = 0;
            foreach (IImage image in _images)
            {
                Bounds2 bounds;
                if (!image.TryGetMGAnatomy(out bounds))
                {
                    continue;
                }
                double x0 = bounds.LeftTop.X, y0 = bounds.LeftTop.Y;
                double x1 = bounds.RightBottom.X, y1 = bounds.RightBottom.Y;
                left = found ? Math.Min(left, x0) : x0;
                top = found ? Math.Min(top, y0) : y0;
                right = found ? Math.Max(right, x1) : x1;
                bottom = found ? Math.Max(bottom, y1) : y1;
                found = true;
            }
            anatomy = found ? new Bounds2(new Vector2(left, top), new Size2(right - left, bottom - top)) : default(Bounds2);
            return found;
        }
    }

    /// <summary>The delegates the sequence posts to its dispatcher.</summary>
    internal static class SequenceDelegates
    {
        public delegate void UpdateSequenceImageModalityDelegate();
    }
}
